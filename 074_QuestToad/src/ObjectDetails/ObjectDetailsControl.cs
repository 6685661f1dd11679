/*
 * Hosts object detail views as tabs in a dockable tool window, either reusing a matching tab or
 * adding a new one, and evicting the least recently shown tab once the settings limit is reached.
 * Each tab's Tag holds a stamp from the ever-increasing docTag counter; AddControl writes it and
 * RecycleOldestDockControl reads it to find the oldest page. Views arrive through ShowTrl, called
 * directly or for each object in a dragged list. The main form's Refresh button invalidates the
 * cache of the visible view's object, and closing a connection removes every tab whose view
 * belongs to it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using DevExpress.XtraTab.ViewInfo;
using Quest.Toad.Dov;
using Quest.Toad.Editor;
using Quest.Toad.Gui;
using Quest.Toad.Notification;
using Quest.Toad.Presentation;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.ObjectDetails {
    public sealed class ObjectDetailsControl : ToolWinControl,
                                               ISettingsEventSink,
                                               ILazyIdleEventSink,
                                               IConnectionEventSink {
        private IContainer components;
        private XtraTabControl tabControl;
        /// <summary>
        /// Counter stamped onto a tab's Tag each time AddControl shows it; a larger value means
        /// more recently shown, so the smallest value marks the tab to recycle.
        /// </summary>
        private int docTag;

                /// <summary>
                /// Removes the refresh-button handler and notification subscription added in the
                /// constructor, so the main form and notification manager stop calling into a
                /// disposed control.
                /// </summary>
                protected override void Dispose(bool disposing) {
            if (disposing) {
                Global.MainForm.RefreshButton.ItemClick -= RefreshButton_ItemClick;
                NotificationManager.RemoveSubscriber(this);
                if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}
        private void InitializeComponent() {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(ObjectDetailsControl));
            tabControl = new XtraTabControl();
            ((ISupportInitialize)tabControl).BeginInit();
            SuspendLayout();
            resources.ApplyResources(tabControl, "tabControl");
            tabControl.Dock = DockStyle.Fill;
            tabControl.TabMiddleClickFiringMode = TabMiddleClickFiringMode.MouseDown;
            tabControl.TabMiddleClick += TabControlOnTabMiddleClick;
            tabControl.ClosePageButtonShowMode = ClosePageButtonShowMode.InActiveTabPageHeaderAndOnMouseHover;
            tabControl.CloseButtonClick += TabControlOnCloseButtonClick;
            helpTopicProvider.SetHelpFile(tabControl, "");
            helpTopicProvider.SetHelpTopic(tabControl, "");
            tabControl.Name = "tabControl";
            AllowDrop = true;
            Controls.Add(tabControl);
            helpTopicProvider.SetHelpFile(this, "");
            helpTopicProvider.SetHelpTopic(this, "Object_Details.htm");
            Name = "ObjectDetailsControl";
            resources.ApplyResources(this, "$this");
            DragOver += ObjectDetailsControl_DragOver;
            DragDrop += ObjectDetailsControl_DragDrop;
            ((ISupportInitialize)(tabControl)).EndInit();
            ResumeLayout(false);
        }
        /// <summary>
        /// Finds the control that stands for this window and compares it with the main form's
        /// active control. Inside a dock panel that control is the grandparent. Otherwise the loop
        /// climbs through container controls whose ActiveControl is the current candidate, skipping
        /// parents that are not containers. It stops at the main form or where the chain of active
        /// controls breaks.
        /// </summary>
        private bool ActiveToolWindow {
			get {
				Control activeDocumentForm = this;

				if (Parent.Parent is DevExpress.XtraBars.Docking.DockPanel) {
					activeDocumentForm = Parent.Parent;
				} else {
					ContainerControl control = Parent as ContainerControl;

					if (control != null) {
					    while (control != null && control.ActiveControl == activeDocumentForm && control != Global.MainForm) {
					        activeDocumentForm = control;
							Control c = activeDocumentForm;
							do {
								c = c.Parent;
								control = c as ContainerControl;
							} while (c != null && control == null);
						}
					}
				}
                var containerControl = ((ContainerControl)Global.MainForm).ActiveControl;
                return containerControl == activeDocumentForm;
			}
		}

/// <summary>
/// Acts only when this window is active and the current editor cannot refresh itself. Then the
/// first visible view in the selected tab has its object's cache invalidated, and the loop stops at
/// that view even if its object has no cache.
/// </summary>
private void RefreshButton_ItemClick(object sender, ItemClickEventArgs e) {
			if (tabControl.SelectedTabPage != null && ActiveToolWindow) {
				IEditControl editControl = Global.MainForm.CurrentEditControl;

				if ((editControl == null) || !editControl.CanRefresh) {
					foreach (Control control in tabControl.SelectedTabPage.Controls) {
						IDov dov = control as IDov;

						if ((dov != null) && control.Visible) {
							ITrlCache cache = dov.Trl as ITrlCache;

							if (cache != null) {
								cache.InvalidateCache();
							}
							break;
						}
					}
				}
			}
		}

        #region Public & Protected Methods

        public ObjectDetailsControl() {
			InitializeComponent();
			NotificationManager.AddSubscriber(this);
			Global.MainForm.RefreshButton.ItemClick += RefreshButton_ItemClick;
		}

		/// <summary>
		/// Follower controls always get a new tab. Other controls reuse a tab with the same caption
		/// whose first control has an equal Tag, or any tab with that caption when the new control
		/// has no Tag. A reused tab is only selected and restamped, and the passed control is not
		/// attached to it.
		/// </summary>
		public void AddControl(Control control, string tabCaption) {
			docTag++;

			var tabText = tabCaption;

			XtraTabPage page = null;

			if (!(control is ObjectDetailsFollowerControl)) {
				foreach (XtraTabPage tmpPage in tabControl.TabPages) {
					object tag = tmpPage.Controls.Count > 0 ? tmpPage.Controls[0].Tag : null;

					if (tmpPage.Text == tabText && (control.Tag == null || control.Tag.Equals(tag))) {
						page = tmpPage;
						break;
					}
				}
			}

			if (page != null) {
				tabControl.SelectedTabPage = page;
				page.Tag = docTag;
			} else {
				// Makes room before adding: with a limit of 10 and 10 tabs open, the
				// oldest-stamped tab is disposed, so the count is back at 10 after the new tab is
				// added.
				if (tabControl.TabPages.Count >= EditorSettings.Instance.MaxObjectDetailsObjects) {
					RecycleOldestDockControl();
				}

				XtraTabPage tabPage = tabControl.TabPages.Add();

				control.Parent = tabPage;
				control.Dock = DockStyle.Fill;

				tabPage.Text = tabText;

				ITrl trl;

				// Only controls tagged with an object get an icon, marked for that object's
				// connection, and a description tooltip.
				if (control.Tag is ITrl) {
					trl = control.Tag as ITrl;
					tabPage.Image = MdiDocumentForm.DrawModifier(Global.ImageList.Images[(trl.ImageIndex())], trl.Connection);
					tabPage.Tooltip = trl.Description;
				}

				tabPage.Tag = docTag;
				tabControl.SelectedTabPage = tabPage;
			}
		}

		/// <summary>
		/// Scans for the smallest stamp, disposes that page's first control and then the page
		/// itself; with no tabs nothing happens.
		/// </summary>
		private void RecycleOldestDockControl() {
			XtraTabPage oldestPage = null;

			foreach (XtraTabPage page in tabControl.TabPages) {
				if (oldestPage == null || (int)page.Tag < (int)oldestPage.Tag) {
					oldestPage = page;
				}
			}

			if (oldestPage != null) {
				if (oldestPage.Controls.Count > 0) {
					Control control = oldestPage.Controls[0];
					control.Dispose();
				}

				oldestPage.Dispose();
			}
		}

		/// <summary>
		/// Does nothing when no view service exists for the object; otherwise the view is added
		/// under the object's name to the tool window obtained from the main form.
		/// </summary>
		public static void ShowTrl(ITrl trl) {
            var service = (ITrlShow)ViewFactory.CreateView(ViewTypes.TrlShow, trl, null);
			if (service != null) {
                var control = service.Show();
				var window = ((ObjectDetailsControl)(Global.MainForm.GetToolWin(typeof(ObjectDetailsControl), true)));
				window.AddControl(control, trl.Name);
			}
		}

        #endregion

        #region Private methods
		
		

		private void TabControlOnTabMiddleClick(object sender, PageEventArgs pageEventArgs) {
			((XtraTabPage)pageEventArgs.Page).Dispose();
		}

		private void TabControlOnCloseButtonClick(object sender, EventArgs eventArgs) {
			ClosePageButtonEventArgs args = eventArgs as ClosePageButtonEventArgs;
			if (args == null) {
                return;
            }
            ((XtraTabPage)args.Page).Dispose();
		}

		private void ObjectDetailsControl_DragDrop(object sender, DragEventArgs e) {
			// Each dropped object goes through ShowTrl, so it follows the same reuse and eviction
			// rules as a single request.
			if (e.Data.GetDataPresent("x-application/toad-trl-list")) {
				TrlCollection list = (TrlCollection)e.Data.GetData("x-application/toad-trl-list");
			    foreach (ITrl trl in list.GetTrls()) {
			        ShowTrl(trl);
			    }
			}
		}

		/// <summary>
		/// Only the object-list format is accepted, and only as a copy.
		/// </summary>
		private void ObjectDetailsControl_DragOver(object sender, DragEventArgs e) {
			e.Effect = e.Data.GetDataPresent("x-application/toad-trl-list") ? DragDropEffects.Copy : DragDropEffects.None;
		}

		#endregion

		#region ISettingsEventSink Members

		public void SettingsChanged(object sender, EventArgs args) {
			// Loops instead of evicting once because the limit may have dropped by several; for
			// example, 8 tabs and a new limit of 5 give three passes.
			while (tabControl.TabPages.Count > EditorSettings.Instance.MaxObjectDetailsObjects) {
				RecycleOldestDockControl();
			}
		}

		public void RevertSettings(object sender, EventArgs args) {
		}

		#endregion

		#region IIdleEventSink Members

		/// <summary>
		/// Re-enables the shared Refresh button whenever this window is active with a tab selected,
		/// so RefreshButton_ItemClick can be reached.
		/// </summary>
		public void LazyIdle(object sender, EventArgs args) {
			if (!Global.MainForm.RefreshButton.Enabled && tabControl.SelectedTabPage != null && ActiveToolWindow) {
				Global.MainForm.RefreshButton.Enabled = true;
			}
		}

		#endregion

		#region Design-time crash work around
        
        protected override void OnLayout(LayoutEventArgs e) {
            if (Global.InDesignMode) {
                base.OnLayout(e);
                return;
            }
            // Outside design mode the base layout is queued through Global.BeginInvoke with a null
            // sender instead of running within this call; in design mode it runs at once.
            Global.BeginInvoke(new LayoutEventHandler(ActualLayout), new object[] {null, e});
		}

		private void ActualLayout(object sender, LayoutEventArgs args) {
			base.OnLayout(args);
		}
        
        protected override void OnSizeChanged(EventArgs e) {
		    if (Global.InDesignMode) {
                base.OnSizeChanged(e);
                return;
            }
			// Size changes are deferred in the same way; the queued call passes EventArgs.Empty
			// rather than the original arguments.
			Global.BeginInvoke(new MethodInvoker(ActualChangeSize), new object[] { });
		}

		private void ActualChangeSize() {
			base.OnSizeChanged(EventArgs.Empty);
        }

        #endregion

        #region IConnectionEventSink extenders
		void IConnectionEventSink.ConnectionCreatedHandler(object sender, ConnectionEventArgs e) {
		}

		void IConnectionEventSink.ConnectionChangedHandler(object sender, ConnectionEventArgs e) {
		}

		void IConnectionEventSink.ConnectionClosingHandler(object sender, ConnectionClosingEventArgs e) {
		}

		void IConnectionEventSink.ConnectionClosedHandler(object sender, ConnectionEventArgs e) {
			// Walks backwards because disposing a page removes it from TabPages, which would shift
			// the later indexes in a forward loop.
			for (int i = tabControl.TabPages.Count - 1; i >= 0; i--) {
				XtraTabPage page = tabControl.TabPages[i];
				Control content = page.Controls[0];
				IDov dov = content as IDov;
				if (dov != null && dov.Trl != null && dov.Trl.Connection == e.Connection) {
 					content.Dispose();
					page.Dispose();
				}
			}
		}

		void IConnectionEventSink.ReleaseConnectionLocksHandler(object sender, ConnectionEventArgs e) {
		}
		#endregion //IConnectionEventSink extenders
	}
}
