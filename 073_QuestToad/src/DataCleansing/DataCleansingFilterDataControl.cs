/*
 * Lets a user build a filter expression over a grid's table with a DevExpress filter editor and
 * turns it into a Filter cleansing action. Setting Grid and Connection each reseeds the editor
 * with a default filter, which is written only once both are set, so they can be assigned in
 * either order. While editing, each value editor becomes a sorted combo box of the values found in
 * the chosen column. GetCleansingAction and IsActionValid both reject an invalid or empty filter.
 */
using DevExpress.XtraFilterEditor;
using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.Util;
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraGrid.Views.Base;
using System.Linq;
using Quest.FastData;

namespace Quest.Toad.DataCleansing
{
    public class DataCleansingFilterDataControl : BaseUserControl, IDataCleansing
    {
        private ColumnView dataview;
        private IConnection conn;
        private IContainer components;
        private DevExpress.XtraFilterEditor.FilterEditorControl filterEditorControl;
        private List<string> columns = new List<string>();

        public DataCleansingFilterDataControl()
        {
            InitializeComponent();
            DevExpress.XtraEditors.FilterControl fct = filterEditorControl.FilterViewInfo.OwnerControl;
            // Hooking the inner FilterControl's event here lets every value editor be replaced
            // before it opens.
            fct.BeforeShowValueEditor += new DevExpress.XtraEditors.Filtering.ShowValueEditorEventHandler(innerFilterControl_BeforeShowValueEditor);
        }
        /// <summary>
        /// Reads the grid's FastTable and skips rows whose value in the chosen column is null, then
        /// Distinct collapses duplicates; for example, values 3, null, 1, 3 give a combo listing 1
        /// and 3. The casts assume SourceControl is a GridControl bound to a FastTable.
        /// </summary>
        void innerFilterControl_BeforeShowValueEditor(object sender, DevExpress.XtraEditors.Filtering.ShowValueEditorEventArgs e)
        {
            RepositoryItemComboBox ri = new RepositoryItemComboBox();
            FastTable dt = (FastTable)((GridControl)filterEditorControl.SourceControl).DataSource;            
            string currentRow = e.CurrentNode.FirstOperand.PropertyName;
            IEnumerable<object> distinctValuesOfCurrentRow = (from FastRow v in dt where v[currentRow] != null select (object)v[currentRow]).Distinct();
            ri.Items.AddRange(distinctValuesOfCurrentRow.ToArray());
            ri.Sorted = true;

            e.CustomRepositoryItem = ri;

        }

        public DevExpress.XtraFilterEditor.FilterEditorControl FilterEditor
        {
            get { return this.filterEditorControl; }
            set { this.filterEditorControl = value; }
        }

        public DevExpress.XtraGrid.Views.Base.ColumnView DataView
        {
            get { return this.dataview; }
            set { this.dataview = value; }
        }

        /// <summary>
        /// Write-only. Setting it points the editor at the grid and tries to seed the default
        /// filter, which happens only if Connection is already set.
        /// </summary>
        public DevExpress.XtraGrid.GridControl Grid
        {
            set
            {
                this.filterEditorControl.SourceControl = value;
                this.setupDefaultString();
            }
        }

        /// <summary>
        /// Write-only. The connection is needed for the column type tests in setupDefaultString, so
        /// setting it also tries to seed the default filter.
        /// </summary>
        public IConnection Connection
        {
            set
            {
                this.conn = value;
                this.setupDefaultString();
            }
        }

        /// <summary>
        /// Returns null for an empty filter, showing a message unless in batch mode, and for an
        /// invalid one, always showing a message. Otherwise the action text wraps the filter, so
        /// "[Qty] = 0" becomes "Filter[[Qty] = 0]".
        /// </summary>
        public CleansingAction GetCleansingAction()
        {
            string filter = null;
            if (filterEditorControl.IsFilterCriteriaValid)
            {
                if (filterEditorControl.FilterString == string.Empty)
                {
                    if( !Global.BatchMode  )
                    {
                        MessageBox.Show("No filter entered");
                    }
                    return null;
                }
                string actiontext = string.Format("Filter[{0}]", filterEditorControl.FilterString);
                if (filterEditorControl.FilterString.Length > 0)
                {
                    filter = filterEditorControl.FilterString;
                }                
                // The action's column is the caption of the data source's first column, whichever
                // columns the filter uses.
                string column = ((FastTable)((GridControl)filterEditorControl.SourceControl).DataSource).Columns[0].Caption;
                return new CleansingAction(CleansingTypes.Filter, column, "Filter", actiontext, filter);
            }
            else
            {
                MessageBox.Show("Filter is not valid");
                return null;
            }
        }

        /// <summary>
        /// Applies the same checks as GetCleansingAction, but shows no messages and builds no
        /// action. It is true only for a valid, non-empty filter.
        /// </summary>
        public bool IsActionValid()
        {
            if (filterEditorControl.IsFilterCriteriaValid )
            {
                if (filterEditorControl.FilterString == string.Empty)
                {
                    
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return false;
            }
        }

        private void DataCleansingFilterDataControl_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Expects the data source to have at least one column. For example, with columns "a\b" and
        /// a numeric "Qty", the loop moves past "a\b" and the filter becomes "[Qty] = 0".
        /// </summary>
        private void setupDefaultString()
        {
            int columnNumber = 0;
            if (filterEditorControl.SourceControl != null && conn != null)
            {
                FastTable dt = (FastTable)((GridControl)filterEditorControl.SourceControl).DataSource;                
                string col = dt.Columns[columnNumber].ColumnName;
                // skip any reserved column names
                while ((col.Contains("\\") || col.Contains("]")) && columnNumber + 1 < dt.Columns.Count)
                {
                    columnNumber++;
                    col = dt.Columns[columnNumber].ColumnName;
                }

                // If every column name contains a backslash or bracket, the existing filter string
                // is left unchanged.
                if (!col.Contains("\\") && !col.Contains("]"))
                {
                    // Numeric columns compare to 0, date/time columns to a date literal, and all
                    // others to the text 'sample'.
                    if (Quest.Toad.Db.Connection.IsNumericType(dt.Columns[columnNumber].DataType, this.conn))
                    {
                        filterEditorControl.FilterString = string.Format("[{0}] = 0", col);
                    }
                    else if (Quest.Toad.Db.Connection.IsDateTime(dt.Columns[columnNumber].DataType, this.conn))
                    {
                        filterEditorControl.FilterString = string.Format("[{0}] = #2011-1-1#", col);
                    }
                    else
                    {
                        filterEditorControl.FilterString = string.Format("[{0}] = 'sample'", col);
                    }
                }
            }
        }

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Frees designer-created components only when called from Dispose, not from a
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.filterEditorControl = new DevExpress.XtraFilterEditor.FilterEditorControl();
            this.SuspendLayout();
            // 
            // filterEditorControl
            // 
            this.filterEditorControl.AppearanceEmptyValueColor = System.Drawing.Color.Empty;
            this.filterEditorControl.AppearanceFieldNameColor = System.Drawing.Color.Empty;
            this.filterEditorControl.AppearanceGroupOperatorColor = System.Drawing.Color.Empty;
            this.filterEditorControl.AppearanceOperatorColor = System.Drawing.Color.Empty;
            this.filterEditorControl.AppearanceValueColor = System.Drawing.Color.Empty;
            this.helpTopicProvider.SetHelpFile(this.filterEditorControl, "");
            this.helpTopicProvider.SetHelpTopic(this.filterEditorControl, "");
            this.filterEditorControl.Location = new System.Drawing.Point(17, 18);            
            
            this.filterEditorControl.Name = "filterEditorControl";
            this.filterEditorControl.ShowGroupCommandsIcon = true;
            this.filterEditorControl.ShowOperandTypeIcon = true;
            this.filterEditorControl.Size = new System.Drawing.Size(418, 200);
            this.filterEditorControl.TabIndex = 3;
            this.filterEditorControl.Text = "filterEditorControl1";
            this.filterEditorControl.ViewMode = DevExpress.XtraEditors.FilterEditorViewMode.Text;
            // 
            // DataCleansingFilterDataControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.filterEditorControl);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "DataCleansingFilterDataControl";
            this.Size = new System.Drawing.Size(448, 249);

            this.Load += new EventHandler(DataCleansingFilterDataControl_Load);
            this.ResumeLayout(false);
        }
        #endregion

    }
}
