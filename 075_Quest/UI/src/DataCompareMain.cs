/*
 * Shows the results of the open data compare project in a read-only grid and its connections and
 * state in three status items, and tells the program which commands are enabled. All state comes
 * through the DataCompareIntf built in Init, so Init must run before any Could property,
 * ShowResults or command is used. ShowResults rebuilds the grid and captions from the project; the
 * Raise methods forward to the view's events; the checked-state commands hand a comparison status
 * to DataCompareIntf.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;
using Quest.DataCompare.UI.GeneralUI;

namespace Quest.DataCompare.UI
{
    /// <summary>
    /// The data compare view a document hosts: the compared pairs with their counts, the connections and
    /// state in the status bar items, and the commands (DataCompareIntf) the program's menus run.
    /// </summary>
    public class DataCompareMain : UserControl
    {
        /// <summary>
        /// Title and filter for the open-project dialog; the filter uses the "description|pattern"
        /// form of file dialogs.
        /// </summary>
        public static readonly string CommonData_Main_Load = "Open Data Compare Project";
        public static readonly string CommonData_Main_DataCompare = "Data Compare Project file (*.dcp)|*.dcp";

        private readonly DataGridView m_grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false };

        public event ScriptMyGeneratedEventHandler ScriptGenerated;
        public event ProjectChangedEventHandler ProjectModified;

        public DataCompareMain()
        {
            Controls.Add(m_grid);
            // The status items are only created here; the host places them on its bar.
            BarStaticItemConnection1 = new BarStaticItem();
            BarStaticItemConnection2 = new BarStaticItem();
            BarStaticItemState = new BarStaticItem();
        }

        public DataCompareIntf DataCompareIntf { get; private set; }
        public BarStaticItem BarStaticItemConnection1 { get; private set; }
        public BarStaticItem BarStaticItemConnection2 { get; private set; }
        public BarStaticItem BarStaticItemState { get; private set; }

        public void Init(UsedBy usedBy)
        {
            // Until this runs DataCompareIntf is null and the Project and Idle properties throw.
            DataCompareIntf = new DataCompareIntf(this, new Parameters(usedBy, this));
        }

        /// <summary>
        /// The program's own menus and toolbars carry the commands, so this view adds none of its own.
        /// </summary>
        public void PrepareMenuForTOAD()
        {
        }

        private DataCompareProject Project { get { return DataCompareIntf.LinkParameters.Project; } }
        private bool Idle { get { return !DataCompareIntf.LinkParameters.State.Processing; } }
        /// <summary>
        /// Results need an idle state, an open project and at least one result row.
        /// </summary>
        private bool HasResults { get { return Idle && Project != null && Project.ResultsList.Count > 0; } }

        /// <summary>
        /// New and Open need only an idle state; Save and the edit commands also need a project;
        /// Check and Print need results.
        /// </summary>
        public bool CouldCreateNewProject { get { return Idle; } }
        public bool CouldOpen { get { return Idle; } }
        public bool CouldSave { get { return Idle && Project != null; } }
        public bool CouldSaveAs { get { return CouldSave; } }
        public bool CouldDataChange { get { return CouldSave; } }
        public bool CouldRefresh { get { return CouldSave; } }
        public bool CouldCheck { get { return HasResults; } }
        public bool CouldPrint { get { return HasResults; } }

        public bool CouldSynchronize
        {
            get
            {
                // The server checked is the destination of the sync: the target when SyncForward
                // is true, otherwise the source.
                return HasResults && Factory.GetServerInfo((Project.SyncForward ? Project.TargetParams : Project.SourceParams).ServerType).SupportsSynchronization;
            }
        }

        /// <summary>
        /// Shows the open project's results: one row a compared pair.
        /// </summary>
        internal void ShowResults()
        {
            // With no project the captions are emptied and the grid cleared. SourceServer and
            // TargetServer create their servers on first use.
            BarStaticItemConnection1.Caption = Project == null ? "" : Project.SourceServer.DisplayText;
            BarStaticItemConnection2.Caption = Project == null ? "" : Project.TargetServer.DisplayText;
            BarStaticItemState.Caption = Idle ? "" : "Comparing...";
            // The grid takes its column names from the anonymous type's properties (Object,
            // SourceOnly, Different, TargetOnly, Equal, Checked, Error); ToList is needed because
            // the grid binds to a list, not to a lazy sequence.
            m_grid.DataSource = Project == null ? null : Project.ResultsList.Select(r => new
            {
                Object = r.PairTable.PairFullName, r.SourceOnly, r.Different, r.TargetOnly, r.Equal,
                Checked = r.PairTable.DataDiff.ComparisonKeeper == null ? 0 : r.PairTable.DataDiff.ComparisonKeeper.RowCountCheckedForSync,
                Error = r.ErrorMessage
            }).ToList();
        }

        internal void RaiseProjectModified(bool modified)
        {
            // A project never saved or loaded has no full name, so its Name is reported instead;
            // the description reads "source - target" from the servers' display texts.
            if (ProjectModified != null)
                ProjectModified(this, new ProjectChangedEventArgs { ProjectModified = modified, FileName = Project.ProjectFullName ?? Project.Name, Description = Project.SourceServer.DisplayText + " - " + Project.TargetServer.DisplayText });
        }

        internal void RaiseScriptGenerated(ScriptMyGeneratedEventArgs args)
        {
            if (ScriptGenerated != null)
                ScriptGenerated(this, args);
        }

        /// <summary>
        /// Edits the project's comparison options; compare again to apply them.
        /// </summary>
        public void CompasisionPropertiesClicked()
        {
            // The grid edits Project.ComparisonOptions in place and Close is both the accept and
            // cancel button, so changes can't be discarded and the project is reported modified
            // even if nothing was changed.
            using (Form dialog = new Form { Text = "Comparison Properties", Width = 400, Height = 400 })
            {
                Button close = new Button { Text = "Close", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
                dialog.Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = Project.ComparisonOptions });
                dialog.Controls.Add(close);
                dialog.AcceptButton = dialog.CancelButton = close;
                dialog.ShowDialog(this);
            }
            RaiseProjectModified(true);
        }

        public void SetCheckedStateSourceOnly()
        {
            // Each of these three hands one comparison status to DataCompareIntf.ToggleChecked.
            DataCompareIntf.ToggleChecked(ComparisonStatus.SourceOnly);
        }

        public void SetCheckedStateTargetOnly()
        {
            DataCompareIntf.ToggleChecked(ComparisonStatus.TargetOnly);
        }

        public void SetCheckedStateDifferent()
        {
            DataCompareIntf.ToggleChecked(ComparisonStatus.Different);
        }
    }
}
