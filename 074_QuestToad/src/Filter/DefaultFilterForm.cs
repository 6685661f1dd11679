/*
 * Provides a filter dialog that edits a filter with a property grid on a tab, with the base form
 * adding its preview tab.
 */
namespace Quest.Toad.Filter
{
    using DevExpress.XtraEditors;
    using System.Resources;
    using System.Windows.Forms;
    using DevExpress.XtraTab;
    using Quest.Toad.Util;
    using Quest.Toad.GlobalizedProperties;

    public sealed class DefaultFilterForm : ListFilterForm
	{
		private DevExpress.XtraTab.XtraTabControl tabs;
		private DevExpress.XtraTab.XtraTabPage propertyTab;
		private Quest.Toad.GlobalizedProperties.LivePropertyGrid propertyGrid;

		#region Windows Form Designer generated code
		
		public DefaultFilterForm()
		{
			InitializeComponent();
			// Must follow InitializeComponent, because the tabs control only exists once that
			// method has run.
			AddPreviewTab(tabs);
		}

		#region Component Designer generated code
		
		protected override void Dispose (bool disposing)
		{
            base.Dispose(disposing);
		}


        #endregion
        #endregion

		#region ListFilterForm implementation

		public override void SetFilterInfo(FilterInfo info)
		{
			// The grid edits a clone, so the caller's filter stays unchanged unless it takes the
			// result from GetFilterInfo.
			propertyGrid.SelectedObject = info.Clone();
		}

		public override FilterInfo GetFilterInfo()
		{
			// Returns the edited clone placed in the grid by SetFilterInfo.
			FilterInfo returnValue = (FilterInfo)propertyGrid.SelectedObject;
			return returnValue; 
		}
		#endregion

		#region Windows designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Quest.Toad.Filter.DefaultFilterForm));
			this.tabs = new DevExpress.XtraTab.XtraTabControl();
			this.propertyTab = new DevExpress.XtraTab.XtraTabPage();
			this.propertyGrid = new Quest.Toad.GlobalizedProperties.LivePropertyGrid();
			((System.ComponentModel.ISupportInitialize)(this.tabs)).BeginInit();
			this.tabs.SuspendLayout();
			this.propertyTab.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabs
			// 
			resources.ApplyResources(this.tabs, "tabs");
			this.globalImageListManager.SetGlobalImageList(this.tabs, ((System.Collections.Specialized.StringCollection)(resources.GetObject("tabs.GlobalImageList"))));
			this.helpTopicProvider.SetHelpFile(this.tabs, "");
			this.helpTopicProvider.SetHelpTopic(this.tabs, "");
			this.tabs.Name = "tabs";
			this.tabs.SelectedTabPage = this.propertyTab;
			this.tabs.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
																				 this.propertyTab});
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
			// DefaultFilterForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.tabs);
			this.helpTopicProvider.SetHelpFile(this, "");
			this.helpTopicProvider.SetHelpTopic(this, "Database_Browser\\Filter_Schemas.htm");
			this.Name = "DefaultFilterForm";
			this.Controls.SetChildIndex(this.tabs, 0);
			this.tabs.ResumeLayout();
			this.propertyTab.ResumeLayout();
			((System.ComponentModel.ISupportInitialize)(this.tabs)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
