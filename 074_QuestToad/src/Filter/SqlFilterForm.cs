using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using Quest.Toad.Db;
using Quest.Toad.Editor;
using Quest.Toad.GlobalizedProperties;

namespace Quest.Toad.Filter
{
    /// <summary>
    /// Class SqlFilterForm.
    /// </summary>
    /// <seealso cref="Quest.Toad.Filter.ListFilterForm" />
    public sealed class SqlFilterForm : ListFilterForm
    {
        /// <summary>
        /// The tabs
        /// </summary>
        private XtraTabControl tabs;

        /// <summary>
        /// The advanced page
        /// </summary>
        private XtraTabPage advancedPage;

        /// <summary>
        /// The property tab
        /// </summary>
        private XtraTabPage propertyTab;

        /// <summary>
        /// The property grid
        /// </summary>
        private LivePropertyGrid propertyGrid;

        /// <summary>
        /// The SQL editor
        /// </summary>
        private EditorControl sqlEditor;

        /// <summary>
        /// The enable SQL
        /// </summary>
        private CheckEdit enableSql;

        /// <summary>
        /// The filter information
        /// </summary>
        private SqlFilterInfo filterInfo;

        /// <summary>
        /// The components
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="SqlFilterForm"/> class.
        /// </summary>
        public SqlFilterForm()
        {
            InitializeComponent();
            AddPreviewTab(this.tabs);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the filter information.
        /// </summary>
        /// <param name="info">The information.</param>
        public override void SetFilterInfo(FilterInfo info)
        {
            // Edits go to a clone, so the caller's FilterInfo is unchanged until it takes the
            // result of GetFilterInfo.
            this.filterInfo = (SqlFilterInfo)info.Clone();
            this.propertyGrid.SelectedObject = this.filterInfo;

            // Setting Checked can fire enableSql_CheckedChanged, which reads filterInfo; that is
            // why filterInfo is assigned first.
            this.enableSql.Checked = this.filterInfo.UseCustomSql;
            this.sqlEditor.Editor.Document.Text = this.filterInfo.CustomSql;

            // A filter already using custom SQL opens on the SQL tab rather than the property
            // grid.
            if ((this.filterInfo.UseCustomSql))
            {
                this.tabs.SelectedTabPage = this.advancedPage;
            }
        }

        /// <summary>
        /// Gets the filter information.
        /// </summary>
        /// <returns>FilterInfo.</returns>
        public override FilterInfo GetFilterInfo()
        {
            // Don't try to check the custom sql when loading forms and in that scenario, the information in sqleditor is not the actual
            // custom SQL
            if ((this.filterInfo.UseCustomSql && this.sqlEditor.IsModified))
            {
                // The editor text is checked before it is stored, so text that CheckCustomSql
                // rejects by throwing never reaches CustomSql.
                this.CheckCustomSql(this.sqlEditor.Editor.Document.Text);
                this.filterInfo.CustomSql = this.sqlEditor.Editor.Document.Text;
            }

            return this.filterInfo;
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SqlFilterForm));
            this.tabs = new DevExpress.XtraTab.XtraTabControl();
            this.propertyTab = new DevExpress.XtraTab.XtraTabPage();
            this.propertyGrid = new Quest.Toad.GlobalizedProperties.LivePropertyGrid();
            this.advancedPage = new DevExpress.XtraTab.XtraTabPage();
            this.sqlEditor = new Quest.Toad.Editor.EditorControl();
            this.enableSql = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.tabs)).BeginInit();
            this.tabs.SuspendLayout();
            this.propertyTab.SuspendLayout();
            this.advancedPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.enableSql.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // toolTip
            // 
            this.globalImageListManager.SetGlobalImages(this.toolTip, null);
            // 
            // tabs
            // 
            resources.ApplyResources(this.tabs, "tabs");
            this.globalImageListManager.SetGlobalImages(this.tabs, null);
            this.helpTopicProvider.SetHelpFile(this.tabs, "");
            this.helpTopicProvider.SetHelpTopic(this.tabs, "");
            this.tabs.Name = "tabs";
            this.tabs.SelectedTabPage = this.propertyTab;
            this.tabs.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
        this.propertyTab,
        this.advancedPage});
            this.tabs.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.tabs_SelectedPageChanged);
            // 
            // propertyTab
            // 
            this.propertyTab.Controls.Add(this.propertyGrid);
            this.helpTopicProvider.SetHelpFile(this.propertyTab, "");
            this.helpTopicProvider.SetHelpTopic(this.propertyTab, "");
            this.propertyTab.Name = "propertyTab";
            resources.ApplyResources(this.propertyTab, "propertyTab");
            // 
            // propertyGrid
            // 
            resources.ApplyResources(this.propertyGrid, "propertyGrid");
            this.helpTopicProvider.SetHelpFile(this.propertyGrid, "");
            this.helpTopicProvider.SetHelpTopic(this.propertyGrid, "");
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            this.propertyGrid.ToolbarVisible = false;
            // 
            // advancedPage
            // 
            this.advancedPage.Controls.Add(this.sqlEditor);
            this.advancedPage.Controls.Add(this.enableSql);
            this.helpTopicProvider.SetHelpFile(this.advancedPage, "");
            this.helpTopicProvider.SetHelpTopic(this.advancedPage, "");
            this.advancedPage.Name = "advancedPage";
            resources.ApplyResources(this.advancedPage, "advancedPage");
            // 
            // sqlEditor
            // 
            this.sqlEditor.AllowDrop = true;
            resources.ApplyResources(this.sqlEditor, "sqlEditor");
            this.sqlEditor.EditorForm = null;
            this.sqlEditor.Encoding = null;
            this.helpTopicProvider.SetHelpFile(this.sqlEditor, "");
            this.helpTopicProvider.SetHelpTopic(this.sqlEditor, "");
            this.sqlEditor.HighPerformanceMode = false;
            this.sqlEditor.Name = "sqlEditor";
            this.sqlEditor.ReadOnly = true;
            // 
            // enableSql
            // 
            resources.ApplyResources(this.enableSql, "enableSql");
            this.helpTopicProvider.SetHelpFile(this.enableSql, "");
            this.helpTopicProvider.SetHelpTopic(this.enableSql, "");
            this.enableSql.Name = "enableSql";
            this.enableSql.Properties.Caption = resources.GetString("enableSql.Properties.Caption");
            this.enableSql.CheckedChanged += new System.EventHandler(this.enableSql_CheckedChanged);
            // 
            // SqlFilterForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tabs);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "SqlFilterForm";
            this.Controls.SetChildIndex(this.tabs, 0);
            ((System.ComponentModel.ISupportInitialize)(this.tabs)).EndInit();
            this.tabs.ResumeLayout(false);
            this.propertyTab.ResumeLayout(false);
            this.advancedPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.enableSql.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Handles the CheckedChanged event of the enableSql control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void enableSql_CheckedChanged(object sender, System.EventArgs e)
        {
            // Custom SQL and the property grid exclude each other: turning one on makes the other
            // read-only or disabled.
            this.filterInfo.UseCustomSql = this.enableSql.Checked;
            this.propertyGrid.Enabled = this.sqlEditor.ReadOnly = !this.filterInfo.UseCustomSql;

            if (!this.enableSql.Checked)
            {
                // Switching custom SQL off discards unsaved editor text and shows the stored
                // CustomSql again.
                this.sqlEditor.Editor.Document.Text = this.filterInfo.CustomSql;
            }
        }

        /// <summary>
        /// Handles the SelectedPageChanged event of the tabs control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DevExpress.XtraTab.TabPageChangedEventArgs"/> instance containing the event data.</param>
        private void tabs_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            if ((object)e.Page == (object)this.advancedPage)
            {
                // While custom SQL is off, opening the SQL tab refreshes the read-only editor,
                // since property-grid edits may have changed CustomSql.
                if (!this.filterInfo.UseCustomSql) this.sqlEditor.Editor.Document.Text = this.filterInfo.CustomSql;
            }
        }
    }
}
