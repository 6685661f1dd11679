/*
 * Hosts a report designer document whose report is bound to a DataSet built from query results,
 * and moves reports between the designer, .tdr files, .repx templates, email and a network share.
 * Entry points such as DesignReport, DesignChart, OpenDesigner and AddCommandResult turn fetched
 * FastSet data into a DataSet and build or restore an XtraReport through LoadLayout. Each then
 * calls OpenReport on a new form before adding it to the main window. ToadDesignPanel intercepts
 * Save, wraps the main report into a SuperReport when a subreport is dropped, and adds a Data tab
 * at index 4, which the form's tab handlers rely on. Subreport editing keeps a breadcrumb bar
 * (subreportBar) whose first button holds the main report, so MainReport, DoFileSave and
 * SelectReport all depend on that ordering; static *Idle methods read the active designer's
 * selection to set toolbar state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.Design;
using DevExpress.XtraReports.Design.Commands;
using DevExpress.XtraReports.UserDesigner;
using DevExpress.XtraReports.UserDesigner.Native;
using DevExpress.XtraReports.UI;
using Quest.FastData;
using Quest.Toad.ActionManagement;
using Quest.Toad.Db;
using Quest.Toad.EMail;
using Quest.Toad.Exceptions;
using Quest.Toad.Filter;
using Quest.Toad.Grid;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Gui.Dialogs;
using Quest.Toad.Gui.DocumentGroup;
using Quest.Toad.MasterDetail;
using Quest.Toad.ProjectManager;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.Util.Iterators;
using Quest.Toad.WebBrowser;
using Quest.Toad.Analyst;
using Quest.Toad.Map;

namespace Quest.Toad.DataReport {
    public sealed class ReportDesignerForm : ActionDocument, IWindowsService {
        #region Delegates
        /// <summary>
        /// Design-time service registered on every panel activation; it reports no available
        /// classes and gives the temp directory as the project path.
        /// </summary>
        private sealed class ToadDTEService : IDTEService {
            public string[] GetClassesInfo(Type filterType, IList ignoreClassNames) {
                return new string[0];
            }

            public string ProjectFullName {
                get {
                    return Path.GetTempPath();
                }
            }
        }

	    /// <summary>
	    /// Design panel that routes Save through the host form, rearranges the report when a
	    /// subreport is added, and injects the Data tab and status-bar button on activation. Form
	    /// must be set before any component is added or the panel is activated, because both
	    /// handlers dereference it.
	    /// </summary>
	    public sealed class ToadDesignPanel : XRDesignPanel, ICommandHandler {
		    private ReportDesignerForm form;
		    /// <summary>
		    /// Only SaveFile is taken over: the main form asks for a target name and the form
		    /// writes a .tdr through DoFileSave. handled becomes true even when the user cancels
		    /// the name prompt, so the designer's own save never runs for this command.
		    /// </summary>
		    public void HandleCommand(ReportCommand command, object[] args, ref bool handled) {
			    if (!CanHandleCommand(command))
				    return;
                string fileName = Global.MainForm.RequestFileName(Form);
                if (!string.IsNullOrEmpty(fileName))
                    Form.DoFileSave(fileName);
                handled = true;
			}

		    public bool CanHandleCommand(ReportCommand command) {
			    return command == ReportCommand.SaveFile;
		    }

		    /// <summary>
		    /// A temp file name is assigned up front so the panel always has a FileName,
		    /// independent of the form's FileName used for real saves.
		    /// </summary>
		    public ToadDesignPanel() {
                FileName = Path.GetTempFileName();
				Activated += ToadDesignPanel_Activated;
                ComponentAdded += ToadDesignPanel_ComponentAdded;
			}

            /// <summary>
            /// Places every newly dropped subreport inside a zero-height group header without group
            /// fields, then switches the designer to edit it via EditSubreport. When the report
            /// dropped on is the main report and is not yet a SuperReport, it is first wrapped in a
            /// new SuperReport, from which later subreports get fresh report types.
            /// </summary>
            private void ToadDesignPanel_ComponentAdded(object sender, ComponentEventArgs e) {
                if (e.Component is XRSubreport) {
                    XRSubreport subreport = (XRSubreport)e.Component;
                    XtraReport subreportSource = Report;
                    IDesignerHost host = (IDesignerHost)subreportSource.Site.GetService(typeof(IDesignerHost));
                    if (host != null) {
                        // form.MainReport is the first breadcrumb's report while subreportBar
                        // exists, so this wrapping happens only at the top level, never while a
                        // subreport is being edited.
                        if (form.MainReport == subreportSource) {
                            if (!(subreportSource is SuperReport)) {
                                // Closing and reopening is queued through Global.BeginInvoke so it
                                // runs after the ComponentAdded handler returns, not while the
                                // designer is still adding the component.
                                Global.BeginInvoke(new Action(() => {
                                    CloseReport();
                                    SuperReport report = new SuperReport();
                                    report.DataSource = subreportSource.DataSource;
                                    // The wrapper's first band is a zero-height GroupHeaderBand
                                    // holding two subreports: sr at Top 0 renders the original
                                    // report, and the dropped subreport sits just below it.
                                    Band reportHeader = new GroupHeaderBand();
                                    reportHeader.Height = 0;
                                    report.Bands.Add(reportHeader);

                                    // Top equals the subreport's own height, so it starts where a
                                    // same-height sr ends; for example a height of 50 gives Top 50
                                    // while sr stays at 0.
                                    subreport.Top = subreport.Height;
                                    XRControlCollection controls = reportHeader.Controls;
                                    var sr = new XRSubreport();
                                    sr.ReportSource = subreportSource;
                                    sr.Top = 0;
                                    controls.Add(sr);
                                    reportHeader.Controls.Add(subreport);
                                    // A zero-height DetailBand gives the wrapper a detail section
                                    // that takes no space.
                                    report.Bands.Add(new DetailBand() { Height = 0 });

                                    // reportHeader is reused for the original report's
                                    // ReportHeaderBand; when one exists it gets a page break
                                    // before it.
                                    reportHeader = subreportSource.Bands.GetBandByType(typeof(ReportHeaderBand));
                                    if (reportHeader != null)
                                        reportHeader.PageBreak = PageBreak.BeforeBand;

                                    // form.EditSubreport runs after OpenReport so the breadcrumb's
                                    // Main Report button captures the new SuperReport as
                                    // Panel.Report.
                                    OpenReport(report);
                                    form.EditSubreport(subreport);
                                }));
                                // Returning skips the band placement below; the queued action does
                                // its own placement.
                                return;
                            }                            
                        }

                        // Reuses the first GroupHeaderBand with zero GroupFields, so repeated
                        // drops go into the same header rather than creating one band per
                        // subreport.
                        GroupHeaderBand band = null;
                        foreach (Band item in subreportSource.Bands) {
                            GroupHeaderBand ghb = item as GroupHeaderBand;
                            if (ghb != null && ghb.GroupFields.Count == 0) {
                                band = ghb;
                                break;
                            }
                        }
                        // The new band is added both to the report and to the designer host's
                        // container, which sites it in the design surface alongside the report's
                        // other components.
                        if (band == null) {
                            band = new GroupHeaderBand();
                            band.Height = 0;
                            subreportSource.Bands.Add(band);
                            host.Container.Add(band);
                        }

                        // Top equals the band's current height, placing the subreport at the
                        // band's bottom edge; in a freshly created band that is 0.
                        subreport.Top = band.Height;
                        band.Controls.Add(subreport);

                        form.EditSubreport(subreport);
                    }
                }
            }

		    public ReportDesignerForm Form {
			    get {
				    return form;
			    }
			    set {
				    form = value;
				}
		    }

			/// <summary>
			/// Runs on every Activated event: registers the DTE service and the form as
			/// IWindowsService, registers this panel as a command handler, then reaches through the
			/// non-public Logic and StatusBar properties of the ReportTabControl to add a checkable
			/// Data button. Each reflection step is null-checked, so if a property is not found the
			/// button and page are simply not added.
			/// </summary>
			private void ToadDesignPanel_Activated(object sender, EventArgs e) {
				AddService(typeof(IDTEService), new ToadDTEService());
				AddService(typeof(IWindowsService), form);
				AddCommandHandler(this);
				ReportTabControl control = GetService(typeof(ReportTabControl)) as ReportTabControl;
				if (control != null) {// try to add our page to report designer
					PropertyInfo logicProperty = control.GetType().GetProperty("Logic", BindingFlags.Instance | BindingFlags.NonPublic);
					if (logicProperty != null) {
						TabControlLogic logic = (TabControlLogic)logicProperty.GetValue(control, null);
						PropertyInfo statusBarProperty = logic.GetType().GetProperty("StatusBar", BindingFlags.Instance | BindingFlags.NonPublic);
						if (statusBarProperty != null) {
							Bar bar = (Bar)statusBarProperty.GetValue(logic, null);
							if (bar != null) {
								// The Data button goes in front of the first BarStaticItem link
								// and starts a new group; only one button is inserted because the
								// loop breaks after the first match.
								foreach (BarItemLink link in bar.ItemLinks) {
									if (link.Item is BarStaticItem) {
										BarButtonItem barButtonItem = new BarButtonItem(bar.Manager, Global.GetString(typeof(ReportDesignerForm), "Data"));
										barButtonItem.ButtonStyle = BarButtonStyle.Check;
										barButtonItem.PaintStyle = BarItemPaintStyle.CaptionGlyph;
										barButtonItem.Glyph = Global.ImageList.Images[59];

										barButtonItem.GroupIndex = 1;
										barButtonItem.ItemClick += new ItemClickEventHandler(barButtonItem_ItemClick);
										bar.InsertItem(link, barButtonItem).BeginGroup = true;
										break;
									}
								}
								// The page is added only when the status bar was found, so the
								// Data button and the Data tab appear together.
								control.AddPage(form.DataDesigner, new XtraTabControl.TabPage(form.DataDesigner, "Data", ReportCommand.None));
							}
						}
					}
				}
			}

			/// <summary>
			/// Tab index 4 is the Data page that the form's FocusedNodeChanged,
			/// SelectedTabIndexChanged and UpdateStatus handlers all test for.
			/// </summary>
			private void barButtonItem_ItemClick(object sender, ItemClickEventArgs e) {
				SelectedTabIndex = 4;
			}

			/// <summary>
			/// Marks the panel unchanged; UpdateStatus derives IsModified and CanSaveFile from this
			/// state.
			/// </summary>
			internal void SetSaved() {
				ReportState = ReportState.Saved;
			}

		    public bool IsTemplate { get; set;}
	    }
	    #endregion

        #region Fields
        private IContainer components;
        private ToadDesignPanel designPanel;
        private ActiproSoftware.UIStudio.Dock.DockManager dockManager;
        private ActiproSoftware.UIStudio.Dock.ToolWindow propertyToolWindow;
        private ActiproSoftware.UIStudio.Dock.ToolWindow fieldToolWindow;
        private ActiproSoftware.UIStudio.Dock.ToolWindow explorerToolWindow;
        private ActiproSoftware.UIStudio.Dock.ToolWindowContainer toolWindowContainer1;
        private ActiproSoftware.UIStudio.Dock.DockContainerContainer dockContainerContainer1;
        private ActiproSoftware.UIStudio.Dock.ToolWindowContainer toolWindowContainer2;
        private ActiproSoftware.UIStudio.Dock.ToolWindow groupToolWindow;
        private ActiproSoftware.UIStudio.Dock.AutoHideContainer autoHideContainer1;
        private ActiproSoftware.UIStudio.Dock.AutoHideTabStripPanel autoHideTabStripPanel1;
        /// <summary>
        /// explorer, fieldList, propertyGrid and groupSort are created in the constructor, not in
        /// InitializeComponent, and are parented into the matching tool windows there.
        /// </summary>
        private XRDesignReportExplorer explorer;
        private XRDesignFieldList fieldList;
        private XRDesignPropertyGrid propertyGrid;
        private XRDesignGroupAndSort groupSort;
        /// <summary>
        /// Use the DataDesigner property rather than this field; the property recreates the page
        /// after it has been disposed.
        /// </summary>
        private DataDesignerPage dataDesigner;
        /// <summary>
        /// True while the Data tab (index 4) is selected, so leaving that tab calls
        /// DataDesigner.CheckApply exactly once.
        /// </summary>
        private Boolean dataDesignerVisible = false;
        /// <summary>
        /// Created lazily by SendMail and reused for later sends.
        /// </summary>
        private Mapi mapi;
	    /// <summary>
	    /// Breadcrumb bar for subreport editing; null while only the main report is open. Its first
	    /// link is always the Main Report button whose Tag holds the main report.
	    /// </summary>
	    private Bar subreportBar;
        /// <summary>
        /// Shared by the two ReadTrlData overloads because the progress callback only receives the
        /// ProgressForm; being static, it allows one fetch at a time.
        /// </summary>
        private static DataTabShowTrl currentDataShowTrl = null;
        private static System.ComponentModel.CancelEventHandler cq;

        /// <summary>
        /// Hosts subreportBar; created by CreateDesignBarManager with all stock bars removed.
        /// </summary>
        public DevExpress.XtraReports.UserDesigner.XRDesignBarManager BarManager { get; set; }

        /// <summary>
        /// Matches either a chart construction statement in a serialized layout, with group 1
        /// capturing the variable name, or a ").EndInit();" statement as group 2; LoadLayout uses
        /// it to wrap chart construction in BeginInit/EndInit calls.
        /// </summary>
        private static Regex findCharts = new Regex(@"(?:([a-zA-Z][a-zA-Z_0-9]*)\s*=\s*new\s+DevExpress\.XtraReports\.UI\.XRChart\(\)\;)|(\)\.EndInit\(\)\;)", RegexOptions.Singleline);
        #endregion

        #region Protected methods
        /// <summary>
        /// The three designer controls were created outside the components container, so they are
        /// disposed here after the base form, and only if their tool windows have not already
        /// disposed them.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
            if (!explorer.IsDisposed)
                explorer.Dispose();
            if (!fieldList.IsDisposed)
                fieldList.Dispose();
            if (!propertyGrid.IsDisposed)
                propertyGrid.Dispose();
        }
        #endregion Protected methods

        #region Private Methods

        /// <summary>
        /// Builds the docking layout: the field list and explorer tool windows share one container,
        /// the property window has another, and both are stacked vertically in
        /// dockContainerContainer1, while the group-and-sort window starts auto-hidden. The three
        /// renderers use the same pair of hover and pressed gradient fills. designPanel.Form is
        /// left null here and is set by the constructor right after this method returns.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportDesignerForm));
            ActiproSoftware.UIStudio.Dock.VisualStudio2005DockRenderer reportDesignerLikeDockRenderer = new ActiproSoftware.UIStudio.Dock.VisualStudio2005DockRenderer();
            ActiproSoftware.Drawing.MultiColorLinearGradient reportDesignerLikeDockContainerTitleBarButtonHotBackgroundFill = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            ActiproSoftware.Drawing.MultiColorLinearGradient reportDesignerLikeDockContainerTitleBarButtonHotPressedBackgroundFill = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            ActiproSoftware.UIStudio.TabStrip.VisualStudio2005DocumentWindowTabStripRenderer reportDesignerLikeTabbedMdiContainerTabStripRenderer = new ActiproSoftware.UIStudio.TabStrip.VisualStudio2005DocumentWindowTabStripRenderer();
            ActiproSoftware.Drawing.MultiColorLinearGradient reportDesignerLikeTabbedMdiContainerTabStripButtonHotBackgroundFill = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            ActiproSoftware.Drawing.MultiColorLinearGradient reportDesignerLikeTabbedMdiContainerTabStripButtonHotPressedBackgroundFill = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            ActiproSoftware.UIStudio.TabStrip.VisualStudio2005ToolWindowTabStripRenderer reportDesignerLikeToolWindowContainerTabStripRenderer = new ActiproSoftware.UIStudio.TabStrip.VisualStudio2005ToolWindowTabStripRenderer();
            ActiproSoftware.Drawing.MultiColorLinearGradient reportDesignerLikeToolWindowContainerTabStripButtonHotBackgroundFill = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            ActiproSoftware.Drawing.MultiColorLinearGradient reportDesignerLikeToolWindowContainerTabStripButtonHotPressedBackgroundFill = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            this.designPanel = new Quest.Toad.DataReport.ReportDesignerForm.ToadDesignPanel();
            this.dockManager = new ActiproSoftware.UIStudio.Dock.DockManager(this.components);
            this.propertyToolWindow = new ActiproSoftware.UIStudio.Dock.ToolWindow();
            this.fieldToolWindow = new ActiproSoftware.UIStudio.Dock.ToolWindow();
            this.explorerToolWindow = new ActiproSoftware.UIStudio.Dock.ToolWindow();
            this.toolWindowContainer1 = new ActiproSoftware.UIStudio.Dock.ToolWindowContainer();
            this.toolWindowContainer2 = new ActiproSoftware.UIStudio.Dock.ToolWindowContainer();
            this.dockContainerContainer1 = new ActiproSoftware.UIStudio.Dock.DockContainerContainer();
            this.groupToolWindow = new ActiproSoftware.UIStudio.Dock.ToolWindow();
            this.autoHideTabStripPanel1 = new ActiproSoftware.UIStudio.Dock.AutoHideTabStripPanel();
            this.autoHideContainer1 = new ActiproSoftware.UIStudio.Dock.AutoHideContainer();
            ((System.ComponentModel.ISupportInitialize)(this.designPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager)).BeginInit();
            this.toolWindowContainer2.SuspendLayout();
            this.dockContainerContainer1.SuspendLayout();
            this.autoHideContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // designPanel
            // 
            resources.ApplyResources(this.designPanel, "designPanel");
            this.designPanel.Form = null;
            this.helpTopicProvider.SetHelpFile(this.designPanel, "");
            this.helpTopicProvider.SetHelpTopic(this.designPanel, "");
            this.designPanel.IsTemplate = false;
            this.designPanel.Name = "designPanel";
            // 
            // dockManager
            // 
            this.dockManager.AutoHideHideSteps = 4;
            this.dockManager.AutoHideShowSteps = 4;
            this.dockManager.DockHintStyle = ActiproSoftware.UIStudio.Dock.DockHintStyle.Modern;
            reportDesignerLikeDockContainerTitleBarButtonHotBackgroundFill.Angle = 90F;
            reportDesignerLikeDockContainerTitleBarButtonHotBackgroundFill.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(193)))), ((int)(((byte)(224)))), ((int)(((byte)(255)))));
            reportDesignerLikeDockContainerTitleBarButtonHotBackgroundFill.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
        new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(((int)(((byte)(193)))), ((int)(((byte)(224)))), ((int)(((byte)(255))))), 0.5F)};
            reportDesignerLikeDockContainerTitleBarButtonHotBackgroundFill.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(193)))), ((int)(((byte)(224)))), ((int)(((byte)(255)))));
            reportDesignerLikeDockRenderer.DockContainerTitleBarButtonHotBackgroundFill = reportDesignerLikeDockContainerTitleBarButtonHotBackgroundFill;
            reportDesignerLikeDockContainerTitleBarButtonHotPressedBackgroundFill.Angle = 90F;
            reportDesignerLikeDockContainerTitleBarButtonHotPressedBackgroundFill.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(163)))), ((int)(((byte)(209)))), ((int)(((byte)(255)))));
            reportDesignerLikeDockContainerTitleBarButtonHotPressedBackgroundFill.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
        new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(((int)(((byte)(163)))), ((int)(((byte)(209)))), ((int)(((byte)(255))))), 0.5F)};
            reportDesignerLikeDockContainerTitleBarButtonHotPressedBackgroundFill.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(163)))), ((int)(((byte)(209)))), ((int)(((byte)(255)))));
            reportDesignerLikeDockRenderer.DockContainerTitleBarButtonHotPressedBackgroundFill = reportDesignerLikeDockContainerTitleBarButtonHotPressedBackgroundFill;
            this.dockManager.DockRenderer = reportDesignerLikeDockRenderer;
            this.globalImageListManager.SetGlobalImages(this.dockManager, null);
            this.dockManager.HostContainerControl = this;
            this.dockManager.KeyboardNavigationEnabled = false;
            reportDesignerLikeTabbedMdiContainerTabStripButtonHotBackgroundFill.Angle = 90F;
            reportDesignerLikeTabbedMdiContainerTabStripButtonHotBackgroundFill.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(193)))), ((int)(((byte)(224)))), ((int)(((byte)(255)))));
            reportDesignerLikeTabbedMdiContainerTabStripButtonHotBackgroundFill.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
        new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(((int)(((byte)(193)))), ((int)(((byte)(224)))), ((int)(((byte)(255))))), 0.5F)};
            reportDesignerLikeTabbedMdiContainerTabStripButtonHotBackgroundFill.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(193)))), ((int)(((byte)(224)))), ((int)(((byte)(255)))));
            reportDesignerLikeTabbedMdiContainerTabStripRenderer.TabStripButtonHotBackgroundFill = reportDesignerLikeTabbedMdiContainerTabStripButtonHotBackgroundFill;
            reportDesignerLikeTabbedMdiContainerTabStripButtonHotPressedBackgroundFill.Angle = 90F;
            reportDesignerLikeTabbedMdiContainerTabStripButtonHotPressedBackgroundFill.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(163)))), ((int)(((byte)(209)))), ((int)(((byte)(255)))));
            reportDesignerLikeTabbedMdiContainerTabStripButtonHotPressedBackgroundFill.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
        new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(((int)(((byte)(163)))), ((int)(((byte)(209)))), ((int)(((byte)(255))))), 0.5F)};
            reportDesignerLikeTabbedMdiContainerTabStripButtonHotPressedBackgroundFill.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(163)))), ((int)(((byte)(209)))), ((int)(((byte)(255)))));
            reportDesignerLikeTabbedMdiContainerTabStripRenderer.TabStripButtonHotPressedBackgroundFill = reportDesignerLikeTabbedMdiContainerTabStripButtonHotPressedBackgroundFill;
            this.dockManager.TabbedMdiContainerTabStripRenderer = reportDesignerLikeTabbedMdiContainerTabStripRenderer;
            reportDesignerLikeToolWindowContainerTabStripButtonHotBackgroundFill.Angle = 90F;
            reportDesignerLikeToolWindowContainerTabStripButtonHotBackgroundFill.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(193)))), ((int)(((byte)(224)))), ((int)(((byte)(255)))));
            reportDesignerLikeToolWindowContainerTabStripButtonHotBackgroundFill.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
        new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(((int)(((byte)(193)))), ((int)(((byte)(224)))), ((int)(((byte)(255))))), 0.5F)};
            reportDesignerLikeToolWindowContainerTabStripButtonHotBackgroundFill.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(193)))), ((int)(((byte)(224)))), ((int)(((byte)(255)))));
            reportDesignerLikeToolWindowContainerTabStripRenderer.TabStripButtonHotBackgroundFill = reportDesignerLikeToolWindowContainerTabStripButtonHotBackgroundFill;
            reportDesignerLikeToolWindowContainerTabStripButtonHotPressedBackgroundFill.Angle = 90F;
            reportDesignerLikeToolWindowContainerTabStripButtonHotPressedBackgroundFill.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(163)))), ((int)(((byte)(209)))), ((int)(((byte)(255)))));
            reportDesignerLikeToolWindowContainerTabStripButtonHotPressedBackgroundFill.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
        new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(((int)(((byte)(163)))), ((int)(((byte)(209)))), ((int)(((byte)(255))))), 0.5F)};
            reportDesignerLikeToolWindowContainerTabStripButtonHotPressedBackgroundFill.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(163)))), ((int)(((byte)(209)))), ((int)(((byte)(255)))));
            reportDesignerLikeToolWindowContainerTabStripRenderer.TabStripButtonHotPressedBackgroundFill = reportDesignerLikeToolWindowContainerTabStripButtonHotPressedBackgroundFill;
            this.dockManager.ToolWindowContainerTabStripRenderer = reportDesignerLikeToolWindowContainerTabStripRenderer;
            // 
            // propertyToolWindow
            // 
            this.propertyToolWindow.CanAutoHide = ActiproSoftware.ComponentModel.DefaultableBoolean.True;
            this.propertyToolWindow.CanBecomeDocument = ActiproSoftware.ComponentModel.DefaultableBoolean.False;
            this.propertyToolWindow.CanClose = ActiproSoftware.ComponentModel.DefaultableBoolean.False;
            resources.ApplyResources(this.propertyToolWindow, "propertyToolWindow");
            this.propertyToolWindow.DockedSize = new System.Drawing.Size(200, 227);
            this.propertyToolWindow.DockManager = this.dockManager;
            this.helpTopicProvider.SetHelpFile(this.propertyToolWindow, "");
            this.helpTopicProvider.SetHelpTopic(this.propertyToolWindow, "");
            this.propertyToolWindow.Key = "Properties";
            this.propertyToolWindow.Name = "propertyToolWindow";
            // 
            // fieldToolWindow
            // 
            this.fieldToolWindow.CanAutoHide = ActiproSoftware.ComponentModel.DefaultableBoolean.True;
            this.fieldToolWindow.CanBecomeDocument = ActiproSoftware.ComponentModel.DefaultableBoolean.False;
            this.fieldToolWindow.CanClose = ActiproSoftware.ComponentModel.DefaultableBoolean.False;
            resources.ApplyResources(this.fieldToolWindow, "fieldToolWindow");
            this.fieldToolWindow.DockedSize = new System.Drawing.Size(200, 231);
            this.fieldToolWindow.DockManager = this.dockManager;
            this.helpTopicProvider.SetHelpFile(this.fieldToolWindow, "");
            this.helpTopicProvider.SetHelpTopic(this.fieldToolWindow, "");
            this.fieldToolWindow.Key = "Fields";
            this.fieldToolWindow.Name = "fieldToolWindow";
            // 
            // explorerToolWindow
            // 
            this.explorerToolWindow.CanAutoHide = ActiproSoftware.ComponentModel.DefaultableBoolean.True;
            this.explorerToolWindow.CanBecomeDocument = ActiproSoftware.ComponentModel.DefaultableBoolean.False;
            this.explorerToolWindow.CanClose = ActiproSoftware.ComponentModel.DefaultableBoolean.False;
            resources.ApplyResources(this.explorerToolWindow, "explorerToolWindow");
            this.explorerToolWindow.DockedSize = new System.Drawing.Size(200, 231);
            this.explorerToolWindow.DockManager = this.dockManager;
            this.helpTopicProvider.SetHelpFile(this.explorerToolWindow, "");
            this.helpTopicProvider.SetHelpTopic(this.explorerToolWindow, "");
            this.explorerToolWindow.Key = "Explorer";
            this.explorerToolWindow.Name = "explorerToolWindow";
            // 
            // toolWindowContainer1
            // 
            this.toolWindowContainer1.DockManager = this.dockManager;
            this.helpTopicProvider.SetHelpFile(this.toolWindowContainer1, "");
            this.helpTopicProvider.SetHelpTopic(this.toolWindowContainer1, "");
            resources.ApplyResources(this.toolWindowContainer1, "toolWindowContainer1");
            this.toolWindowContainer1.Name = "toolWindowContainer1";
            this.toolWindowContainer1.Controls.Add(this.fieldToolWindow);
            this.toolWindowContainer1.Controls.Add(this.explorerToolWindow);
            // 
            // toolWindowContainer2
            // 
            this.toolWindowContainer2.Controls.Add(this.propertyToolWindow);
            this.toolWindowContainer2.DockManager = this.dockManager;
            this.helpTopicProvider.SetHelpFile(this.toolWindowContainer2, "");
            this.helpTopicProvider.SetHelpTopic(this.toolWindowContainer2, "");
            resources.ApplyResources(this.toolWindowContainer2, "toolWindowContainer2");
            this.toolWindowContainer2.Name = "toolWindowContainer2";
            // 
            // dockContainerContainer1
            // 
            this.dockContainerContainer1.Controls.Add(this.toolWindowContainer1);
            this.dockContainerContainer1.Controls.Add(this.toolWindowContainer2);
            resources.ApplyResources(this.dockContainerContainer1, "dockContainerContainer1");
            this.dockContainerContainer1.DockManager = this.dockManager;
            this.helpTopicProvider.SetHelpFile(this.dockContainerContainer1, "");
            this.helpTopicProvider.SetHelpTopic(this.dockContainerContainer1, "");
            this.dockContainerContainer1.Name = "dockContainerContainer1";
            this.dockContainerContainer1.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.dockContainerContainer1.SelectedToolWindow = null;
            // 
            // groupToolWindow
            // 
            resources.ApplyResources(this.groupToolWindow, "groupToolWindow");
            this.groupToolWindow.DockManager = this.dockManager;
            this.helpTopicProvider.SetHelpFile(this.groupToolWindow, "");
            this.helpTopicProvider.SetHelpTopic(this.groupToolWindow, "");
            this.groupToolWindow.Key = "Group";
            this.groupToolWindow.Name = "groupToolWindow";
            this.groupToolWindow.State = ActiproSoftware.UIStudio.Dock.ToolWindowState.AutoHide;
            // 
            // autoHideTabStripPanel1
            // 
            this.autoHideTabStripPanel1.AllowDrop = true;
            resources.ApplyResources(this.autoHideTabStripPanel1, "autoHideTabStripPanel1");
            this.autoHideTabStripPanel1.DockManager = this.dockManager;
            this.helpTopicProvider.SetHelpFile(this.autoHideTabStripPanel1, "");
            this.helpTopicProvider.SetHelpTopic(this.autoHideTabStripPanel1, "");
            this.autoHideTabStripPanel1.Name = "autoHideTabStripPanel1";
            // 
            // autoHideContainer1
            // 
            this.autoHideContainer1.AutoHideTabStripPanel = this.autoHideTabStripPanel1;
            this.autoHideContainer1.Controls.Add(this.groupToolWindow);
            this.autoHideContainer1.DockManager = this.dockManager;
            this.helpTopicProvider.SetHelpFile(this.autoHideContainer1, "");
            this.helpTopicProvider.SetHelpTopic(this.autoHideContainer1, "");
            resources.ApplyResources(this.autoHideContainer1, "autoHideContainer1");
            this.autoHideContainer1.Name = "autoHideContainer1";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.autoHideContainer1);
            this.Controls.Add(this.designPanel);
            this.Controls.Add(this.dockContainerContainer1);
            this.Controls.Add(this.autoHideTabStripPanel1);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "Reporting\\Designing_Reports.htm");
            this.Name = "ReportDesignerForm";
            ((System.ComponentModel.ISupportInitialize)(this.designPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager)).EndInit();
            this.toolWindowContainer2.ResumeLayout(false);
            this.dockContainerContainer1.ResumeLayout(false);
            this.autoHideContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        #region Public methods

        /// <summary>
        /// While subreportBar exists, Panel.Report is the subreport being edited, so the main
        /// report is read from the first breadcrumb button's Tag, which EditSubreport set when it
        /// created the bar. Saving and subreport wrapping use this to act on the top-level report.
        /// </summary>
        XtraReport MainReport {
            get {
                if (subreportBar != null) {
                    BarItemLink link = subreportBar.ItemLinks[0];
                    return (XtraReport)link.Item.Tag;
                }

                return Panel.Report;
            }
        }

        /// <summary>
        /// Created on first use and again after it has been disposed, with Form pointing back at
        /// this designer.
        /// </summary>
        DataDesignerPage DataDesigner {
            get {
                if (dataDesigner == null || dataDesigner.IsDisposed) {
                    dataDesigner = new DataDesignerPage();
                    dataDesigner.Form = this;
                }

                return dataDesigner;
            }
        }

        /// <summary>
        /// InitializeComponent must run before anything touches designPanel or the tool windows.
        /// designPanel.Form is set right after it and before any report is opened, because the
        /// panel's handlers dereference it.
        /// </summary>
        public ReportDesignerForm() {
            ActionEntry ae = ActionManager.GetActionByName("DataReport.DataReport");
            Guid = ae.Guid;

            // The handler is attached to a static XtraReport event, so it filters the property
            // lists of controls in every designer, not only this one.
            XtraReport.FilterControlProperties -= XtraReport_FilterControlProperties;
            XtraReport.FilterControlProperties += XtraReport_FilterControlProperties;

            InitializeComponent();

            designPanel.Form = this;
            DocumentGroup = DocumentGroupEnum.ReportDesigner;

            explorer = new XRDesignReportExplorer();
            explorer.Dock = DockStyle.Fill;
            explorer.XRDesignPanel = designPanel;
            explorer.Parent = explorerToolWindow;

            fieldList = new XRDesignFieldList();
            fieldList.Dock = DockStyle.Fill;
            fieldList.XRDesignPanel = designPanel;
            fieldList.Parent = fieldToolWindow;
            fieldList.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(fieldList_FocusedNodeChanged);

            propertyGrid = new XRDesignPropertyGrid();
            propertyGrid.Dock = DockStyle.Fill;
            propertyGrid.XRDesignPanel = designPanel;
            propertyGrid.Parent = propertyToolWindow;

            groupSort = new XRDesignGroupAndSort();
            groupSort.Dock = DockStyle.Fill;
            groupSort.XRDesignPanel = designPanel;
            groupSort.Parent = groupToolWindow;

            // The bar manager is built against designPanel and later hosts the subreport
            // breadcrumb bar.
            BarManager = CreateDesignBarManager(designPanel);

            designPanel.SelectedTabIndexChanged += designPanel_SelectedTabIndexChanged;
            CanPrint = true;
            CanSaveFileAs = true;
            FilterForSave = Global.GetString(GetType(), "Data Report (*.tdr)|*.tdr" );
            SupportsFiles = true;
            Closed += new EventHandler(ReportDesignerForm_Closed);
            // Restores the saved dock layout; any tool window left with no child controls
            // afterwards is disposed, so only windows holding one of the four designer controls
            // remain.
            Global.LoadLayout("ReportDesigner", dockManager);
            foreach (ActiproSoftware.UIStudio.Dock.ToolWindow window in new IterIsolate(dockManager.ToolWindows)) {
                if (window.Controls.Count == 0) {
                    window.Dispose();
                }
            }

            // If the restored layout leaves the group window neither docked nor auto-hidden, it is
            // forced into auto-hide so it stays reachable.
            if (groupToolWindow.AutoHideContainer == null && groupToolWindow.Parent == null) {
                groupToolWindow.AutoHide = true;
            }

            dockManager.AutoHideShowOnMouseHover = Global.Settings.AutoHideShowOnMouseHover;
            // These calls replace the help topic set at the end of InitializeComponent.
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "Reporting/Create_Charts.htm");
        }

        // if current control is a subreport
        void XtraReport_FilterControlProperties(object sender, FilterControlPropertiesEventArgs e) {
            // Dropping ReportSource and ReportSourceUrl from the property list leaves subreport
            // sources to the breadcrumb flow in CreateStaticReportItem, which assigns them itself.
            if (e.Control is XRSubreport) {
                e.Properties.Remove("ReportSource");
                e.Properties.Remove("ReportSourceUrl");
            }
        }

        /// <summary>
        /// Acts only on the Data tab. Walks from the focused field-list node up to the root, and
        /// every node whose first column names a table of the report's DataSet overwrites
        /// foundTable, so the outermost matching ancestor wins. For a path Orders &gt; Items &gt;
        /// Price with tables Orders and Items, Items is found first and then replaced by Orders.
        /// Also called with null arguments from designPanel_SelectedTabIndexChanged.
        /// </summary>
        private void fieldList_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e) {
            if (designPanel.SelectedTabIndex == 4) {
                DataSet inputData = (DataSet)Panel.Report.DataSource;
                if (inputData != null) {
                    DevExpress.XtraTreeList.Nodes.TreeListNode node = fieldList.FocusedNode;
                    DataTable foundTable = null;
                    while (node != null) {
                        string name = (string)node.GetValue(0);
                        if (inputData.Tables.Contains(name))
                            foundTable = inputData.Tables[name];
                        node = node.ParentNode;
                    }
                    // With no match, an empty data designer falls back to the first table so the
                    // Data tab is not blank when the DataSet has tables; a non-empty designer
                    // keeps what it already shows.
                    if (foundTable == null && DataDesigner.Empty && inputData.Tables.Count > 0)
                        foundTable = inputData.Tables[0];

                    if (foundTable != null)
                        DataDesigner.LoadTable(foundTable, Connection);
                }
            }
        }

        /// <summary>
        /// Pairs with Global.LoadLayout in the constructor under the same "ReportDesigner" key.
        /// </summary>
        void ReportDesignerForm_Closed(object sender, EventArgs e) {
            Global.SaveLayout("ReportDesigner", dockManager);
        }

        /// <summary>
        /// Entering tab 4 loads the data designer, and leaving it applies pending changes once. On
        /// any other tab above 0 (tab 1 is the preview that DoPrint uses), the first table's query
        /// is looked up, preferring AdapterSQL over SQL. If that query has bind variables, the user
        /// may re-run all tabs through a MasterDetailForm, and the converted result replaces the
        /// report's data via ReportForm.UpdateReportDataset.
        /// </summary>
        private void designPanel_SelectedTabIndexChanged(object sender, EventArgs e) {
            if (designPanel.SelectedTabIndex == 4) {
                fieldList_FocusedNodeChanged(null, null);
                dataDesignerVisible = true;
            }
            else {
                if (dataDesignerVisible) {
                    DataDesigner.CheckApply(false);
                    dataDesignerVisible = false;
                }
                // Tab 0 is skipped entirely, so switching back to the design surface never
                // re-executes.
                if (designPanel.SelectedTabIndex > 0) {
                    DataSet ds = (DataSet)Panel.Report.DataSource;
                    if (ds != null) {
                        string sql = string.Empty;
                        if (ds.Tables.Count > 0) {
                            if (ds.Tables[0].ExtendedProperties.Contains("AdapterSQL")) {
                                sql = ds.Tables[0].ExtendedProperties["AdapterSQL"].ToString();
                            }
                            else if (ds.Tables[0].ExtendedProperties.Contains("SQL")) {
                                sql = ds.Tables[0].ExtendedProperties["SQL"].ToString();
                            }
                        }
                        // Without a query, or with a query that has no bind variables, nothing is
                        // re-executed and the current data stays.
                        if (string.IsNullOrEmpty(sql) == false) {
                            List<string> variables;
                            if (SqlFunction.BindVarsExist(Connection.Type, sql, out variables)) {
                                if (ConfirmationForm.Show(Confirmations.ReejectReportExecution, ConfirmationButtons.YesNoRemember, Global.GetString(GetType(), "Report Designer"), Global.GetString(GetType(), "Do you want to re-execute before previewing?.")) == DialogResult.Yes) {
                                    using (var masterDetailForm = new MasterDetailForm()) {
                                        masterDetailForm.Connection = Connection;
                                        var fastSet = new FastData.FastSet(ds);
                                        masterDetailForm.LoadData(fastSet);

                                        // Execute all tabs.
                                        masterDetailForm.ReadAllData(true);
                                        // The connection is stripped from the fetched FastSet
                                        // before conversion, the same order used in DoFileOpen and
                                        // DesignReport.
                                        MasterDetailForm.StripConnection(masterDetailForm.FastSet);
                                        DataSet toadDataSet = ToadGridControl.ConvertToDataSet(masterDetailForm.FastSet, new SystemDatatypeConversion());

                                        ReportForm.UpdateReportDataset(designPanel.Report, toadDataSet);
                                    }
                                }
                            }
                        }
                    }
                    else
                        ReportForm.UpdateReportDataset(designPanel.Report, null);
                }
            }
        }

        /// <summary>
        /// Refreshes command availability from the design panel's menu commands through
        /// CheckCommand. IsModified follows ReportState.Changed, so SetSaved clears it, and
        /// CanRefresh is true only on the Data tab, where DoRefresh re-executes the data designer.
        /// </summary>
        public override void UpdateStatus() {
            CanRedo = CheckCommand(StandardCommands.Redo);
            CanUndo = CheckCommand(StandardCommands.Undo);
            CanPaste = CheckCommand(StandardCommands.Paste);
            CanCopy = CheckCommand(StandardCommands.Copy);
            CanCut = CheckCommand(StandardCommands.Cut);
            CanDelete = CheckCommand(StandardCommands.Delete);
            CanSelectAll = CheckCommand(StandardCommands.SelectAll);
            IsModified = (Panel.ReportState == ReportState.Changed);
            CanSaveFile = IsModified;
            CanRefresh = Panel.SelectedTabIndex == 4;
        }

        public override void DoRefresh() {
            DataDesigner.Execute();
        }

        public XRDesignPanel Panel {
            get {
                return designPanel;
            }
        }

        internal XRDesignFieldList FieldList {
            get {
                return fieldList;
            }
        }

        internal XRDesignReportExplorer Explorer {
            get {
                return explorer;
            }
        }

        #region Private Methods

        /// <summary>
        /// Writes a .tdr file: a DataSet XML with schema whose "Report" extended property carries
        /// MainReport's layout, so saving while a subreport is shown still stores the whole report.
        /// Nothing is written when the data source is not a DataSet. The edits below apply to
        /// ds.Clone(), not to Panel.Report.DataSource itself.
        /// </summary>
        public override void DoFileSave(string file) {
            FileName = file;
            DataSet ds = Panel.Report.DataSource as DataSet;
            if (ds != null) {
                ((ToadDesignPanel)Panel).SetSaved();
                ds = ds.Clone();
                ds.ExtendedProperties["Report"] = SaveLayout();
                // ConnectionType is recorded only when the form has a connection; an existing
                // value is overwritten.
                if (Connection != null) {
                    if (ds.ExtendedProperties.Contains("ConnectionType"))
                        ds.ExtendedProperties["ConnectionType"] = Connection.Provider.Type;
                    else
                        ds.ExtendedProperties.Add("ConnectionType", Connection.Provider.Type);
                }
                // ReadAll and Diagram entries are dropped from the saved copy.
                if (ds.ExtendedProperties.Contains("ReadAll"))
                    ds.ExtendedProperties.Remove("ReadAll");

                if (ds.ExtendedProperties.Contains("Diagram"))
                    ds.ExtendedProperties.Remove("Diagram");

                // For each table, the Adapter, SQL and Parameters entries are removed. When
                // AdapterSQL is missing, SQL is first copied into it with trailing semicolons
                // trimmed, so "select * from t;;" becomes "select * from t" and the file keeps one
                // query text under AdapterSQL.
                foreach (DataTable dt in ds.Tables) {
                    dt.ExtendedProperties.Remove("Adapter");
                    if (!dt.ExtendedProperties.Contains("AdapterSQL") && dt.ExtendedProperties.Contains("SQL")) {
                        string sql = dt.ExtendedProperties["SQL"].ToString();
                        sql = sql.TrimEnd(';');
                        dt.ExtendedProperties["AdapterSQL"] = sql;
                    }
                    dt.ExtendedProperties.Remove("SQL");
                    dt.ExtendedProperties.Remove("Parameters");
                }
                // The schema is written with the data so DoFileOpen can rebuild the tables; the
                // file is then registered with the project manager under "Auto Save Reports".
                ds.WriteXml(file, XmlWriteMode.WriteSchema);
                DocumentGroupMonitor.AddFileToProjectManager(file, Global.GetString(GetType(), "Auto Save Reports"));
            }
        }

        public override void DoFileSaveAs(string file) {
            DoFileSave(file);
        }

        /// <summary>
        /// Opens a .tdr from a TRL. The decoded path is cut to the text after its last '/', so
        /// "folder/sub/sales.tdr" gives "sales.tdr", and a path without '/' is kept whole because
        /// LastIndexOf returns -1 and the index becomes 0. A current connection is required.
        /// </summary>
        public static void OpenDesigner(object sender, ITrl[] trl) {
            string fileName = TrlParser.Decode(trl[0].Parser.Path);
            int index = fileName.LastIndexOf("/") + 1;
            fileName = fileName.Substring(index);
			if (Global.CurrentConnection == null)
				throw new InformationException(Global.GetString(typeof(ReportDesignerForm), "You need to have a connection to open the file."));
			var reportForm = new ReportForm();
	        // The report form only loads and regenerates the data; once that is done, the handler
	        // opens a designer from it, disposes the viewer and sets Cancel.
	        reportForm.ReportRegenerated +=
	            (o, args) =>
	                {
	                    ReportForm form = (ReportForm) o;
	                    ReportForm.OpenDesigner(form);
	                    form.Dispose();
	                    args.Cancel = true;
	                };
	        reportForm.DoFileOpen(fileName);
        }

        /// <summary>
        /// Reading the raw XML first lets ReportForm.CheckReportConnection compare the file with
        /// the current connection before any data is loaded. The file is then loaded again through
        /// a MasterDetailForm and converted to a DataSet, and its "Report" layout goes through
        /// LoadLayout before OpenReport binds the two.
        /// </summary>
        public override void DoFileOpen(string file) {
            FileName = file;
            DataSet ds = new DataSet();
            ds.ReadXml(file);
            ReportForm.CheckReportConnection(Global.CurrentConnection, ds);

            MasterDetailForm mdf = new MasterDetailForm();
            mdf.Connection = Connection;
            mdf.DoFileOpen(file);
            MasterDetailForm.StripConnection(mdf.FastSet);
            DataSet toadDataSet = ToadGridControl.ConvertToDataSet(mdf.FastSet, new SystemDatatypeConversion());
            mdf.Dispose();
            XtraReport report = LoadLayout((string)toadDataSet.ExtendedProperties["Report"]);
            OpenReport(toadDataSet, report);
        }

        public override void DoRedo() {
            designPanel.ExecCommand(ReportCommand.Redo);
        }

        public override void DoUndo() {
            designPanel.ExecCommand(ReportCommand.Undo);
        }

        public override void DoCut() {
            designPanel.ExecCommand(ReportCommand.Cut);
        }

        public override void DoCopy() {
            designPanel.ExecCommand(ReportCommand.Copy);
        }

        public override void DoPaste() {
            designPanel.ExecCommand(ReportCommand.Paste);
        }

        public override void DoDelete() {
            designPanel.ExecCommand(ReportCommand.Delete);
        }

        /// <summary>
        /// Without a PrintingSystem the report prints itself, with or without a dialog. Otherwise
        /// the preview tab (index 1) is selected and the first PrintControl inside the
        /// ReportTabControl runs Print (with dialog) or PrintDirect; if none is found, nothing is
        /// printed.
        /// </summary>
        public override void DoPrint(bool prompt) {
            if (designPanel.Report.PrintingSystem == null) {
                if (prompt) {
                    designPanel.Report.PrintDialog();
                }
                else {
                    designPanel.Report.Print();
                }
            }
            else {
                designPanel.SelectedTabIndex = 1;
                foreach (Control c in designPanel.Controls) {
                    DevExpress.XtraReports.Design.ReportTabControl control = c as DevExpress.XtraReports.Design.ReportTabControl;
                    if (control != null) {
                        foreach (Control c2 in control.Controls) {
                            DevExpress.XtraPrinting.Control.PrintControl printControl = c2 as DevExpress.XtraPrinting.Control.PrintControl;
                            if (printControl != null) {
                                if (prompt) {
                                    printControl.ExecCommand(DevExpress.XtraPrinting.PrintingSystemCommand.Print);
                                }
                                else {
                                    printControl.ExecCommand(DevExpress.XtraPrinting.PrintingSystemCommand.PrintDirect);
                                }
                                return;
                            }
                        }
                    }
                }
            }
        }

        public override void DoPrintPreview() {
            designPanel.SelectedTabIndex = 1;
        }

        /// <summary>
        /// Printing goes through DoPrint, so no PrintDocument is offered.
        /// </summary>
        public override PrintDocument GetPrintDocument() {
            return null;
        }

        public override void DoSelectAll() {
            designPanel.ExecCommand(ReportCommand.SelectAll);
        }

        /// <summary>
        /// This method and the formatting, alignment, sizing, spacing and ordering methods that
        /// follow each forward one ReportCommand to the design panel, which applies it to the
        /// current selection.
        /// </summary>
        public void SetBold() {
            designPanel.ExecCommand(ReportCommand.FontBold);
        }

        public void SetItalic() {
            designPanel.ExecCommand(ReportCommand.FontItalic);
        }

        public void SetUnderline() {
            designPanel.ExecCommand(ReportCommand.FontUnderline);
        }

        public void SetJustifyCenter() {
            designPanel.ExecCommand(ReportCommand.JustifyCenter);
        }

        public void SetJustifyLeft() {
            designPanel.ExecCommand(ReportCommand.JustifyLeft);
        }

        public void SetJustifyRight() {
            designPanel.ExecCommand(ReportCommand.JustifyRight);
        }

        public void SetJustifyJustified() {
            designPanel.ExecCommand(ReportCommand.JustifyJustify);
        }

        public void SetForeColor() {
            designPanel.ExecCommand(ReportCommand.ForeColor);
        }

        public void SetBackColor() {
            designPanel.ExecCommand(ReportCommand.BackColor);
        }

        public void AlignToGrid() {
            designPanel.ExecCommand(ReportCommand.AlignToGrid);
        }

        public void AlignLeft() {
            designPanel.ExecCommand(ReportCommand.AlignLeft);
        }

        public void AlignVerticalCenters() {
            designPanel.ExecCommand(ReportCommand.AlignVerticalCenters);
        }

        public void AlignRight() {
            designPanel.ExecCommand(ReportCommand.AlignRight);
        }

        public void AlignTop() {
            designPanel.ExecCommand(ReportCommand.AlignTop);
        }

        public void AlignHorizontalCenters() {
            designPanel.ExecCommand(ReportCommand.AlignHorizontalCenters);
        }

        public void AlignBottom() {
            designPanel.ExecCommand(ReportCommand.AlignBottom);
        }

        public void SizeToControlWidth() {
            designPanel.ExecCommand(ReportCommand.SizeToControlWidth);
        }

        public void SizeToGrid() {
            designPanel.ExecCommand(ReportCommand.SizeToGrid);
        }

        public void SizeToControlHeight() {
            designPanel.ExecCommand(ReportCommand.SizeToControlHeight);
        }

        public void SizeToControl() {
            designPanel.ExecCommand(ReportCommand.SizeToControl);
        }

        public void HorizSpaceMakeEqual() {
            designPanel.ExecCommand(ReportCommand.HorizSpaceMakeEqual);
        }

        public void HorizSpaceIncrease() {
            designPanel.ExecCommand(ReportCommand.HorizSpaceIncrease);
        }

        public void HorizSpaceDecrease() {
            designPanel.ExecCommand(ReportCommand.HorizSpaceDecrease);
        }

        public void HorizSpaceConcatenate() {
            designPanel.ExecCommand(ReportCommand.HorizSpaceConcatenate);
        }

        public void VertSpaceMakeEqual() {
            designPanel.ExecCommand(ReportCommand.VertSpaceMakeEqual);
        }

        public void VertSpaceIncrease() {
            designPanel.ExecCommand(ReportCommand.VertSpaceIncrease);
        }

        public void VertSpaceDecrease() {
            designPanel.ExecCommand(ReportCommand.VertSpaceDecrease);
        }

        public void VertSpaceConcatenate() {
            designPanel.ExecCommand(ReportCommand.VertSpaceConcatenate);
        }

        public void CenterHorizontally() {
            designPanel.ExecCommand(ReportCommand.CenterHorizontally);
        }

        public void CenterVertically() {
            designPanel.ExecCommand(ReportCommand.CenterVertically);
        }

        public void BringControlToFront() {
            designPanel.ExecCommand(ReportCommand.BringToFront);
        }

        public void SendControlToBack() {
            designPanel.ExecCommand(ReportCommand.SendToBack);
        }

        /// <summary>
        /// Idle handlers enable a toolbar item from the active designer's command state, and the
        /// result is false when the active document is not a ReportDesignerForm. The bold, italic
        /// and underline handlers also force check style and press the button when the primary
        /// selection's font has that style; with no XRControl selected, the button stays up.
        /// </summary>
        public static void SetBoldIdle(BarItem item) {
            item.Enabled = CheckCommandIdle(FormattingCommands.Bold);
            BarButtonItem buttonItem = item as BarButtonItem;
            Font font = CurrentFont;
            if (buttonItem != null) {
                if (buttonItem.ButtonStyle != BarButtonStyle.Check)
                    buttonItem.ButtonStyle = BarButtonStyle.Check;
                if (font != null) {
                    buttonItem.Down = font.Bold;
                }
                else
                    buttonItem.Down = false;
            }
        }

        public static void SetItalicIdle(BarItem item) {
            item.Enabled = CheckCommandIdle(FormattingCommands.Italic);
            Font font = CurrentFont;
            BarButtonItem buttonItem = item as BarButtonItem;
            if (buttonItem != null) {
                if (buttonItem.ButtonStyle != BarButtonStyle.Check)
                    buttonItem.ButtonStyle = BarButtonStyle.Check;
                if (font != null) {
                    buttonItem.Down = font.Italic;
                }
                else
                    buttonItem.Down = false;
            }
        }

        public static void SetUnderlineIdle(BarItem item) {
            item.Enabled = CheckCommandIdle(FormattingCommands.Underline);
            BarButtonItem buttonItem = item as BarButtonItem;
            Font font = CurrentFont;
            if (buttonItem != null) {
                if (buttonItem.ButtonStyle != BarButtonStyle.Check)
                    buttonItem.ButtonStyle = BarButtonStyle.Check;
                if (font != null) {
                    buttonItem.Down = font.Underline;
                }
                else
                    buttonItem.Down = false;
            }
        }

        /// <summary>
        /// Each justify handler presses its button for the three vertical variants of its
        /// horizontal alignment. With nothing selected CurrentAlignment is TopLeft, so only the
        /// left-justify button shows as pressed.
        /// </summary>
        public static void SetJustifyCenterIdle(BarItem item) {
            item.Enabled = CheckCommandIdle(FormattingCommands.JustifyCenter);
            BarButtonItem buttonItem = item as BarButtonItem;
            TextAlignment alignment = CurrentAlignment;
            if (buttonItem != null) {
                if (buttonItem.ButtonStyle != BarButtonStyle.Check)
                    buttonItem.ButtonStyle = BarButtonStyle.Check;
                switch (alignment) {
                    case TextAlignment.BottomCenter:
                    case TextAlignment.MiddleCenter:
                    case TextAlignment.TopCenter:
                        buttonItem.Down = true;
                        break;
                    default:
                        buttonItem.Down = false;
                        break;
                }
            }
        }

        public static void SetJustifyLeftIdle(BarItem item) {
            item.Enabled = CheckCommandIdle(FormattingCommands.JustifyLeft);
            BarButtonItem buttonItem = item as BarButtonItem;
            TextAlignment alignment = CurrentAlignment;
            if (buttonItem != null) {
                if (buttonItem.ButtonStyle != BarButtonStyle.Check)
                    buttonItem.ButtonStyle = BarButtonStyle.Check;
                switch (alignment) {
                    case TextAlignment.BottomLeft:
                    case TextAlignment.MiddleLeft:
                    case TextAlignment.TopLeft:
                        buttonItem.Down = true;
                        break;
                    default:
                        buttonItem.Down = false;
                        break;
                }
            }
        }

        public static void SetJustifyRightIdle(BarItem item) {
            item.Enabled = CheckCommandIdle(FormattingCommands.JustifyRight);
            BarButtonItem buttonItem = item as BarButtonItem;
            TextAlignment alignment = CurrentAlignment;
            if (buttonItem != null) {
                if (buttonItem.ButtonStyle != BarButtonStyle.Check)
                    buttonItem.ButtonStyle = BarButtonStyle.Check;
                switch (alignment) {
                    case TextAlignment.BottomRight:
                    case TextAlignment.MiddleRight:
                    case TextAlignment.TopRight:
                        buttonItem.Down = true;
                        break;
                    default:
                        buttonItem.Down = false;
                        break;
                }
            }
        }

        public static void SetJustifyJustifiedIdle(BarItem item) {
            item.Enabled = CheckCommandIdle(FormattingCommands.JustifyJustify);
            BarButtonItem buttonItem = item as BarButtonItem;
            TextAlignment alignment = CurrentAlignment;
            if (buttonItem != null) {
                if (buttonItem.ButtonStyle != BarButtonStyle.Check)
                    buttonItem.ButtonStyle = BarButtonStyle.Check;
                switch (alignment) {
                    case TextAlignment.BottomJustify:
                    case TextAlignment.MiddleJustify:
                    case TextAlignment.TopJustify:
                        buttonItem.Down = true;
                        break;
                    default:
                        buttonItem.Down = false;
                        break;
                }
            }
        }

        /// <summary>
        /// The remaining idle handlers only set Enabled and have no pressed state.
        /// </summary>
        public static void SetForeColorIdle(BarItem item) {
            item.Enabled = CheckCommandIdle(FormattingCommands.ForeColor);
        }

        public static void SetBackColorIdle(BarItem item) {
            item.Enabled = CheckCommandIdle(FormattingCommands.BackColor);
        }

        public static void AlignToGridIdle(BarItem item) {
            item.Enabled = CheckCommandIdle(StandardCommands.AlignToGrid);
        }

        public static void AlignLeftIdle(BarItem item) {
            item.Enabled = CheckCommandIdle(StandardCommands.AlignLeft);
        }

        public static void AlignVerticalCentersIdle(BarItem item) {
            item.Enabled = CheckCommandIdle(StandardCommands.AlignVerticalCenters);
        }

        public static void AlignRightIdle(BarItem item) {
            item.Enabled = CheckCommandIdle(StandardCommands.AlignRight);
        }

        public static void AlignTopIdle(BarItem item) {
            item.Enabled = CheckCommandIdle(StandardCommands.AlignTop);
        }

        public static void AlignHorizontalCentersIdle(BarItem item) {
            item.Enabled = CheckCommandIdle(StandardCommands.AlignHorizontalCenters);
        }

        public static void AlignBottomIdle(BarItem item) {
            item.Enabled = CheckCommandIdle(StandardCommands.AlignBottom);
        }

        public static void SizeToControlWidthIdle(BarItem item) {
            item.Enabled = CheckCommandIdle(StandardCommands.SizeToControlWidth);
        }

        public static void SizeToGridIdle(BarItem item) {
            item.Enabled = CheckCommandIdle(StandardCommands.SizeToGrid);
        }

        public static void SizeToControlHeightIdle(BarItem item) {
            item.Enabled = CheckCommandIdle(StandardCommands.SizeToControlHeight);
        }

        public static void SizeToControlIdle(BarItem item) {
            item.Enabled = CheckCommandIdle(StandardCommands.SizeToControl);
        }

        public static void HorizSpaceMakeEqualIdle(BarItem item) {
            item.Enabled = CheckCommandIdle(StandardCommands.HorizSpaceMakeEqual);
        }

        public static void HorizSpaceIncreaseIdle(BarItem item) {
            item.Enabled = CheckCommandIdle(StandardCommands.HorizSpaceIncrease);
        }

        public static void HorizSpaceDecreaseIdle(BarItem item) {
            item.Enabled = CheckCommandIdle(StandardCommands.HorizSpaceDecrease);
        }

        public static void HorizSpaceConcatenateIdle(BarItem item) {
            item.Enabled = CheckCommandIdle(StandardCommands.HorizSpaceConcatenate);
        }

        public static void VertSpaceMakeEqualIdle(BarItem item) {
            item.Enabled = CheckCommandIdle(StandardCommands.VertSpaceMakeEqual);
        }

        public static void VertSpaceIncreaseIdle(BarItem item) {
            item.Enabled = CheckCommandIdle(StandardCommands.VertSpaceIncrease);
        }

        public static void VertSpaceDecreaseIdle(BarItem item) {
            item.Enabled = CheckCommandIdle(StandardCommands.VertSpaceDecrease);
        }

        public static void VertSpaceConcatenateIdle(BarItem item) {
            item.Enabled = CheckCommandIdle(StandardCommands.VertSpaceConcatenate);
        }

        public static void CenterHorizontallyIdle(BarItem item) {
            item.Enabled = CheckCommandIdle(StandardCommands.CenterHorizontally);
        }

        public static void CenterVerticallyIdle(BarItem item) {
            item.Enabled = CheckCommandIdle(StandardCommands.CenterVertically);
        }

        public static void BringToFrontIdle(BarItem item) {
            item.Enabled = CheckCommandIdle(StandardCommands.BringToFront);
        }

        public static void SendToBackIdle(BarItem item) {
            item.Enabled = CheckCommandIdle(StandardCommands.SendToBack);
        }

        /// <summary>
        /// Opens the report in the panel, marks it saved, then binds data through the designer
        /// host. If the host container already holds a DataSet component, such as one restored with
        /// the layout, the new data is merged into it with ReportForm.UpdateDataset and that
        /// component stays the DataSource, which keeps existing bindings to it. If there is none,
        /// the given dataset is bound directly; with dataset null, any existing source is left
        /// alone.
        /// </summary>
        public void OpenReport(DataSet dataset, XtraReport report) {
            Panel.OpenReport(report);
            ((ToadDesignPanel)Panel).SetSaved();
            // A report without a Site gets no data bound at all.
            if (report.Site != null) {
                IDesignerHost host = (IDesignerHost)report.Site.GetService(typeof(IDesignerHost));
                if (host != null) {
                    DataSet oldSet = null;
                    foreach (IComponent component in host.Container.Components) {
                        oldSet = component as DataSet;
                        if (oldSet != null) {
                            if (dataset == null)
                                break;
                            ReportForm.UpdateDataset(oldSet, dataset);
                            report.DataSource = oldSet;
                            break;
                        }
                    }
                    if (oldSet == null && dataset != null)
                        report.DataSource = dataset;
                }
            }
        }

        /// <summary>
        /// null when no XRControl is selected; the Idle handlers then show the button up.
        /// </summary>
        private static Font CurrentFont {
            get {
                XRControl control = CurrentControl;
                return control == null ? null : control.Font;
            }
        }

        private static TextAlignment CurrentAlignment {
            get {
                XRControl control = CurrentControl;
                return control == null ? TextAlignment.TopLeft : control.TextAlignment;
            }
        }

        /// <summary>
        /// Reads the primary selection of the active designer through its ISelectionService;
        /// returns null when the active document is another kind of form or the selection is not an
        /// XRControl.
        /// </summary>
        private static XRControl CurrentControl {
            get {
                ReportDesignerForm form = Global.MainForm.ActiveDocument as ReportDesignerForm;
                if (form != null) {
                    ISelectionService service = form.designPanel.GetService(typeof(ISelectionService)) as ISelectionService;
                    if (service != null) {
                        return service.PrimarySelection as XRControl;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Returns false when the active document is not a designer, so these toolbar items are
        /// disabled for other documents.
        /// </summary>
        private static bool CheckCommandIdle(CommandID commandID) {
            ReportDesignerForm form = Global.MainForm.ActiveDocument as ReportDesignerForm;
            return form != null && form.CheckCommand(commandID);
        }

        /// <summary>
        /// A command counts as available only when it exists and is visible, supported and enabled.
        /// </summary>
        private bool CheckCommand(CommandID commandID) {
            MenuCommand menuCommand = designPanel.FindMenuCommand(commandID);
            return (menuCommand != null) && menuCommand.Visible && menuCommand.Supported && menuCommand.Enabled;
        }

	    /// <summary>
	    /// Saves the report currently shown in the panel as a .repx template, starting in the
	    /// reports share folder. The data source is detached while the layout is serialised so no
	    /// data is written. The finally block restores both the source and the previous
	    /// ReportState, so saving a template neither loses data nor changes the modified flag.
	    /// </summary>
	    public void SaveTemplate() {
		    using (var saveFileDialog = new SaveFileDialog() ) {
				saveFileDialog.InitialDirectory = Global.Settings.ReportsShareDirectory;
				saveFileDialog.Filter = Global.GetString(typeof (ReportDesignerForm), "Report Designer Files (*.repx)|*.repx");

			    DialogResult result = saveFileDialog.ShowDialog();
			    if (result == DialogResult.OK) {
			        ReportState oldState = ((ToadDesignPanel) Panel).ReportState;
			        object dataSource = Panel.Report.DataSource;
			        try {
			            Panel.Report.DataSource = null;
			            File.WriteAllText(saveFileDialog.FileName, SaveLayout(Panel.Report));
			        }
			        finally {
			            Panel.Report.DataSource = dataSource;
			            ((ToadDesignPanel) Panel).ReportState = oldState;
			        }
			    }
		    }
        }

	    /// <summary>
	    /// Loads a .repx template into a new designer document. The file is loaded into a
	    /// ToadReport, re-serialised and passed through a DataSet's "Report" property so that
	    /// LoadLayout can patch its charts, and the new form gets a DataSet holding one empty
	    /// table. Afterwards, this form's report state is set to Changed.
	    /// </summary>
	    public void OpenTemplate() {
			using (var openFileDialog = new OpenFileDialog() ) {
				openFileDialog.InitialDirectory = Global.Settings.ReportsShareDirectory;
				openFileDialog.Filter = Global.GetString(typeof(ReportDesignerForm), "Report Designer Files (*.repx)|*.repx");

			    DialogResult result = openFileDialog.ShowDialog();
			    if (result == DialogResult.OK) {
			        using (var xtraReport = new ToadReport()) {
			            DataTable table = new DataTable();
			            using (DataSet dataSet = new DataSet()) {
			                dataSet.Tables.Add(table);
			            
			                xtraReport.LoadLayout(openFileDialog.FileName);
			                string layout = SaveLayout(xtraReport);
			                dataSet.ExtendedProperties["Report"] = layout;
			                
				            string savedReport = (string)dataSet.ExtendedProperties["Report"];
				            // Only a non-empty layout opens a document; an empty serialisation
				            // does nothing.
				            if (null != savedReport && 0 < savedReport.Length) {
				                XtraReport report = LoadLayout(savedReport);
				                ReportDesignerForm form = new ReportDesignerForm();
				                form.OpenReport(dataSet, report);
				                Global.MainForm.AddDocument(form);
				            }
			            }
			        }
			        ((ToadDesignPanel) Panel).ReportState = ReportState.Changed;
			    }
		    }
	    }

        /// <summary>
        /// Serialises MainReport, not Panel.Report, so a subreport being edited still saves the
        /// full report; the bytes are read as UTF-8.
        /// </summary>
        private string SaveLayout() {
            MemoryStream stream = new MemoryStream();
            MainReport.SaveLayout(stream);
            string result = Encoding.UTF8.GetString(stream.ToArray());
            stream.Dispose();
            return result;
        }

        private string SaveLayout(XtraReport report) {
            MemoryStream stream = new MemoryStream();
            report.SaveLayout(stream);
            string result = Encoding.UTF8.GetString(stream.ToArray());
            stream.Dispose();
            return result;
        }

        /// <summary>
        /// Patches a serialized layout before loading it. Each chart construction statement is
        /// followed by a BeginInit call for that variable, and the matching EndInit calls are
        /// collected and inserted after the first ").EndInit();". For "c1 = new
        /// DevExpress.XtraReports.UI.XRChart(); A x).EndInit(); B", the output is the construction,
        /// BeginInit on this.c1, " A x).EndInit();", EndInit on this.c1, then " B".
        /// </summary>
        internal static XtraReport LoadLayout(string layout) {
            StringBuilder builder = new StringBuilder();
            StringBuilder sb = new StringBuilder();
            Match match = findCharts.Match(layout);
            int pos = 0;
            while (match.Success) {
                builder.Append(layout, pos, match.Index + match.Length - pos);
                pos = match.Index + match.Length;
                // The first EndInit marker ends the scan; charts constructed after it get no added
                // calls.
                if (match.Groups[2].Success) {
                    builder.Append(sb);
                    break;
                }
                builder.AppendFormat("((System.ComponentModel.ISupportInitialize)(this.{0})).BeginInit();", match.Groups[1].Value);
                sb.AppendFormat("((System.ComponentModel.ISupportInitialize)(this.{0})).EndInit();", match.Groups[1].Value);
                match = match.NextMatch();
            }
            // The rebuilt text replaces the layout only when at least one chart construction was
            // matched; otherwise the original string is loaded unchanged.
            if (pos > 0 && sb.Length > 0) {
                builder.Append(layout, pos, layout.Length - pos);
                layout = builder.ToString();
            }

            MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(layout));
            XtraReport result = XtraReport.FromStream(stream, true);
            stream.Dispose();
            return result;
        }

        /// <summary>
        /// Opens a designer for a fetched FastSet. The connection is stripped before conversion,
        /// and a failed or null conversion returns silently. If the data carries a saved "Report"
        /// layout, that report opens directly under the stored FileName. Otherwise a blank report
        /// is created and bound to the first table, then the standard report wizard runs: OK shows
        /// the document, and Cancel disposes both the form and the report.
        /// </summary>
        public static void DesignReport(FastSet toadset) {
            XtraReport report;
            DataSet dataset;
            string fileName;
            if (toadset.ExtendedProperties.Contains("FileName")) {
                fileName = toadset.ExtendedProperties["FileName"].ToString();
            }
            else {
                fileName = string.Empty;
            }

            MasterDetailForm.StripConnection(toadset);
            try {
                dataset = ToadGridControl.ConvertToDataSet(toadset, new SystemDatatypeConversion());
            }
            catch {
                dataset = null;
            }


            if (dataset == null)
                return;
            string layout = (string)dataset.ExtendedProperties["Report"];
            if (null != layout && 0 < layout.Length) {
                report = LoadLayout(layout);
                ReportDesignerForm form = new ReportDesignerForm();
                if (!string.IsNullOrEmpty(fileName)) {
                    form.FileName = fileName;
                }
                form.OpenReport(dataset, report);
                Global.MainForm.AddDocument(form);
                return;
            }
            report = new ToadReport();
            ReportDesignerForm designer = new ReportDesignerForm();
            // When no IConnection is found under "Connection", the designer keeps its default
            // Connection.
            IConnection conn = toadset.ExtendedProperties["Connection"] as IConnection;
            if (conn != null)
                designer.Connection = conn;
            designer.OpenReport(dataset, report);
            string caption = Global.GetString(typeof(ReportDesignerForm), "ToadDataReport");
            if (report.Site != null)
                report.Site.Name = caption;
            // DataMember names the first table, so the wizard and the bindings start from it.
            if (dataset.Tables.Count > 0)
                report.DataMember = dataset.Tables[0].TableName;
            WizardRunner wizard = WizardRunner.CreateWizardRunner(report, false, false);
            ((NewStandardReportWizard)wizard.Wizard).Dataset = dataset;
            DialogResult result = wizard.Run();
            if (result != DialogResult.Cancel) {
                Global.MainForm.AddDocument(designer);
                // Refreshes the field list after the wizard has shaped the report.
                designer.UpdateDataSource();
            }
            else {
                designer.Dispose();
                report.Dispose();
            }
        }

        /// <summary>
        /// Dispatches on the active document's type, so one command serves Excel forms, designers
        /// and report viewers; a document of any other type is ignored.
        /// </summary>
        public static void ShareExcelReportToNetwork() {
            AnalystExcelForm excelDesigner = Global.MainForm.ActiveDocument as AnalystExcelForm;
            if (excelDesigner != null) {
                excelDesigner.ShareExcelReportToNetwork();
            }
            ReportDesignerForm reportDesigner = Global.MainForm.ActiveDocument as ReportDesignerForm;
            if (reportDesigner != null) {
                reportDesigner.ShareReportToNetwork();
            }
            ReportForm reportForm = Global.MainForm.ActiveDocument as ReportForm;
            if (reportForm != null) {
                reportForm.ShareReportToNetwork();
            }
        }

        /// <summary>
        /// Same dispatch as ShareExcelReportToNetwork, adding the active document to the project
        /// manager.
        /// </summary>
        public static void AddExcelReportToProjectManager() {
            AnalystExcelForm ef = Global.MainForm.ActiveDocument as AnalystExcelForm;
            if (ef != null) {
                ef.SaveToProjectManager();
            }
            ReportDesignerForm df = Global.MainForm.ActiveDocument as ReportDesignerForm;
            if (df != null) {
                df.SaveToProjectManager();
            }
            ReportForm rf = Global.MainForm.ActiveDocument as ReportForm;
            if (rf != null) {
                rf.SaveToProjectManager();
            }
        }

        /// <summary>
        /// Same dispatch again, sending the active document by email.
        /// </summary>
        public static void SendExcelReportToEmail() {
            AnalystExcelForm excelDesigner = Global.MainForm.ActiveDocument as AnalystExcelForm;
            if (excelDesigner != null) {
                excelDesigner.SendExcelReportToEmail();
            }
            ReportDesignerForm reportDesigner = Global.MainForm.ActiveDocument as ReportDesignerForm;
            if (reportDesigner != null) {
                reportDesigner.SendReportToEmail();
            }
            ReportForm reportForm = Global.MainForm.ActiveDocument as ReportForm;
            if (reportForm != null) {
                reportForm.SendReportToEmail();
            }
        }

        /// <summary>
        /// Edits the last component, in container order, whose exact runtime type is XRChart in the
        /// active designer; derived chart types are not matched because GetType() is compared for
        /// equality.
        /// </summary>
        public static void OpenChartWizard() {
            XRChart chart = null;
            ReportDesignerForm rdf = Global.MainForm.ActiveDocument as ReportDesignerForm;
            if (rdf != null) {
                XtraReport report = rdf.designPanel.Report;
                ComponentCollection components = report.Site.Container.Components;
                for (int i = 0; i < components.Count; i++) {
                    if (components[i].GetType() == typeof(XRChart))
                        chart = components[i] as XRChart;
                }
                IDesignerHost host = (IDesignerHost)report.Site.GetService(typeof(IDesignerHost));
                var wizard = DevExpress.XtraCharts.Native.ChartWizardHelper.CreateChartWizard(chart, host, false);
                wizard.ShowDialog();
            }
        }

        /// <summary>
        /// Creates a new designer holding a chart report. The data is converted, the report's data
        /// source is registered in the designer host if missing, a chart is created through the
        /// host and a wizard configures it. The full chart wizard is used unless
        /// MapValidation.IsAnalystsApp() is true; in that case EasyChartWizardForm is used and no
        /// default series is added. Cancel or an exception disposes the chart, form and report, and
        /// an exception is rethrown.
        /// </summary>
        public static void DesignChart(FastSet toadset) {
            XtraReport report = new ToadReport();
            MasterDetailForm.StripConnection(toadset);
            DataSet dataset = ToadGridControl.ConvertToDataSet(toadset, new SystemDatatypeConversion());
            if (dataset == null)
                return;
            ReportDesignerForm designer = new ReportDesignerForm();
            designer.OpenReport(dataset, report);
            string caption = Global.GetString(typeof(ReportDesignerForm), "ToadDataReport");
            IDesignerHost h = (IDesignerHost)report.Site.GetService(typeof(IDesignerHost));
            if (report.Site != null)
                report.Site.Name = caption;
            bool found = false;
            // Registers report.DataSource as a component of the design container once, skipping it
            // when the container already holds it.
            foreach (object o in h.Container.Components) {
                if (o == report.DataSource) {
                    found = true;
                    break;
                }
            }
            if (!found)
                h.Container.Add((IComponent)report.DataSource);
            if (dataset.Tables.Count > 0)
                report.DataMember = dataset.Tables[0].TableName;
            // Creating the chart through h.CreateComponent sites it in the designer, as the other
            // header controls below are.
            XRChart reportChart = (XRChart)h.CreateComponent(typeof(XRChart));
            reportChart.DataSource = dataset;
            if (!MapValidation.IsAnalystsApp())
                reportChart.Series.Add(Global.GetString(typeof(ReportDesignerForm), "Series 1"), DevExpress.XtraCharts.ViewType.Bar);

            if (!MapValidation.IsAnalystsApp()) {
                try {
                    DevExpress.XtraCharts.Wizard.ChartWizard wizard = DevExpress.XtraCharts.Native.ChartWizardHelper.CreateChartWizard(reportChart, h, false);
                    if (wizard.ShowDialog() == DialogResult.Cancel) {
                        reportChart.Dispose();
                        designer.Dispose();
                        report.Dispose();
                        return;
                    }
                }
                catch {
                    reportChart.Dispose();
                    designer.Dispose();
                    report.Dispose();
                    throw;
                }
            }
            else {
                try {
                    EasyChartWizardForm wz = new EasyChartWizardForm(reportChart, h);
                    if (wz.ShowDialog() == DialogResult.Cancel) {
                        reportChart.Dispose();
                        designer.Dispose();
                        report.Dispose();
                        return;
                    }
                }
                catch {
                    reportChart.Dispose();
                    designer.Dispose();
                    report.Dispose();
                    throw;
                }
            }

            // Lays out the report header: a logo label, an image scaled to three label heights and
            // placed at the label's right end, and the chart below them filling the printable
            // area. Printable width and height are the page size minus margins, and interval is 6
            // pixels converted to the report's Dpi.
            ReportHeaderBand h1 = (ReportHeaderBand)h.CreateComponent(typeof(ReportHeaderBand));
            report.Bands.Add(h1);
            Image img = BaseReport.GetReportImage();
            int width = report.PageWidth - report.Margins.Left - report.Margins.Right;
            int height = report.PageHeight - report.Margins.Top - report.Margins.Bottom;
            int interval = GraphicsUnitConverter.Convert(6, GraphicsDpi.Pixel, report.Dpi);
            int imageHeight = img.Height;
            XRLabel logo = (XRLabel)h.CreateComponent(typeof(XRLabel));
            logo.TextAlignment = TextAlignment.MiddleLeft;
            logo.Text = Global.GetString(typeof(ReportDesignerForm), "Chart generated by {0}", Global.ApplicationTitle);
            // Top is two label heights, so reportHeaderHeight = logo.Bottom + interval = three
            // label heights + interval.
            logo.Top = logo.Height * 2;
            XRControlStyle style = new XRControlStyle(Color.Blue, Color.Black, BorderSide.Top | BorderSide.Bottom, 1, new Font("Arial", logo.Font.Size, FontStyle.Bold), Color.White, TextAlignment.MiddleLeft);
            style.Name = "Logo";
            report.StyleSheet.Add(style);
            logo.Styles.Style = style;
            int reportHeaderHeight = logo.Bottom + interval;
            foreach (XRControl control in h1.Controls) {
                control.Location = new Point(control.Location.X, control.Location.Y + reportHeaderHeight);
            }
            int chartHeight = logo.Height * 3;
            // Keeps the image's aspect ratio: for a label 25 high, chartHeight is 75, and a 200×50
            // image becomes 300×75.
            int chartWidth = img.Width * chartHeight / imageHeight;
            Image newImg = new Bitmap(img, new Size(chartWidth, chartHeight));
            logo.Left = interval;
            logo.Width = width - interval * 2;
            XRPictureBox legend = (XRPictureBox)h.CreateComponent(typeof(XRPictureBox));
            legend.Size = newImg.Size;
            legend.Image = newImg;
            // The picture's right edge meets the label's right edge, which sits one interval short
            // of the printable width; logo.SendToBack keeps the picture drawn over the label where
            // the two overlap.
            legend.Left = logo.Right - chartWidth;
            legend.Top = 0;
            h1.Controls.Add(legend);
            h1.Controls.Add(logo);
            logo.SendToBack();

            reportChart.Left = interval;
            reportChart.Top = reportHeaderHeight;
            // With printable width 650 and interval 6, the label and the chart are both 638 wide
            // and start 6 from the left; the chart takes the height left below the header minus
            // one interval, and the band grows to the chart's bottom.
            reportChart.Size = new Size(width - interval * 2, height - reportHeaderHeight - interval);
            h1.Height = reportChart.Bottom;
            h1.Controls.Add(reportChart);
            Global.MainForm.AddDocument(designer);
        }

        /// <summary>
        /// Takes the first DataTabShowTrl among the children of each TRL list, fetches all of its
        /// rows with a progress dialog and designs a report from them. The method returns after
        /// that first data tab even when the fetch was cancelled, so later TRLs are not processed.
        /// </summary>
        public static void DesignReport(object sender, ITrl[] trls) {
            ITrlList list;
            foreach (ITrl trl in trls) {
                list = trl as ITrlList;
                {
                    foreach (ITrl node in list.GetTrls()) {
                        DataTabShowTrl dataShowTrl = node as DataTabShowTrl;
                        if (dataShowTrl != null) {
                            FastTable ft = ReadTrlData(dataShowTrl);
                            if (ft != null) { // null on cancel
                                // For "Cloud Database" connections holding both query texts,
                                // AdapterSQL is dropped so only SQL remains;
                                // designPanel_SelectedTabIndexChanged prefers AdapterSQL, and
                                // DoFileSave rebuilds AdapterSQL from SQL only when it is missing.
                                if (((Quest.Toad.Db.Connection)dataShowTrl.Connection).Type == "Cloud Database" && ft.ExtendedProperties.Contains("SQL") && ft.ExtendedProperties.Contains("AdapterSQL")) {
                                    ft.ExtendedProperties.Remove("AdapterSQL");
                                }
                                // A table without a set is placed in a new FastSet before
                                // ft.FastSet is passed on.
                                if (ft.FastSet == null) {
                                    FastSet set = new FastSet();
                                    set.Tables.Add(ft);
                                }
                                DesignReport(ft.FastSet);
                            }
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as the TRL overload of DesignReport, ending in DesignChart instead.
        /// </summary>
        public static void DesignChart(object sender, ITrl[] trls) {
            ITrlList list;
            foreach (ITrl trl in trls) {
                list = trl as ITrlList;
                {
                    foreach (ITrl node in list.GetTrls()) {
                        DataTabShowTrl dataShowTrl = node as DataTabShowTrl;
                        if (dataShowTrl != null) {
                            FastTable ft = ReadTrlData(dataShowTrl);
                            if (ft != null) { // null on cancel
                                if (((Quest.Toad.Db.Connection)dataShowTrl.Connection).Type == "Cloud Database" && ft.ExtendedProperties.Contains("SQL") && ft.ExtendedProperties.Contains("AdapterSQL")) {
                                    ft.ExtendedProperties.Remove("AdapterSQL");
                                }
                                if (ft.FastSet == null) {
                                    FastSet set = new FastSet();
                                    set.Tables.Add(ft);
                                }
                                DesignChart(ft.FastSet);
                            }
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Publishes the TRL in currentDataShowTrl for the progress callback, then shows the modal
        /// progress form. Unless the user cancels, GetFastTable is called again for the return
        /// value; cancel returns null.
        /// </summary>
        private static FastTable ReadTrlData(DataTabShowTrl dataShowTrl) {
            currentDataShowTrl = dataShowTrl;

            // Explicitly fetch whole data. ReadRows may be less.
            dataShowTrl.ReadRows = -1;
            using (ProgressForm progress = new ProgressForm(new EventHandler(ReadTrlData))) {
                progress.Label = Global.GetString(typeof(ReportDesignerForm), "Fetching data from table");
                progress.Maximum = -1;
                if (progress.ShowDialog(Global.MainForm) != DialogResult.Cancel)
                    return currentDataShowTrl.GetFastTable(false, null);
            }
            return null;
        }

        /// <summary>
        /// Progress callback: starts a background fetch and pumps the message loop every 100 ms
        /// until the TRL stops processing or the progress form reports Cancel.
        /// ToadDataAdapter.WaitIdle is switched off during the wait and restored in finally, even
        /// if the loop throws.
        /// </summary>
        private static void ReadTrlData(object sender, EventArgs args) {
            ProgressForm progress = sender as ProgressForm;
            currentDataShowTrl.BackgroundProcessing = true;
            currentDataShowTrl.GetFastTable(false, null);
            bool waitIdle = ToadDataAdapter.WaitIdle;
            if (waitIdle)
                ToadDataAdapter.WaitIdle = false;
            try {
                while (currentDataShowTrl.Processing && !progress.Cancel) {
                    Application.DoEvents();
                    Thread.Sleep(100);
                }
            }
            finally {
                ToadDataAdapter.WaitIdle = waitIdle;
            }
            currentDataShowTrl.BackgroundProcessing = false;
        }

        /// <summary>
        /// Opens an existing report without binding data; FileName is set after OpenReport.
        /// </summary>
        public static void DesignReport(DevExpress.XtraReports.UI.XtraReport report, string filename) {
            ReportDesignerForm designer = new ReportDesignerForm();
            designer.OpenReport(null, report);
            designer.FileName = filename;
            Global.MainForm.AddDocument(designer);
        }

        /// <summary>
        /// Only FastTable results are designed. The executed command text becomes AdapterSQL when
        /// the table has none, so the preview tab can find the query again when it checks for bind
        /// variables.
        /// </summary>
        public static void AddCommandResult(CommandResult commandResult) {
            FastTable ft = commandResult.Result as FastTable;
            if (ft != null) {
                if (!ft.ExtendedProperties.Contains("AdapterSQL")) {
                    ft.ExtendedProperties["AdapterSQL"] = commandResult.Command;
                }

                if (ft.FastSet == null) {
                    using (FastSet set = new FastSet()) {
                        set.Tables.Add(ft);
                    }
                }
                DesignReport(ft.FastSet);
            }
        }

	    #region IProjectManagerSupport Members

	    /// <summary>
	    /// Adds the report to the project manager's "Reports" group. A report without a file name
	    /// is first written through DoFileSave to a name chosen in a dialog, and cancelling that
	    /// dialog leaves it out of the project manager. The dialog filter falls back to
	    /// FilterForSave when no file association filter exists.
	    /// </summary>
	    public void SaveToProjectManager() {
            string filename = string.Empty;
            if (string.IsNullOrEmpty(FileName)) {
			    // Prompt for file name
                using (SaveFileDialog saveDialog = new SaveFileDialog() ) {
				    saveDialog.Title = Global.GetString(typeof(ReportDesignerForm), "Enter name of file to be added to Project Manager");
				    saveDialog.InitialDirectory = Global.Settings.FileOpenDirectory;
                    saveDialog.Filter = FileAssociations.DialogFilterForClass(GetType().FullName);
                    if ((saveDialog.Filter == null) || (saveDialog.Filter.Length == 0))
                        saveDialog.Filter = FilterForSave;
				    DialogResult dr = saveDialog.ShowDialog();
				    if (dr == DialogResult.OK) {
					    filename = saveDialog.FileName;
				    }
			    }
                if (!string.IsNullOrEmpty(filename)) {
				    // Save the source code to a file
				    DoFileSave(filename);
				    // Update file name
				    FileName = filename;
			    }
            }

            if (!string.IsNullOrEmpty(FileName)) {
			    // Add to Project Manager
			    ProjectManagerControl.Add(FileName, "Reports");
		    }
	    }

	    /// <summary>
	    /// Mail is sent only when FileName names a file that exists, so cancelling SaveAsReport
	    /// means no mail goes out; the file is the only attachment, with no recipient, subject or
	    /// text.
	    /// </summary>
	    public void SendReportToEmail() {
		    // If file hasn't been saved, save it...
            if (string.IsNullOrEmpty(FileName)) {
			    SaveAsReport();
		    }

            if (!string.IsNullOrEmpty(FileName) && File.Exists(FileName)) {
			    SendMail(Global.MainForm, string.Empty, string.Empty, FileName, string.Empty, string.Empty);
		    }
	    }

		#endregion

        public void ShareReportToNetwork() {
            // If file hasn't been saved, save it...
            if (string.IsNullOrEmpty(FileName)) {
                SaveAsReport();
            }

            // If we still don't have a filename, let's just abort now...
            if (!string.IsNullOrEmpty(FileName)) {
                // Shows the current share root and lets the user pick a new one; a folder is
                // accepted only if it exists, and the choice is stored in settings. Answering
                // Cancel behaves like No, and the copy still proceeds.
                DialogResult response = ConfirmationForm.Show(Confirmations.NetworkSharePath, ConfirmationButtons.YesNoCancel, Global.GetString(typeof(ReportDesignerForm), "Network Share Path"), Global.GetString(typeof(ReportDesignerForm), "The default Network Share Path is configured to: ") + Global.GetString(typeof(ReportDesignerForm), Global.Settings.NetworkShareRoot) + Global.GetString(typeof(ReportDesignerForm), ".\r\nDo you want to change the default Network Share folder?\r\n"));
                if (response == DialogResult.Yes) {
                    using (FolderBrowserDialog fileDialog = new FolderBrowserDialog()) {
                        fileDialog.Description = Global.GetString(typeof(ReportDesignerForm), "Select Network Share Root Folder");
                        fileDialog.SelectedPath = Global.Settings.NetworkShareRoot;
                        if (fileDialog.ShowDialog(Global.MainForm) == DialogResult.OK && Directory.Exists(fileDialog.SelectedPath)) {
                            Global.Settings.NetworkShareRoot = fileDialog.SelectedPath;
                        }
                    }
                }

                string newFileName = Path.GetFileName(FileName);
                // The user confirms the target name, which always gets a .tdr extension; an empty
                // result skips the copy.
                newFileName = GetFileName(newFileName);
                if (!string.IsNullOrEmpty(newFileName)) {
                    string newShareFile = Path.Combine(Global.Settings.NetworkShareRoot, newFileName);

                    // Copy the file to the network share...
                    newShareFile = CopyFile(FileName, newShareFile);
                    if (newShareFile != null)
                        ConfirmationForm.Show(Global.GetString(typeof(ReportDesignerForm), "{0} copied successfully", Path.Combine(Global.Settings.NetworkShareRoot, newShareFile)));
                }
            }
        }

        public void SaveAsReport() {
            Global.MainForm.SaveFileAs(this);
        }

        /// <summary>
        /// Copies the report into the share. When the target exists, Yes overwrites it; No or
        /// Cancel asks for another name, defaulting to "Untitled", and recurses with a .tdr
        /// extension. The prompt therefore repeats until a name is unused, the user overwrites, or
        /// GetFileName gives null, which returns null.
        /// </summary>
        private static string CopyFile(string fileName, string newShareFile) {
            if (File.Exists(newShareFile)) {
                string newFileName = Path.GetFileName(fileName);
                if (ConfirmationForm.Show(ConfirmationButtons.YesNoCancel, Global.GetString(typeof(ReportDesignerForm), "File Exists"), Global.GetString(typeof(ReportDesignerForm), "File {0} exists, do you want to overwrite?", newShareFile)) == DialogResult.Yes) {
                    File.Copy(fileName, newShareFile, true);
                    return newShareFile;
                }
                else {
                    newFileName = GetFileName(Global.GetString(typeof(ReportDesignerForm), "Untitled"));
                    if (newFileName != null)
                        return CopyFile(fileName, Path.Combine(Global.Settings.NetworkShareRoot, Path.ChangeExtension(newFileName, ".tdr")));
                    else
                        return null;
                }
            }
            File.Copy(fileName, newShareFile);
            return newShareFile;
        }

        /// <summary>
        /// Path.ChangeExtension forces .tdr, so "sales.xml" becomes "sales.tdr" and "Untitled"
        /// becomes "Untitled.tdr"; a null name stays null.
        /// </summary>
        private static string GetFileName(string fileName) {
            string newName = LineInputForm.Show(Global.GetString(typeof(ReportDesignerForm), "Enter Name"), Global.GetString(typeof(ReportDesignerForm), "Enter name of file to save."), fileName);
            return Path.ChangeExtension(newName, ".tdr");
        }

        /// <summary>
        /// Sends through the Mapi object, logging on with the owner's window handle and keeping the
        /// owner disabled during the send. A failed Send other than a user abort becomes an
        /// exception. Both MapiException and other errors show a Yes/No warning, and Yes opens the
        /// attachment's folder in a browser form. The finally block re-enables the owner on every
        /// path.
        /// </summary>
        private void SendMail(Form owner, string sender, string recipient, string attachment, string subject, string text) {
            string error = Global.GetString(typeof(ReportDesignerForm), "An error occured when sending email with error message {0}.");
            try {
                try {
                    IntPtr window = IntPtr.Zero;
                    if (owner != null) {
                        owner.Enabled = false;
                        window = owner.Handle;
                    }
                    if (mapi == null) {
                        mapi = new Mapi();
                    }
                    if (mapi.Logon(window)) {
                        if (!string.IsNullOrEmpty(sender)) {
                            mapi.SetSender(string.Empty, sender);
                        }
                        // recipient and attachment must be non-null because their Length is read;
                        // callers pass string.Empty for unused values.
                        if (recipient.Length > 0) {
                            mapi.AddRecip(recipient, null, false);
                        }
                        if (attachment.Length > 0) {
                            mapi.Attach(attachment);
                        }
                        if (!mapi.Send(subject, text) && mapi.ErrorValue != Mapi.ReturnValue.MAPI_USER_ABORT) {
                            throw new Exception(mapi.Error);
                        }
                        mapi.Reset();
                    }
                }
                catch (MapiException ex) {
                    DialogResult dr = DialogResult.Yes;
                    dr = ConfirmationForm.Show(ConfirmationButtons.YesNo, SystemIcons.Warning, Global.GetString(typeof(ReportDesignerForm), "Error sending report"),
                        Global.GetString(typeof(ReportDesignerForm), String.Format(error, ex.Message, recipient)), null, null);
                    if (dr == DialogResult.Yes) {
                        if (owner != null)
                            owner.Enabled = true;
                        BrowserForm.OpenNewBrowser(Path.GetDirectoryName(attachment));
                    }
                }
                catch (Exception ex) {
                    DialogResult dr = DialogResult.Yes;
                    dr = ConfirmationForm.Show(ConfirmationButtons.YesNo, SystemIcons.Warning, Global.GetString(typeof(ReportDesignerForm), "Error sending report"),
                        Global.GetString(typeof(ReportDesignerForm), String.Format(error, ex.Message, recipient)), null, null);
                    if (dr == DialogResult.Yes) {
                        if (owner != null)
                            owner.Enabled = true;
                        BrowserForm.OpenNewBrowser(Path.GetDirectoryName(attachment));
                    }
                }
            }
            finally {
                if (owner != null)
                    owner.Enabled = true;
            }
        }

        /// <summary>
        /// Initialising the manager against the panel and then disposing every bar it created
        /// leaves a manager with no stock toolbars, which EditSubreport fills with the breadcrumb
        /// bar only.
        /// </summary>
        private XRDesignBarManager CreateDesignBarManager(XRDesignPanel panel) {
            XRDesignBarManager barManager = new XRDesignBarManager();
            barManager.Form = this;
            barManager.AllowShowToolbarsPopup = false;
            barManager.AllowCustomization = false;
            barManager.Initialize(panel);
            foreach (Bar item in new IterIsolate(barManager.Bars))
                item.Dispose();
            return barManager;
        }

        /// <summary>
        /// Extends the breadcrumb and opens the subreport for editing. The first call creates the
        /// bar with a Main Report button tagged with the current Panel.Report. Later calls turn the
        /// last static label into a clickable button with the same caption and tag. For two nested
        /// edits the bar reads Main Report | Subreport, then Main Report | Subreport (button) |
        /// Subreport 2.
        /// </summary>
        public void EditSubreport(XRSubreport subreport) {
            if (subreportBar == null) {
                subreportBar = new Bar(BarManager, Global.GetString(typeof(ReportDesignerForm), "Subreports"));
                subreportBar.OptionsBar.AllowDelete = false;
                subreportBar.OptionsBar.DrawDragBorder = false;
                subreportBar.OptionsBar.DisableCustomization = true;
                subreportBar.OptionsBar.AllowQuickCustomization = false;
                subreportBar.OptionsBar.DisableClose = true;
                subreportBar.OptionsBar.DrawSizeGrip = false;
                subreportBar.OptionsBar.UseWholeRow = true;
                subreportBar.DockStyle = BarDockStyle.Top;

                BarButtonItem mainItem = new BarButtonItem(BarManager, Global.GetString(typeof(ReportDesignerForm), "Main Report"));
                mainItem.Tag = Panel.Report;
                mainItem.ItemClick += new ItemClickEventHandler(SelectReport);
                subreportBar.ItemLinks.Add(mainItem);
            }
            else {
                BarItem last = subreportBar.ItemLinks[subreportBar.ItemLinks.Count - 1].Item;

                BarButtonItem currItem = new BarButtonItem(BarManager, last.Caption);
                currItem.Tag = last.Tag;
                currItem.ItemClick += new ItemClickEventHandler(SelectReport);
                subreportBar.ItemLinks.Add(currItem).BeginGroup = true;
                // Disposing the old static item drops its link, so the label is replaced by the
                // button rather than duplicated.
                last.Dispose();
            }

            CreateStaticReportItem(subreport);
        }

        /// <summary>
        /// Every subreport is saved with its parent.
        /// </summary>
        public bool ShouldSaveSubreport(XRSubreport subreport) {
            return true;
        }

        /// <summary>
        /// Returns DisplayName, falling back to the report's Name when DisplayName is empty, and an
        /// empty string when there is no subreport or source.
        /// </summary>
        public string GetReportSourceDisplayName(XRSubreport subreport) {
            if (subreport == null || subreport.ReportSource == null) {
                return string.Empty;
            }

            XtraReport report = subreport.ReportSource;
            if (string.IsNullOrEmpty(report.DisplayName))
                return report.Name;

            return report.DisplayName;
        }

        /// <summary>
        /// Appends a bold label tagged with the subreport, then switches the panel to it after the
        /// current event. A subreport with no source gets a new report of
        /// SuperReport.GetNextAvailableType(), sharing the old report's data source, and the report
        /// wizard runs on it. The SuperReport is the current report or, failing that, the first
        /// button tagged with one.
        /// </summary>
        private void CreateStaticReportItem(XRSubreport subreport) {
            BarStaticItem item = new BarStaticItem();
            item.Manager = BarManager;
            // The caption counts the links already present: "Subreport" right after Main Report,
            // then "Subreport n" where n is that count, e.g. 2 at the second level.
            if (subreportBar.ItemLinks.Count <= 1) {
                item.Caption = Global.GetString(typeof(ReportDesignerForm), "Subreport");
            }
            else {
                item.Caption = Global.GetString(typeof(ReportDesignerForm), "Subreport {0}", subreportBar.ItemLinks.Count);
            }

            item.Tag = subreport;
            item.Appearance.Font = new Font(item.Appearance.Font, FontStyle.Bold);
            item.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            subreportBar.ItemLinks.Add(item).BeginGroup = true;

            Global.BeginInvoke(new Action(() => {
                XtraReport old = Panel.Report;
                Panel.CloseReport();

		        if (subreport.ReportSource == null) {
			        SuperReport report = old as SuperReport;
			        if (report == null) {
				        foreach (BarItemLink link in subreportBar.ItemLinks) {
					        BarButtonItem link1 = link.Item as BarButtonItem;
					        if (link1 != null) {
						        report = link1.Tag as SuperReport;
						        if (report != null)
							        break;
					        }
				        }
			        }

			        XtraReport rep = (XtraReport)Activator.CreateInstance(report.GetNextAvailableType());
			        rep.DataSource = old.DataSource;
			        subreport.ReportSource = rep;
			        Panel.OpenReport(rep);
			        WizardRunner wizard = WizardRunner.CreateWizardRunner(rep, true, true);
			        // Cancelling the wizard undoes the drop: the subreport control is removed from
			        // the report it sits in, and that report's breadcrumb button is clicked later,
			        // returning the panel to it.
			        if (wizard.Run() == DialogResult.Cancel) {
				        Band band = rep.Bands.GetBandByType(typeof(ReportHeaderBand));
				        if (band != null) {
				            band.PageBreak = PageBreak.BeforeBand;
				        }
				        foreach(BarItemLink link in subreportBar.ItemLinks) {
				            Action act = null;
					        BarButtonItem item1 = link.Item as BarButtonItem;
							if (item1 != null) {
								XtraReport reportSource = item1.Tag as XtraReport;
								if (reportSource == null) {
									XRSubreport subreportSource = item1.Tag as XRSubreport;
									if (subreportSource != null)
										reportSource = subreportSource.ReportSource;
								}
								// A button's report is its Tag as an XtraReport (the Main Report
								// button) or the ReportSource of an XRSubreport tag; the match is
								// the subreport's own parent report.
								if (reportSource == subreport.Report) {
									RemoveControl(reportSource, subreport);
									if (act == null) {
									    act = new Action(() => {
									        item1.PerformClick(link);
                                        });
					                }
									Global.BeginInvoke(act);
								}
							}
				        }
			        }
			        else {
				        // On success, the field list is refreshed for the new report.
				        UpdateDataSource();
                        return;
			        }
		        }
                else {
                    Panel.OpenReport(subreport.ReportSource);            
                }
            }));
        }

        /// <summary>
        /// Refreshes the field list from the current report's DataSource; nothing happens without a
        /// sited report or a designer host.
        /// </summary>
        public void UpdateDataSource() {
            if (Panel.Report != null && Panel.Report.Site != null) {
                IDesignerHost host = (IDesignerHost)Panel.Report.Site.GetService(typeof(IDesignerHost));
                if (host != null)
                    fieldList.UpdateDataSource(host, new object[] { Panel.Report.DataSource });
            }
        }

        /// <summary>
        /// Depth-first search that removes the first occurrence and stops; returning right after
        /// Remove means the collection being enumerated is not used again once it has changed.
        /// </summary>
        private bool RemoveControl(XRControl parent, XRControl control) {
            foreach (XRControl c in parent.Controls) {
                if (c == control) {
                    parent.Controls.Remove(control);
                    return true;
                }
                if (c.Controls.Count > 0) {
                    if (RemoveControl(c, control))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The Main Report button carries an XtraReport and tears down the whole breadcrumb,
        /// setting subreportBar to null so MainReport falls back to Panel.Report, then reopens that
        /// report. A subreport button truncates the bar from its own position and re-adds its
        /// label, so clicking the middle entry of Main Report | Subreport | Subreport 2 leaves Main
        /// Report | Subreport.
        /// </summary>
        private void SelectReport(object sender, ItemClickEventArgs e) {
            XtraReport report = e.Item.Tag as XtraReport;
            if (report != null) {
                // Each item disposal removes its link, which is what makes these loops end.
                while (subreportBar.ItemLinks.Count > 0) {
                    subreportBar.ItemLinks[0].Item.Dispose();
                }
                subreportBar.Dispose();
                subreportBar = null;

                Global.BeginInvoke(new Action(() => {
                    Panel.OpenReport(report);
                }));
            }
            else {
                int index = subreportBar.ItemLinks.IndexOf(e.Link);
                while (subreportBar.ItemLinks.Count > index) {
                    subreportBar.ItemLinks[index].Item.Dispose();
                }
                CreateStaticReportItem((XRSubreport)e.Item.Tag);
            }
        }
        #endregion Private Methods	   
        #endregion
    }
}
