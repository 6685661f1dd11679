using System;
using System.Text;
using Quest.Toad.Notification;

namespace Quest.Toad.Editor
{
	partial class EditorForm : IFocusEventSink, ISettingsEventSink
	{
		#region Windows.Forms designer code

		///
		/// <summary>
		/// Initialize the form.
		/// </summary>
		/// 
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditorForm));
            this.toolTip = new Quest.Toad.Controls.ToadToolTipController(this.components);
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.editorControl = new Quest.Toad.Editor.EditorControl();
            this.toolScriptMap = new ActiproSoftware.UIStudio.Dock.ToolWindow();
            this.dockManager = new ActiproSoftware.UIStudio.Dock.DockManager(this.components);
            ActiproSoftware.UIStudio.Dock.VisualStudio2005DockRenderer visualStudio2005DockRenderer1 = new ActiproSoftware.UIStudio.Dock.VisualStudio2005DockRenderer();
            ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient1 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient2 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            ActiproSoftware.UIStudio.TabStrip.VisualStudio2005DocumentWindowTabStripRenderer visualStudio2005DocumentWindowTabStripRenderer1 = new ActiproSoftware.UIStudio.TabStrip.VisualStudio2005DocumentWindowTabStripRenderer();
            ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient3 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient4 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            ActiproSoftware.UIStudio.TabStrip.VisualStudio2005ToolWindowTabStripRenderer visualStudio2005ToolWindowTabStripRenderer1 = new ActiproSoftware.UIStudio.TabStrip.VisualStudio2005ToolWindowTabStripRenderer();
            ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient5 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient6 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            this.toolResults = new ActiproSoftware.UIStudio.Dock.ToolWindow();
            this.toolEditor = new ActiproSoftware.UIStudio.Dock.ToolWindow();
            this.panelMode = new DevExpress.XtraEditors.PanelControl();
            this.toolWindowContainer3 = new ActiproSoftware.UIStudio.Dock.ToolWindowContainer();
            this.toolWindowContainer2 = new ActiproSoftware.UIStudio.Dock.ToolWindowContainer();
            this.toolGroupExecute = new ActiproSoftware.UIStudio.Dock.ToolWindow();
            this.autoHideTabStripPanel1 = new ActiproSoftware.UIStudio.Dock.AutoHideTabStripPanel();
            this.autoHideContainer1 = new ActiproSoftware.UIStudio.Dock.AutoHideContainer();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager)).BeginInit();
            this.toolEditor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelMode)).BeginInit();
            this.toolWindowContainer3.SuspendLayout();
            this.toolWindowContainer2.SuspendLayout();
            this.autoHideContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolTip
            // 
            globalImageListManager.SetGlobalImages(this.toolTip, null);
            this.toolTip.ToolTipType = DevExpress.Utils.ToolTipType.SuperTip;
            // 
            // barManager
            // 
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.Form = this;
            globalImageListManager.SetGlobalImages(this.barManager, new string[] {
            "Images"});
            this.barManager.MaxItemId = 16;
            this.barManager.ToolTipController = this.toolTip;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            this.helpTopicProvider.SetHelpFile(this.barDockControlTop, null);
            this.helpTopicProvider.SetHelpTopic(this.barDockControlTop, null);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            this.helpTopicProvider.SetHelpFile(this.barDockControlBottom, null);
            this.helpTopicProvider.SetHelpTopic(this.barDockControlBottom, null);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            this.helpTopicProvider.SetHelpFile(this.barDockControlLeft, null);
            this.helpTopicProvider.SetHelpTopic(this.barDockControlLeft, null);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            this.helpTopicProvider.SetHelpFile(this.barDockControlRight, null);
            this.helpTopicProvider.SetHelpTopic(this.barDockControlRight, null);
            // 
            // editorControl
            // 
            this.editorControl.AllowDrop = true;
            this.editorControl.AutoList = true;
            resources.ApplyResources(this.editorControl, "editorControl");
            this.editorControl.EditorForm = null;
            this.editorControl.Encoding = null;
            this.helpTopicProvider.SetHelpFile(this.editorControl, null);
            this.helpTopicProvider.SetHelpTopic(this.editorControl, null);
            this.editorControl.HighlightDateRangeLabels = false;
            this.editorControl.HighPerformanceMode = false;
            this.editorControl.Name = "editorControl";
            this.editorControl.ReadOnly = false;
            // 
            // toolScriptMap
            // 
            this.toolScriptMap.AutoHideSize = new System.Drawing.Size(250, 260);
            this.toolScriptMap.CanClose = ActiproSoftware.ComponentModel.DefaultableBoolean.True;
            this.toolScriptMap.CanFloat = ActiproSoftware.ComponentModel.DefaultableBoolean.True;
            resources.ApplyResources(this.toolScriptMap, "toolScriptMap");
            this.toolScriptMap.DockedSize = new System.Drawing.Size(250, 260);
            this.toolScriptMap.DockManager = this.dockManager;
            this.helpTopicProvider.SetHelpFile(this.toolScriptMap, null);
            this.helpTopicProvider.SetHelpTopic(this.toolScriptMap, null);
            this.toolScriptMap.Key = "toolNavigator";
            this.toolScriptMap.Name = "toolScriptMap";
            this.toolScriptMap.State = ActiproSoftware.UIStudio.Dock.ToolWindowState.AutoHide;
            // 
            // dockManager
            // 
            this.dockManager.AutoHideCloseDelay = 2000;
            this.dockManager.AutoHideHideSteps = 4;
            this.dockManager.AutoHideShowSteps = 4;
            this.dockManager.DockHintStyle = ActiproSoftware.UIStudio.Dock.DockHintStyle.Office2007;
            multiColorLinearGradient1.Angle = 90F;
            multiColorLinearGradient1.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(203)))), ((int)(((byte)(136)))));
            multiColorLinearGradient1.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
        new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(225)))), ((int)(((byte)(172))))), 0.5F)};
            multiColorLinearGradient1.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(222)))));
            visualStudio2005DockRenderer1.DockContainerTitleBarButtonHotBackgroundFill = multiColorLinearGradient1;
            multiColorLinearGradient2.Angle = 90F;
            multiColorLinearGradient2.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(223)))), ((int)(((byte)(154)))));
            multiColorLinearGradient2.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
        new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(177)))), ((int)(((byte)(109))))), 0.5F)};
            multiColorLinearGradient2.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(128)))), ((int)(((byte)(62)))));
            visualStudio2005DockRenderer1.DockContainerTitleBarButtonHotPressedBackgroundFill = multiColorLinearGradient2;
            this.dockManager.DockRenderer = visualStudio2005DockRenderer1;
            this.dockManager.DocumentMdiStyle = ActiproSoftware.UIStudio.Dock.DocumentMdiStyle.HostTabbed;
            globalImageListManager.SetGlobalImages(this.dockManager, null);
            this.dockManager.HostContainerControl = this;
            this.dockManager.KeyboardNavigationEnabled = false;
            this.dockManager.NextWindowNavigationEnabled = false;
            multiColorLinearGradient3.Angle = 90F;
            multiColorLinearGradient3.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(203)))), ((int)(((byte)(136)))));
            multiColorLinearGradient3.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
        new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(225)))), ((int)(((byte)(172))))), 0.5F)};
            multiColorLinearGradient3.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(222)))));
            visualStudio2005DocumentWindowTabStripRenderer1.TabStripButtonHotBackgroundFill = multiColorLinearGradient3;
            multiColorLinearGradient4.Angle = 90F;
            multiColorLinearGradient4.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(223)))), ((int)(((byte)(154)))));
            multiColorLinearGradient4.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
        new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(177)))), ((int)(((byte)(109))))), 0.5F)};
            multiColorLinearGradient4.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(128)))), ((int)(((byte)(62)))));
            visualStudio2005DocumentWindowTabStripRenderer1.TabStripButtonHotPressedBackgroundFill = multiColorLinearGradient4;
            this.dockManager.TabbedMdiContainerTabStripRenderer = visualStudio2005DocumentWindowTabStripRenderer1;
            multiColorLinearGradient5.Angle = 90F;
            multiColorLinearGradient5.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(203)))), ((int)(((byte)(136)))));
            multiColorLinearGradient5.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
        new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(225)))), ((int)(((byte)(172))))), 0.5F)};
            multiColorLinearGradient5.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(222)))));
            visualStudio2005ToolWindowTabStripRenderer1.TabStripButtonHotBackgroundFill = multiColorLinearGradient5;
            multiColorLinearGradient6.Angle = 90F;
            multiColorLinearGradient6.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(223)))), ((int)(((byte)(154)))));
            multiColorLinearGradient6.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
        new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(177)))), ((int)(((byte)(109))))), 0.5F)};
            multiColorLinearGradient6.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(128)))), ((int)(((byte)(62)))));
            visualStudio2005ToolWindowTabStripRenderer1.TabStripButtonHotPressedBackgroundFill = multiColorLinearGradient6;
            this.dockManager.ToolWindowContainerTabStripRenderer = visualStudio2005ToolWindowTabStripRenderer1;
            this.dockManager.WindowClosed += new ActiproSoftware.UIStudio.Dock.TabbedMdiWindowEventHandler(this.dockManager_WindowClosed);
            this.dockManager.WindowActivated += new ActiproSoftware.UIStudio.Dock.TabbedMdiWindowEventHandler(this.dockManager_WindowActivated);
            this.dockManager.WindowFocused += new ActiproSoftware.UIStudio.Dock.TabbedMdiWindowEventHandler(this.dockManager_ToolWindowDisplaying);
            this.dockManager.AutoHideToolWindowDisplaying += new ActiproSoftware.UIStudio.Dock.TabbedMdiWindowEventHandler(this.dockManager_ToolWindowDisplaying);
            // 
            // toolResults
            // 
            this.toolResults.CanClose = ActiproSoftware.ComponentModel.DefaultableBoolean.True;
            this.toolResults.CanFloat = ActiproSoftware.ComponentModel.DefaultableBoolean.True;
            resources.ApplyResources(this.toolResults, "toolResults");
            this.toolResults.DockedSize = new System.Drawing.Size(200, 235);
            this.toolResults.DockManager = this.dockManager;
            this.helpTopicProvider.SetHelpFile(this.toolResults, null);
            this.helpTopicProvider.SetHelpTopic(this.toolResults, null);
            this.toolResults.Key = "toolResults";
            this.toolResults.Name = "toolResults";
            // 
            // toolEditor
            // 
            this.toolEditor.CanAutoHide = ActiproSoftware.ComponentModel.DefaultableBoolean.False;
            this.toolEditor.CanClose = ActiproSoftware.ComponentModel.DefaultableBoolean.False;
            this.toolEditor.CanDockHostBottom = ActiproSoftware.ComponentModel.DefaultableBoolean.False;
            this.toolEditor.CanDockHostLeft = ActiproSoftware.ComponentModel.DefaultableBoolean.False;
            this.toolEditor.CanDockHostRight = ActiproSoftware.ComponentModel.DefaultableBoolean.False;
            this.toolEditor.CanDockHostTop = ActiproSoftware.ComponentModel.DefaultableBoolean.False;
            this.toolEditor.Controls.Add(this.editorControl);
            this.toolEditor.Controls.Add(this.panelMode);
            resources.ApplyResources(this.toolEditor, "toolEditor");
            this.toolEditor.DockedSize = new System.Drawing.Size(795, 263);
            this.toolEditor.DockManager = this.dockManager;
            this.toolEditor.HasOptions = ActiproSoftware.ComponentModel.DefaultableBoolean.False;
            this.toolEditor.HasTitleBar = ActiproSoftware.ComponentModel.DefaultableBoolean.False;
            this.helpTopicProvider.SetHelpFile(this.toolEditor, null);
            this.helpTopicProvider.SetHelpTopic(this.toolEditor, null);
            this.toolEditor.Key = "toolEditor";
            this.toolEditor.Name = "toolEditor";
            // 
            // panelMode
            // 
            this.panelMode.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("panelMode.Appearance.BackColor")));
            this.panelMode.Appearance.BackColor2 = ((System.Drawing.Color)(resources.GetObject("panelMode.Appearance.BackColor2")));
            this.panelMode.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("panelMode.Appearance.Font")));
            this.panelMode.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("panelMode.Appearance.ForeColor")));
            this.panelMode.Appearance.Options.UseBackColor = true;
            this.panelMode.Appearance.Options.UseFont = true;
            this.panelMode.Appearance.Options.UseForeColor = true;
            this.panelMode.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.panelMode, "panelMode");
            this.helpTopicProvider.SetHelpFile(this.panelMode, null);
            this.helpTopicProvider.SetHelpTopic(this.panelMode, null);
            this.panelMode.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.panelMode.LookAndFeel.UseDefaultLookAndFeel = false;
            this.panelMode.Name = "panelMode";
            this.panelMode.Paint += new System.Windows.Forms.PaintEventHandler(this.panelMode_Paint);
            // 
            // toolWindowContainer3
            // 
            this.toolWindowContainer3.Controls.Add(this.toolEditor);
            resources.ApplyResources(this.toolWindowContainer3, "toolWindowContainer3");
            this.toolWindowContainer3.DockManager = this.dockManager;
            this.helpTopicProvider.SetHelpFile(this.toolWindowContainer3, null);
            this.helpTopicProvider.SetHelpTopic(this.toolWindowContainer3, null);
            this.toolWindowContainer3.Name = "toolWindowContainer3";
            // 
            // toolWindowContainer2
            // 
            this.toolWindowContainer2.Controls.Add(this.toolResults);
            resources.ApplyResources(this.toolWindowContainer2, "toolWindowContainer2");
            this.toolWindowContainer2.DockManager = this.dockManager;
            this.helpTopicProvider.SetHelpFile(this.toolWindowContainer2, null);
            this.helpTopicProvider.SetHelpTopic(this.toolWindowContainer2, null);
            this.toolWindowContainer2.Name = "toolWindowContainer2";
            // 
            // toolGroupExecute
            // 
            this.toolGroupExecute.AutoHideSize = new System.Drawing.Size(251, 260);
            this.toolGroupExecute.CanClose = ActiproSoftware.ComponentModel.DefaultableBoolean.True;
            resources.ApplyResources(this.toolGroupExecute, "toolGroupExecute");
            this.toolGroupExecute.DockedSize = new System.Drawing.Size(250, 260);
            this.toolGroupExecute.DockManager = this.dockManager;
            this.helpTopicProvider.SetHelpFile(this.toolGroupExecute, null);
            this.helpTopicProvider.SetHelpTopic(this.toolGroupExecute, null);
            this.toolGroupExecute.Key = "toolGroupExecute";
            this.toolGroupExecute.Name = "toolGroupExecute";
            this.toolGroupExecute.State = ActiproSoftware.UIStudio.Dock.ToolWindowState.AutoHide;
            // 
            // autoHideTabStripPanel1
            // 
            this.autoHideTabStripPanel1.AllowDrop = true;
            resources.ApplyResources(this.autoHideTabStripPanel1, "autoHideTabStripPanel1");
            this.autoHideTabStripPanel1.DockManager = this.dockManager;
            this.helpTopicProvider.SetHelpFile(this.autoHideTabStripPanel1, null);
            this.helpTopicProvider.SetHelpTopic(this.autoHideTabStripPanel1, null);
            this.autoHideTabStripPanel1.Name = "autoHideTabStripPanel1";
            // 
            // autoHideContainer1
            // 
            this.autoHideContainer1.AutoHideTabStripPanel = this.autoHideTabStripPanel1;
            this.autoHideContainer1.Controls.Add(this.toolScriptMap);
            this.autoHideContainer1.Controls.Add(this.toolGroupExecute);
            this.autoHideContainer1.DockManager = this.dockManager;
            this.helpTopicProvider.SetHelpFile(this.autoHideContainer1, null);
            this.helpTopicProvider.SetHelpTopic(this.autoHideContainer1, null);
            resources.ApplyResources(this.autoHideContainer1, "autoHideContainer1");
            this.autoHideContainer1.Name = "autoHideContainer1";
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.executionDuration_Tick);
            // 
            // EditorForm
            // 
            this.AllowDrop = true;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.autoHideContainer1);
            this.Controls.Add(this.toolWindowContainer3);
            this.Controls.Add(this.toolWindowContainer2);
            this.Controls.Add(this.autoHideTabStripPanel1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.helpTopicProvider.SetHelpFile(this, null);
            this.helpTopicProvider.SetHelpTopic(this, "Editor\\Editor.htm");
            this.KeyPreview = true;
            this.Name = "EditorForm";
            this.SupportsFiles = true;
            this.Load += new System.EventHandler(this.EditorForm_Load);
            this.SizeChanged += new System.EventHandler(this.EditorForm_SizeChanged);
            this.Closed += new System.EventHandler(this.EditorForm_Closed);
            this.Resize += new System.EventHandler(this.EditorForm_Resize);
            this.Enter += new System.EventHandler(this.EditorForm_Enter);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EditorForm_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager)).EndInit();
            this.toolEditor.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelMode)).EndInit();
            this.toolWindowContainer3.ResumeLayout(false);
            this.toolWindowContainer2.ResumeLayout(false);
            this.autoHideContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
  };
}
