namespace Quest.Toad.DataCleansing {
    partial class DataCleansingGroupingControl {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.txtDefaultValue = new DevExpress.XtraEditors.TextEdit();
            this.toadLabel3 = new Quest.Toad.Controls.ToadLabel();
            this.txtNewColumn = new DevExpress.XtraEditors.TextEdit();
            this.toadLabel4 = new Quest.Toad.Controls.ToadLabel();
            this.GroupTree = new Quest.Toad.DataCleansing.CleansingControls.AddGroup.GroupTreeList();
            this.colGroupExpression = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemPopupContainerEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
            this.colValue = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDefaultValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNewColumn.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GroupTree)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPopupContainerEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // txtDefaultValue
            // 
            this.helpTopicProvider.SetHelpFile(this.txtDefaultValue, "");
            this.helpTopicProvider.SetHelpTopic(this.txtDefaultValue, "");
            this.txtDefaultValue.Location = new System.Drawing.Point(408, 11);
            this.txtDefaultValue.Name = "txtDefaultValue";
            this.txtDefaultValue.Size = new System.Drawing.Size(144, 20);
            this.txtDefaultValue.TabIndex = 2;
            // 
            // toadLabel3
            // 
            this.toadLabel3.AutoSize = true;
            this.helpTopicProvider.SetHelpFile(this.toadLabel3, "");
            this.helpTopicProvider.SetHelpTopic(this.toadLabel3, "");
            this.toadLabel3.Location = new System.Drawing.Point(327, 14);
            this.toadLabel3.Name = "toadLabel3";
            this.toadLabel3.Size = new System.Drawing.Size(75, 13);
            this.toadLabel3.TabIndex = 0;
            this.toadLabel3.Text = "Default value:";
            this.toadLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtNewColumn
            // 
            this.helpTopicProvider.SetHelpFile(this.txtNewColumn, "");
            this.helpTopicProvider.SetHelpTopic(this.txtNewColumn, "");
            this.txtNewColumn.Location = new System.Drawing.Point(126, 11);
            this.txtNewColumn.Name = "txtNewColumn";
            this.txtNewColumn.Size = new System.Drawing.Size(190, 20);
            this.txtNewColumn.TabIndex = 1;
            // 
            // toadLabel4
            // 
            this.toadLabel4.AutoSize = true;
            this.helpTopicProvider.SetHelpFile(this.toadLabel4, "");
            this.helpTopicProvider.SetHelpTopic(this.toadLabel4, "");
            this.toadLabel4.Location = new System.Drawing.Point(18, 4);
            this.toadLabel4.Name = "toadLabel4";
            this.toadLabel4.Size = new System.Drawing.Size(81, 26);
            this.toadLabel4.TabIndex = 0;
            this.toadLabel4.Text = "New or Existing\r\nColumn Name:";
            this.toadLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // GroupTree
            // 
            this.GroupTree.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.colGroupExpression,
            this.colValue});
            this.GroupTree.Fields = null;
            this.helpTopicProvider.SetHelpFile(this.GroupTree, "");
            this.helpTopicProvider.SetHelpTopic(this.GroupTree, "");
            this.GroupTree.Location = new System.Drawing.Point(13, 37);
            this.GroupTree.Name = "GroupTree";
            this.GroupTree.OptionsBehavior.AllowIncrementalSearch = true;
            this.GroupTree.OptionsBehavior.AutoNodeHeight = false;
            this.GroupTree.OptionsBehavior.UseTabKey = true;
            this.GroupTree.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.GroupTree.OptionsView.ExpandButtonCentered = false;
            this.GroupTree.OptionsView.ShowButtons = false;
            this.GroupTree.OptionsView.ShowRoot = false;
            this.GroupTree.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemPopupContainerEdit1});
            this.GroupTree.RowHeight = 16;
            this.GroupTree.Size = new System.Drawing.Size(550, 332);
            this.GroupTree.TabIndex = 17;
            this.GroupTree.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.Percent50;
            // 
            // colGroupExpression
            // 
            this.colGroupExpression.Caption = "Group Expression";
            this.colGroupExpression.ColumnEdit = this.repositoryItemPopupContainerEdit1;
            this.colGroupExpression.FieldName = "colGroupExpression";
            this.colGroupExpression.Name = "colGroupExpression";
            this.colGroupExpression.OptionsColumn.AllowMove = false;
            this.colGroupExpression.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.colGroupExpression.OptionsColumn.AllowSort = false;
            this.colGroupExpression.Visible = true;
            this.colGroupExpression.VisibleIndex = 0;
            // 
            // repositoryItemPopupContainerEdit1
            // 
            this.repositoryItemPopupContainerEdit1.AutoHeight = false;
            this.repositoryItemPopupContainerEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemPopupContainerEdit1.Name = "repositoryItemPopupContainerEdit1";
            // 
            // colValue
            // 
            this.colValue.Caption = "Value";
            this.colValue.ColumnEdit = this.repositoryItemPopupContainerEdit1;
            this.colValue.FieldName = "colValue";
            this.colValue.Name = "colValue";
            this.colValue.OptionsColumn.AllowMove = false;
            this.colValue.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.colValue.OptionsColumn.AllowSort = false;
            this.colValue.Visible = true;
            this.colValue.VisibleIndex = 1;
            // 
            // repositoryItemTextEdit1
            // 
            this.repositoryItemTextEdit1.AutoHeight = false;
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // DataCleansingGroupingControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.GroupTree);
            this.Controls.Add(this.txtNewColumn);
            this.Controls.Add(this.toadLabel4);
            this.Controls.Add(this.txtDefaultValue);
            this.Controls.Add(this.toadLabel3);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "DataCleansingGroupingControl";
            this.Size = new System.Drawing.Size(578, 383);
            ((System.ComponentModel.ISupportInitialize)(this.txtDefaultValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNewColumn.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GroupTree)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPopupContainerEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.TextEdit txtDefaultValue;
        private Quest.Toad.Controls.ToadLabel toadLabel3;
        private DevExpress.XtraEditors.TextEdit txtNewColumn;
        private Quest.Toad.Controls.ToadLabel toadLabel4;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colGroupExpression;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colValue;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit repositoryItemPopupContainerEdit1;
        private Quest.Toad.DataCleansing.CleansingControls.AddGroup.GroupTreeList GroupTree;
    }
}
