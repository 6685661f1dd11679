using System;
using System.Collections;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Quest.Toad.Db;
using Quest.Toad.ImportExport;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.Automation.AutomationTours.TourControls
{
    /// <summary>
    /// Import tour page that picks where the file's rows go: a new table (name and columns) or an
    /// existing table with the file field for each of its columns.
    /// </summary>
    public class ChooseImportDestinationControl : BaseTourControl
    {
        private readonly CheckEdit ceNewTable = new CheckEdit();
        private readonly Panel destinationPanel = new Panel();
        private Connection connection;
        private ImportData import;
        private object sourceData;
        private CreateNewTableControl newTableControl;
        private MapExistingTableControl existingTableControl;

        public ChooseImportDestinationControl()
        {
            ceNewTable.Text = Global.GetString(typeof(ChooseImportDestinationControl), "Import into a new table");
            ceNewTable.Dock = DockStyle.Top;
            ceNewTable.CheckedChanged += delegate { ShowDestination(); };
            destinationPanel.Dock = DockStyle.Fill;
            Controls.Add(destinationPanel);
            Controls.Add(ceNewTable);
        }

        /// <summary>The table the tour imports into when it starts from one (null for none).</summary>
        public ITrl TargetTrl { get; set; }

        /// <summary>Whether the rows go to a new table.</summary>
        public bool NewTable
        {
            get { return ceNewTable.Checked; }
        }

        /// <summary>The existing table chosen.</summary>
        public ITrl SelectedTableTrl
        {
            get { return existingTableControl != null ? existingTableControl.SelectedTableTrl : TargetTrl; }
        }

        /// <summary>Sets the page up for the import's connection, file and its preview data.</summary>
        public void InitializeControl(Connection connection, ImportData import, object sourceData)
        {
            this.connection = connection;
            this.import = import;
            this.sourceData = sourceData;
            if (TargetTrl != null && import != null && import.TableTrl == null)
                import.TableTrl = TargetTrl;
            newTableControl = null;
            existingTableControl = null;
            ShowDestination();
        }

        /// <summary>Hands the new table's name and columns to the import.</summary>
        public void GetAllUserInput()
        {
            if (newTableControl != null)
                newTableControl.GetAllUserInput();
        }

        /// <summary>The existing table's columns mapped to the file's fields.</summary>
        public Hashtable GetColumnMapHashTable()
        {
            return existingTableControl != null ? existingTableControl.GetColumnMapHashTable() : new Hashtable();
        }

        internal override void ValidateInput()
        {
            hasErrors = false;
            ErrorProvider.Clear();
            bool valid = NewTable ? newTableControl != null && newTableControl.IsValid : existingTableControl != null && existingTableControl.IsValid;
            if (!valid)
            {
                ErrorProvider.SetError(ceNewTable, Global.GetString(typeof(ChooseImportDestinationControl), "Please choose the destination table."));
                hasErrors = true;
            }
            base.ValidateInput();
        }

        private void ShowDestination()
        {
            if (connection == null || import == null)
                return;
            destinationPanel.Controls.Clear();
            Control page;
            if (NewTable)
                page = newTableControl ?? (newTableControl = new CreateNewTableControl(connection, import, sourceData, ValidateInput));
            else
                page = existingTableControl ?? (existingTableControl = new MapExistingTableControl(connection, import, sourceData, ValidateInput));
            page.Dock = DockStyle.Fill;
            destinationPanel.Controls.Add(page);
            ValidateInput();
        }
    }
}
