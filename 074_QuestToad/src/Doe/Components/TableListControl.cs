/*
 * Provides a labelled drop-down that lists the children of a TRL, such as the tables of a schema,
 * for the user to pick from. Assigning Trl fetches the child list once and fills the combo box
 * with one entry per child. SelectedTable maps the chosen entry back to the child's plain name.
 * The layout handler gives the box whatever width the label leaves.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Quest.Toad.Db;
using DevExpress.XtraEditors;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.Doe.Components
{
	public sealed class TableListControl : Controls.BaseUserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        private ComboBoxEdit table;
        private Quest.Toad.Controls.ToadLabel tableLabel;
        /// <summary>
        /// Combo items are added in the same order as this collection, and SelectedTable relies on
        /// that order to turn a selected index back into a name.
        /// </summary>
        private ITrl trl;
        private TrlCollection tables;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ITrl Trl
        {
            get { return trl; }
            set
            {
                // Assigning the same TRL again does nothing, so the list is not fetched again.
                if (trl != value)
                {
                    trl = value;
                    // Background processing is switched off on the TRL before its children are
                    // listed.
                    if (trl is ITrlUpdate)
                        ((ITrlUpdate)trl).BackgroundProcessing = false;

                    // A TRL that is not an ITrlList leaves the previous items and tables in place.
                    ITrlList iTrlList = trl as ITrlList;
                    if (iTrlList != null)
                    {
                        table.Properties.BeginUpdate();
                        try
                        {
                            tables = iTrlList.GetTrls();
                            table.Properties.Items.Clear();
                            foreach (ITrl tableTrl in tables)
                            {
                                string name;
                                string comment = null;
                                ITrlComment iTrlComment = tableTrl as ITrlComment;
                                if (iTrlComment != null)
                                    comment = iTrlComment.Comment;
                                // A non-empty comment is appended: table ORDERS with comment "Open
                                // orders" shows as "ORDERS - Open orders". A null or empty comment
                                // shows the name alone.
                                if (comment != null && comment.Length > 0)
                                    name = tableTrl.Name + " - " + comment;
                                else
                                    name = tableTrl.Name;
                                this.table.Properties.Items.Add(name);
                            }
                                
                        }
                        catch
                        {
                            // We cannot do anything at this stage.
                        }
                        finally
                        {
                            // EndUpdate runs in finally so the combo's update is closed even when
                            // listing throws.
                            table.Properties.EndUpdate();
                        }
                    }
                }
            }
        }

        #region SelectedTable
        [Category("Database"), Description("Selected table")]
        public string SelectedTable
        {
            get
            {
                // The index is used instead of the shown text because that text may carry the
                // appended comment. With no selection or no list, the editor text is returned as
                // is.
                int index = table.SelectedIndex;
                if (index >= 0 && tables != null)
                    return tables[index].Name;
                return table.Text;
            }
            set
            {
                // Only the editor text is set here; while SelectedIndex is negative the getter
                // returns that text unchanged.
                table.Text = value;
            }

        }
        #endregion


        [Description("Table control")]
        public ComboBoxEdit TableControl
        {
            get { return table; }
        }
        #region Label
        [Description("Text of label")]
        public string Label
        {
            get { return tableLabel.Text; }
            set { tableLabel.Text = value; }
        }
        #endregion

		public TableListControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		#region Dispose
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
        }
        #endregion


        #region Component Designer generated code
        /// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TableListControl));
            this.tableLabel = new Quest.Toad.Controls.ToadLabel();
            this.table = new DevExpress.XtraEditors.ComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)(this.table.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLabel
            // 
            this.helpTopicProvider.SetHelpFile(this.tableLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.tableLabel, "");
            resources.ApplyResources(this.tableLabel, "tableLabel");
            this.tableLabel.Name = "tableLabel";
            // 
            // table
            // 
            resources.ApplyResources(this.table, "table");
            this.helpTopicProvider.SetHelpFile(this.table, "");
            this.helpTopicProvider.SetHelpTopic(this.table, "");
            this.table.Name = "table";
            this.table.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.table.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.Controls.Add(this.table);
            this.Controls.Add(this.tableLabel);
            this.Name = "TableListControl";
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            resources.ApplyResources(this, "$this");
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.TableListControl_Layout);
            ((System.ComponentModel.ISupportInitialize)(this.table.Properties)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region TableListControl_Layout
        private void TableListControl_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
        {
            int width = ClientSize.Width;

            // The label's width plus a 6-pixel gap is subtracted: a 300-pixel client with an
            // 80-pixel label leaves 214 pixels for the box.
            width -= tableLabel.Width + 6;

            table.Width = width;
        }
        #endregion
    }
}
