/*
 * A find-and-replace panel for data cleansing: the host supplies column names and a grid, and the
 * user picks a column and types find and replace text. GetCleansingAction and IsActionValid both
 * call UpdateOptions first, which rebuilds the shared options field from the combo boxes, so
 * neither method works from stale input.
 */
using System.Collections.Generic;
using ActiproSoftware.SyntaxEditor;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;

namespace Quest.Toad.DataCleansing
{
    public partial class DataCleansingFindAndReplaceControl : Quest.Toad.Controls.BaseUserControl, IDataCleansing
    {
        public DataCleansingFindAndReplaceControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The Columns setter copies the incoming names into this list, so the getter returns this
        /// control's own list rather than the caller's.
        /// </summary>
        List<string> columns = new List<string>();
        public List<string> Columns
        {
            set
            {
                columns.Clear();
                columns.AddRange(value);

                cbColumn.Properties.Items.Clear();
                cbColumn.Properties.Items.AddRange(columns.ToArray());

                if (value.Count > 0)
                {
                    // Keeps the current selection if it is still among the new names, otherwise
                    // selects the first; for example, a selection of "B" survives ["A","B"], but a
                    // new list of ["C"] selects "C". An empty list leaves the combo box with no
                    // items.
                    if (SelectedColumn == null || !value.Contains(SelectedColumn))
                    {
                        SelectedColumn = value[0];
                    }
                }   
            }
            get { return columns; }
        }

        public string SelectedColumn
        {
            get
            {
                if (cbColumn.SelectedItem != null)
                    return cbColumn.SelectedItem.ToString();
                else
                    return null;
            }
            set
            {
                // IndexOf gives -1 for a name not in the list, which leaves no item selected.
                cbColumn.SelectedIndex = cbColumn.Properties.Items.IndexOf(value);
            }
        }

        GridControl datagrid;
        public GridControl DataGrid
        {
            set
            {
                datagrid = value;
            }
            get { return datagrid; }
        }

        public string Find
        {
            set { this.cbFind.Text = value; }
            get { return this.cbFind.Text; }
        }
        public string Replace
        {
            set { this.cbReplace.Text = value; }
            get { return this.cbReplace.Text; }
        }
        private void UpdateOptions()
        {
            // Options are built only when find or replace text is non-empty; otherwise options
            // becomes null and the action counts as invalid.
            if (cbFind.Text.Length > 0 || cbReplace.Text.Length > 0)
            {
                options = new FindReplaceOptions();
                options.FindText = this.cbFind.Text;
                options.ReplaceText = this.cbReplace.Text;

                // Entered text is added to the dropdown history only when it is not already there,
                // so repeated values do not pile up.
                if (this.cbFind.Text.Length > 0 &&
                    cbFind.Properties.Items.IndexOf(this.cbFind.Text) == -1)
                {
                    this.cbFind.Properties.Items.Add(this.cbFind.Text);
                }
                if (this.cbReplace.Text.Length > 0 &&
                    cbReplace.Properties.Items.IndexOf(this.cbReplace.Text) == -1)
                {
                    this.cbReplace.Properties.Items.Add(this.cbReplace.Text);
                }

                // Unless "All Columns" is chosen, this focuses the grid column named by the combo
                // box text, so DataGrid must be set before this runs.
                if ((string)cbColumn.SelectedItem != "All Columns")
                {
                    ((ColumnView)datagrid.DefaultView).FocusedColumn = ((ColumnView)datagrid.DefaultView).Columns[cbColumn.Text];
                }
            }
            else
            {
                options = null;
            }
        }

        FindReplaceOptions options;
        /// <summary>
        /// Builds the find-and-replace cleansing action from the current options,
        /// or returns null when neither find nor replace text is given.
        /// </summary>
        public CleansingAction GetCleansingAction()
        {

            UpdateOptions();

            if (options == null)
            {
                return null;
            }
            else
            {
                // Returns a string representing a condensed version of this action's options that is to be 
                // displayed in the 'actions list'
                string actionstring = string.Format("{0}, Find {2}, Replace {1}", cbColumn.Text, options.ReplaceText, options.FindText);
                // With column "Name", find "a" and replace "b", the summary reads "Name, Find a,
                // Replace b"; the column text is passed as both the second and third arguments.
                return new CleansingAction(
                    CleansingTypes.FindAndReplace,
                    cbColumn.Text,
                    cbColumn.Text,
                    actionstring,
                    options);
            }
        }

        public bool IsActionValid()
        {
            // Checking validity also records history entries and moves grid focus, because it runs
            // the same UpdateOptions step.
            UpdateOptions();
            if (options == null)
            {
                return false;
            }
            return true;
        }
    }
}
