using System.Collections.Generic;
using System.Windows.Forms;
using Quest.Toad.Gui;

namespace Quest.Toad.DataCleansing
{
    /// <summary>
    /// Custom user dialog to select the edit options for a find and replace operation
    /// </summary>
    public partial class FindReplaceForm : BaseDialogForm
    {
        /// <summary>
        /// Gets or sets the cleansing action for this find and replace dialog
        /// </summary>
        public CleansingAction Option
        {
            get
            {
                // Read back from the embedded control each time; this form keeps no copy of the
                // action that was assigned.
                return this.dataCleansingFindAndReplaceControl1.GetCleansingAction();
            }
            set
            {
                // Value must not be null, nor its Options, or this throws. Only column and texts
                // are copied; Columns and DataGrid must be set separately.
                this.dataCleansingFindAndReplaceControl1.SelectedColumn = value.Column;                
                this.dataCleansingFindAndReplaceControl1.Find = ((ActiproSoftware.SyntaxEditor.FindReplaceOptions)value.Options).FindText;
                this.dataCleansingFindAndReplaceControl1.Replace = ((ActiproSoftware.SyntaxEditor.FindReplaceOptions)value.Options).ReplaceText;
            }
        }

        /// <summary>
        /// Initializes a new instance of the FindReplaceForm class.
        /// </summary>
        public FindReplaceForm()
        {
            // The buttons close the dialog with their own results: OK confirms, Cancel cancels,
            // and Delete returns Abort.
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets a list of columns to use with the column dropdownlist
        /// </summary>
        public List<string> Columns
        {
            get
            {                
                return this.dataCleansingFindAndReplaceControl1.Columns;
            }
            set
            {
                this.dataCleansingFindAndReplaceControl1.Columns = value;
            }
        }

        /// <summary>
        /// Gets or sets the selected column for the column dropdownlist
        /// </summary>
        public string SelectedColumn
        {
            get
            {
                return this.dataCleansingFindAndReplaceControl1.SelectedColumn;
            }
            set
            {
                this.dataCleansingFindAndReplaceControl1.SelectedColumn = value;
            }
        }

        /// <summary>
        /// Gets or sets the data grid the find and replace operations is going to be 
        /// executed on
        /// </summary>
        public DevExpress.XtraGrid.GridControl DataGrid
        {
            get { return this.dataCleansingFindAndReplaceControl1.DataGrid; }
            // Null until a caller assigns a grid.
            set { this.dataCleansingFindAndReplaceControl1.DataGrid = value; }
        }
    }
}
