/*
 * Manages the parts of the main window that deal with connections, searching and document groups.
 * It rebuilds the "switch connection" menu from Global.Connections, answers the action-management
 * framework's menu and toolbar lookups, and drives the web/help search box and its engine picker.
 * It also maps document-group toggle buttons to DocumentGroupEnum values, brings the form back
 * from batch mode into normal startup, and cycles MDI children. Commit and rollback run either per
 * document or for the whole current connection. The search handlers share the searchEngine field
 * and Global.Settings.SearchHistory, and InsertLastSearch refills the drop-down after any change
 * to either.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.ComponentModel;
using System.Reflection;
using System.IO;
using Quest.Toad.Db;
using Quest.Toad.Gui.Dialogs;
using Quest.Toad.Notification;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Processing;
using Quest.Toad.Shortcuts;
using Quest.Toad.Help;
using Quest.Toad.ProjectManager;
using Quest.Toad.ScriptResults;
using Quest.Toad.Gui.StickerWindow;
using Quest.Toad.Util;
using Quest.Toad.Gui.DocumentGroup;
using Quest.Toad.Trl;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraBars.Docking;
using Quest.Toad.WebBrowser;
using Quest.Toad.Settings;
using DevExpress.XtraLayout;
using DevExpress.XtraBars.Docking2010.Views;
using DevExpress.XtraBars.Docking2010.Views.Tabbed;
using DevExpress.XtraTab.Buttons;
using Newtonsoft.Json;
using Quest.Toad.Util.InterprocessDataCopy;
using Diagnostics = System.Diagnostics;
using System.Web;
using Quest.Toad.Map;
using Quest.Toad.Exceptions;
using Quest.Toad.ActionManagement;
using Quest.Toad.Editor;
using AutoCommitStatusEnum = Quest.Toad.Editor.DocumentAutoCommitEnum;

namespace Quest.Toad.Gui
{
	public sealed partial class MainForm : BaseForm, IMainForm, IConnectionEventSink, Quest.Toad.ActionManagement.IActionExtensible, Quest.Toad.ActionManagement.IActionConnection, Quest.Toad.Notification.IConnectionHierarchyEventSink, Quest.Toad.Notification.ISettingsEventSink, Quest.Toad.Notification.ILazyIdleEventSink, Quest.Toad.ActionManagement.IContextSimpleExtensible, Quest.Toad.ActionManagement.IUIInvocationPoint, IDocumentGroupEventSink, IMessageFilter
	{
		#region IMainForm Members

		#region Connections

		/// <summary>
		/// Rebuilds the connection submenu from scratch. It offers every visible connection except
		/// the one already in use: the global current connection when doc is null, otherwise the
		/// document's own connection, and only connections the document can handle. For example,
		/// with visible connections A (current), B and C and no document, the menu gets B and C.
		/// </summary>
		public void UpdateCurrentConnectionList(IDocumentForm doc)
		{
			// Nothing is rebuilt on a form that is being torn down.
			if (!this.Disposing && !this.IsDisposed)
			{
				// Index 0 is always taken because RemoveLink shrinks ItemLinks. Each item is
				// disposed after its link is removed, so buttons made by earlier calls are
				// released and not left in the bar manager.
				while (this.currentConnectionItem.ItemLinks.Count > 0)
				{
					BarItemLink link = this.currentConnectionItem.ItemLinks[0];
					BarItem item = link.Item;
					this.currentConnectionItem.RemoveLink(link);
					item.Dispose();
				}

				foreach (Connection conn in Global.Connections)
				{
					if (conn.ConnectOptions.Visible)
					{
						if (((doc == null) && conn != Global.CurrentConnection) ||
							((doc != null) && conn != doc.Connection && ((DocumentForm)doc).CanHandleUI(conn)))
						{
							// May add a category image to the bar manager's image list as a side
							// effect.
							int imageIndex = GetConnectionImageIndex(conn);

							BarButtonItem item = new BarButtonItem(barManager, conn.Name, imageIndex);
							// The Tag carries the connection so connection_ItemClick can tell
							// which entry was picked.
							item.Tag = conn;

							item.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(connection_ItemClick);
							item.Visibility = DevExpress.XtraBars.BarItemVisibility.OnlyInRuntime;

							this.currentConnectionItem.AddItem(item);
						}
					}
				}

				// With no alternatives, the submenu stays visible only when a current connection
				// exists.
				if (this.currentConnectionItem.ItemLinks.Count == 0)
				{
					this.currentConnectionItem.Visibility = (Global.CurrentConnection == null) ? DevExpress.XtraBars.BarItemVisibility.Never : DevExpress.XtraBars.BarItemVisibility.OnlyInRuntime;
					// The count check is needed because ChangeConnectionTabControlButton reads
					// CustomHeaderButtons[0].
					if (mainTabbedView.DocumentGroupProperties.CustomHeaderButtons.Count > 0)
					{
						this.ChangeConnectionTabControlButton.Visible = false;
					}
				}
				else
				{
					this.currentConnectionItem.Visibility = DevExpress.XtraBars.BarItemVisibility.OnlyInRuntime;
					if (mainTabbedView.DocumentGroupProperties.CustomHeaderButtons.Count > 0)
					{
						this.ChangeConnectionTabControlButton.Visible = true;
					}
				}
			}
		}

		/// <summary>
		/// The analysts app uses the connection's own image index. Otherwise the image is keyed by
		/// category colour and cached in the bar manager's ImageList, and it is created on first
		/// use. The result is -1 when there is no category or the images are not an ImageList.
		/// Example: a Red category gives the key "ConnectionCategoryColor [Red]", from
		/// Color.ToString().
		/// </summary>
		int GetConnectionImageIndex(IConnection conn)
		{
			if (Quest.Toad.Map.MapValidation.IsAnalystsApp())
				return conn.ImageIndex;

			int imgIndex = -1;
			ConnectMediatorCategory cat = conn.ConnectOptions.Category;
			if (cat != null)
			{
				string imgKey = "ConnectionCategory" + cat.Color.ToString();
				ImageList imgList = barManager.Images as ImageList;
				if (imgList != null)
				{
					imgIndex = imgList.Images.IndexOfKey(imgKey);
					if (imgIndex < 0)
					{
						Image img = cat.CreateImage();
						imgList.Images.Add(imgKey, img);
					}
					// Looked up again so the index of an image just added is returned.
					imgIndex = imgList.Images.IndexOfKey(imgKey);
				}
			}
			return imgIndex;
		}



		/// <summary>
		/// Assumes at least one custom header button exists, so callers check the count first.
		/// </summary>
		private CustomHeaderButton ChangeConnectionTabControlButton
		{
			get
			{
				return this.mainTabbedView.DocumentGroupProperties.CustomHeaderButtons[0];
			}
		}


		#endregion
		/// <summary>
		/// The check is made against the active document, not the form passed in. A non-null result
		/// becomes the alias, and the tab caption is refreshed at once.
		/// </summary>
		public void RenameDocument(DocumentForm form)
		{
			if (ActiveDocumentCanBeRenamed())
			{
				string result = LineInputForm.Show(Global.ApplicationTitle,
					Global.GetString(typeof(MainForm), "Enter alias for tab:"),
					form.DocumentAlias,
					String.Empty,
					new LineInputValidateHandler(this.LineInputValidateHandler));
				if (result != null)
				{
					form.DocumentAlias = result;
					UpdateEditControlCaption(form);
				}
			}
		}

		void LineInputValidateHandler(object sender, LineInputValidateArgs e)
		{
			// Rejects any character not allowed in a file name and reports the first one found.
			// For example, "a/b" fails at index 1 and names '/'.
			int index = e.Text.IndexOfAny(Path.GetInvalidFileNameChars());
			if (index >= 0)
			{
				e.ErrorText = Global.GetString(typeof(MainForm), "Invalid character {0} in name", e.Text[index]);
			}
		}

		private void closeButton_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (ActiveDocument != null)
			{
				CloseDocument(ActiveDocument);
			}
		}

		/// <summary>
		/// Combines the current connection's schema TRL location with its encoded last schema,
		/// joined by "/". Returns null when there is no current connection.
		/// </summary>
		public ITrl GetContextTrl()
		{
			if (Global.CurrentConnection != null)
			{
				return TrlScheme.CreateTrl(Global.CurrentConnection.SchemaTrl.Location + "/" + TrlParser.Encode(Global.CurrentConnection.LastSchema), Global.CurrentConnection);
			}

			return null;
		}
		#endregion

		#region IUIInvocationPoint Members

		int Quest.Toad.ActionManagement.IUIInvocationPoint.GetSelCount()
		{
			// The main form has no selection of its own, so it reports none.
			return 0;
		}

		Quest.Toad.ActionManagement.IActionConnection Quest.Toad.ActionManagement.IUIInvocationPoint.GetConnection()
		{
			// The form itself implements IActionConnection.
			return this;
		}

		/// <summary>
		/// Follows a menu path one segment per level by comparing each link's Tag with
		/// paths[pathPos], skipping ActionSubItem entries. For example, with "Main/Tools/Options"
		/// and pathPos 1, it finds Tools, then recurses into it to find Options. Returns null as
		/// soon as a segment has no match.
		/// </summary>
		BarSubItem FindSubMenu(BarItemLinkCollection links, string[] paths, int pathPos)
		{
			foreach (BarItemLink link in links)
			{
				if ((string)link.Item.Tag == paths[pathPos] && !(link.Item is ActionSubItem))
				{
					if (pathPos < paths.Length - 1)
						return FindSubMenu(((BarSubItem)link.Item).ItemLinks, paths, pathPos + 1);

					return (BarSubItem)link.Item;
				}
			}
			return null;
		}

		/// <summary>
		/// Only locations under "Main" resolve. "Main" alone gives the menu bar itself, "Main/File"
		/// gives the File submenu, and anything else gives null. The out parameter must be assigned
		/// on every path, so an unmatched submenu also falls through to mergeOrder -1.
		/// </summary>
		BarLinksHolder Quest.Toad.ActionManagement.IUIInvocationPoint.GetPopupMenu(Quest.Toad.ActionManagement.ActionLocation location, out int mergeOrder)
		{
			string[] path = location.Parent.Split('/');
			if (path.Length > 0 && path[0] == "Main")
			{
				if (path.Length > 1)
				{
					BarSubItem submenu = FindSubMenu(MenuBar.ItemLinks, path, 1);
					if (submenu != null)
					{
						mergeOrder = Quest.Toad.ActionManagement.ActionsRenderer.FindMergeOrder(submenu.ItemLinks, location.Section, location.Order);
						return submenu;
					}
				}
				else
				{
					mergeOrder = Quest.Toad.ActionManagement.ActionsRenderer.FindMergeOrder(MenuBar.ItemLinks, location.Section, location.Order);
					return MenuBar;
				}
			}

			mergeOrder = -1;
			return null;
		}

		Quest.Toad.ActionManagement.ActionLocation Quest.Toad.ActionManagement.IUIInvocationPoint.TransformLocation
			(bool toolbar, string ipName, Quest.Toad.ActionManagement.ActionLocation location)
		{
			// Locations are used unchanged.
			return location;
		}

		Bar Quest.Toad.ActionManagement.IUIInvocationPoint.GetToolbar(Quest.Toad.ActionManagement.ActionLocation location, out int mergeOrder)
		{
			// Only the "Edit" parent maps to a toolbar, namely editBar. Any other parent yields
			// null with mergeOrder -1.
			if (location.Parent == "Edit")
			{
				mergeOrder = Quest.Toad.ActionManagement.ActionsRenderer.FindMergeOrder(editBar.ItemLinks, location.Section, location.Order);
				return editBar;

			}
			else mergeOrder = -1;
			return null;
		}

		ITrl[] Quest.Toad.ActionManagement.IUIInvocationPoint.GetDataTrls()
		{
			return null;
		}

		#endregion

		#region Menu Event Handling

		private void bbSendToProjectManager_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// Browser pages use their own add path. Other documents need a file name for the Uri,
			// so an unsaved one is saved first, and cancelling the save aborts the whole command.
			if (ActiveDocument is BrowserForm)
			{
				BrowserForm.AddProjectManager();
			}
			else
			{
				if ((ActiveDocument.FileName == null) || (ActiveDocument.FileName.Length == 0))
				{
					if (!SaveFileAs(currentEditControl))
					{
						return;
					}
				}

				ProjectManagerControl.Add(new Uri(ActiveDocument.FileName), ActiveDocument.ShortDisplayFileName);
			}
		}

		#endregion

		#region IStatusBar Members

		private void messageItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// Brings up the output tool window when the status message is clicked.
			GetToolWin(typeof(OutputControl), true);
		}

		#endregion
		/// <summary>
		/// Does nothing for empty text or when no engine is chosen. The text goes into the search
		/// history and the drop-down is refreshed before dispatch. Link templates take the
		/// URL-encoded text as {0}; for example, "a b" becomes "a+b".
		/// </summary>
		public void DoSearch(string search)
		{
			if (!String.IsNullOrEmpty(search) && searchEngine != null)
			{
				Global.Settings.SearchHistory.Add(search);
				InsertLastSearch();


				switch (searchEngine.Name)
				{
					case "Google":
						BrowserForm.Open(String.Format(ToadResolver.ResolveLink("googlesearch"), HttpUtility.UrlEncode(search)));
						break;
					case "MSN":
						BrowserForm.Open(String.Format(ToadResolver.ResolveLink("msnsearch"), HttpUtility.UrlEncode(search)));
						break;
					case "Help":
						HelpSystem.SearchHelp(search);
						break;
					default:
						// User-defined engines come from settings. A null template falls back to
						// the default link for that name, and the search is dropped unless that
						// link resolves.
						foreach (DictionaryEntry se in Global.Settings.SearchEngines)
						{
							if (searchEngine.Name == (string)se.Key)
							{
								string link = (string)se.Value;
								if (link == null)
								{
									link = ToadSettings.DefaultSearchLink(searchEngine.Name);
									if (!ToadResolver.IsResolvedLink(link))
									{
										return;
									}
								}
								BrowserForm.Open(String.Format(link, HttpUtility.UrlEncode(search)));
								// This break leaves only the foreach; the one after it ends the
								// switch case.
								break;
							}
						}
						break;
				}
			}
		}

		private void repositoryItemCurrentConnection_CustomDisplayText(object sender, CustomDisplayTextEventArgs e)
		{
			IConnection conn = e.Value as IConnection;
			if (conn != null)
			{
				// Shows the connection's name instead of the object's default text.
				e.DisplayText = conn.Name;
			}
		}



		private void repositoryItemSearch_CustomDisplayText(object sender, CustomDisplayTextEventArgs e)
		{
			// When the box is empty and not being edited (the sender is not the editor control),
			// the current engine is shown as placeholder text.
			if (String.IsNullOrEmpty(e.Value as string) && sender as ComboBoxEdit == null)
			{
				e.DisplayText = searchEngine.ToString();
			}
		}



		private void repositoryItemSearch_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				ComboBoxEdit it = (ComboBoxEdit)sender;
				it.ClosePopup();

				// The text is copied to the bar item so the edited value stays in it after the
				// popup closes.
				string searchText = it.EditValue as string;
				if (searchText != null)
				{
					bbiSearchEdit.EditValue = searchText;
					DoSearch(searchText);
				}
			}
		}



		/// <summary>
		/// The left button turns the drop-down into an engine picker. It hides the text editor and
		/// lists the three built-in engines plus configured ones. It hooks QueryCloseUp for this
		/// one opening, and that handler undoes all of this. Any other button runs the search.
		/// </summary>
		private void repositoryItemSearch_ButtonClick(object sender, ButtonPressedEventArgs e)
		{
			ComboBoxEdit it = (ComboBoxEdit)sender;
			if (e.Button.IsLeft)
			{
				it.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
				it.Properties.BeginUpdate();
				it.Properties.Items.Clear();
				it.Properties.Items.Add(new SearchEngine("Google"));
				it.Properties.Items.Add(new SearchEngine("MSN"));
				it.Properties.Items.Add(new SearchEngine("Help"));

				foreach (DictionaryEntry se in Global.Settings.SearchEngines)
				{
					it.Properties.Items.Add(new SearchEngine((string)se.Key));
				}
				it.Properties.EndUpdate();
				it.QueryCloseUp += new CancelEventHandler(searchEdit_QueryCloseUp);
				it.ShowPopup();
			}
			else
			{
				DoSearch(it.EditValue as string);
			}
		}



		/// <summary>
		/// Unhooks itself so the handler fires only for the picker opening, and restores text
		/// editing. The selection is read before InsertLastSearch, because that call clears the
		/// engine list and puts the search history back.
		/// </summary>
		private void searchEdit_QueryCloseUp(object sender, CancelEventArgs e)
		{
			ComboBoxEdit it = (ComboBoxEdit)sender;
			it.QueryCloseUp -= new CancelEventHandler(searchEdit_QueryCloseUp);
			it.Properties.TextEditStyle = TextEditStyles.Standard;
			if (it.SelectedIndex >= 0)
			{
				searchEngine = it.Properties.Items[it.SelectedIndex] as SearchEngine;
			}
			InsertLastSearch();
			UpdateSearchIcon(null, null);
		}

		private void InsertLastSearch()
		{
			// BeginUpdate/EndUpdate batch the clear and the refill into one update.
			repositoryItemSearch.BeginUpdate();
			repositoryItemSearch.Items.Clear();

			foreach (string search in Global.Settings.SearchHistory)
			{
				repositoryItemSearch.Items.Add(search);
			}
			repositoryItemSearch.EndUpdate();
		}

		/// <summary>
		/// Built-in engines use fixed entries of the global image list. Custom engines use the
		/// favicon of their link or, if that is null, the default link. Everything else, including
		/// a null engine, gets the fallback image.
		/// </summary>
		private static Image SearchModeIcon(SearchEngine engine)
		{
			if (engine != null)
			{
				switch (engine.Name)
				{
					case "Google":
						return Global.ImageList.Images[502];
					case "MSN":
						return Global.ImageList.Images[503];
					case "Help":
						return Global.ImageList.Images[73];
					default:
						string link = null;
						foreach (DictionaryEntry se in Global.Settings.SearchEngines)
						{
							if (engine.Name == (string)se.Key)
							{
								link = (string)se.Value;
								if (link == null)
								{
									link = ToadSettings.DefaultSearchLink(engine.Name);
								}
								if (link != null)
								{
									return FavIconSettings.GetFavIcon(link);
								}
								break;
							}
						}
						break;
				}
			}
			return Global.ImageList.Images[477];
		}



		private void UpdateSearchIcon(object sender, EventArgs args)
		{
			// Called after the engine changes, so the button shows that engine's icon.
			this.repositoryItemSearch.Buttons[0].Image = SearchModeIcon(searchEngine);
		}

		/// <summary>
		/// Only SearchEngine entries are custom-drawn, and the first 18 pixels are left for the
		/// icon. For example, bounds at left 0 and width 100 place the text at x 18 with width 82.
		/// History strings leave Handled false and draw normally.
		/// </summary>
		private void repositoryItemSearch_DrawItem(object sender, ListBoxDrawItemEventArgs e)
		{
			SearchEngine engine = e.Item as SearchEngine;
			if (engine != null)
			{
				Rectangle textBounds = new Rectangle(e.Bounds.Left + 18, e.Bounds.Top, e.Bounds.Width - 18, e.Bounds.Height);
				if (e.State == System.Windows.Forms.DrawItemState.Selected)
				{
					e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);
					e.Graphics.DrawString(engine.Name, e.Appearance.Font, SystemBrushes.HighlightText, textBounds);
				}
				else
				{
					e.Appearance.DrawBackground(e.Graphics, null, e.Bounds);
					e.Graphics.DrawString(engine.Name, e.Appearance.Font, e.Appearance.GetForeBrush(e.Cache), textBounds);
				}
				e.Graphics.DrawImage(SearchModeIcon(engine), e.Bounds.Left, e.Bounds.Top);
				e.Handled = true;
			}
		}

		/// <summary>
		/// In the freeware build, Automate shows a message and yields Unknown. Tools and any
		/// unrecognised item also give Unknown.
		/// </summary>
		private DocumentGroupEnum GroupFromButton(BarCheckItem checkItem)
		{
			if (checkItem == this.barCheckItemOverview)
				return Quest.Toad.Gui.DocumentGroup.DocumentGroupEnum.OverviewGroup;
			else if (checkItem == this.barCheckItemUnderstand)
				return Quest.Toad.Gui.DocumentGroup.DocumentGroupEnum.UnderstandGroup;
			else if (checkItem == this.barCheckItemQuery)
				return Quest.Toad.Gui.DocumentGroup.DocumentGroupEnum.QueryGroup;
			else if (checkItem == this.barCheckItemReport)
				return Quest.Toad.Gui.DocumentGroup.DocumentGroupEnum.ReportGroup;
			else if (checkItem == this.barCheckItemAutomate)
			{
				if (Quest.Toad.Map.MapValidation.IsAnalystFreeware())
				{
					System.Windows.Forms.MessageBox.Show(
						Global.GetString(typeof(MainForm),
						"The Freeware version does not allow you access this page, please upgrade to commercial version."),
						Global.ApplicationTitle,
						MessageBoxButtons.OK,
						MessageBoxIcon.Asterisk);
					return DocumentGroupEnum.Unknown;
				}
				else
				{
					return Quest.Toad.Gui.DocumentGroup.DocumentGroupEnum.AutomateGroup;
				}
			}
			else if (checkItem == this.barCheckItemTools)
				return Quest.Toad.Gui.DocumentGroup.DocumentGroupEnum.Unknown;

			return Quest.Toad.Gui.DocumentGroup.DocumentGroupEnum.Unknown;
		}

		/// <summary>
		/// Unknown and any unlisted value map back to the Tools button. A freeware Automate click
		/// therefore resolves to Tools if it is fed back through here.
		/// </summary>
		private BarCheckItem ButtonFromGroup(DocumentGroupEnum group)
		{
			switch (group)
			{
				case DocumentGroupEnum.AutomateGroup:
					return this.barCheckItemAutomate;
				case DocumentGroupEnum.Unknown:
					return this.barCheckItemTools;
				case DocumentGroupEnum.OverviewGroup:
					return this.barCheckItemOverview;
				case DocumentGroupEnum.QueryGroup:
					return this.barCheckItemQuery;
				case DocumentGroupEnum.ReportGroup:
					return this.barCheckItemReport;
				case DocumentGroupEnum.UnderstandGroup:
					return this.barCheckItemUnderstand;
			}

			return this.barCheckItemTools;
		}


		private void barCheckItemDocumentGroup_CheckedChanged(object sender, ItemClickEventArgs e)
		{
			// Fires for whichever item changed, whether it became checked or unchecked, and passes
			// its group to the monitor.
			BarCheckItem checkItem = e.Item as BarCheckItem;
			if (checkItem != null)
			{
				DocumentGroupMonitor.Instance.Notify(this.GroupFromButton(checkItem));
			}
		}

		private void barCheckItemDocumentGroup_ItemClick(object sender, ItemClickEventArgs e)
		{
			BarCheckItem checkItem = e.Item as BarCheckItem;
			if (checkItem != null)
			{
				// A form is opened only when the click leaves the item checked.
				if (checkItem.Checked)
					DocumentGroupMonitor.OpenFormForGroup(this.GroupFromButton(checkItem));
			}
		}

		public DocumentGroupEnum CurrentDocumentGroup
		{
			get
			{
				return this.currentDocumentGroup;
			}
			set
			{
				// Setting the same value again does nothing. A new value checks the button that
				// matches it.
				if (this.currentDocumentGroup != value)
				{
					this.currentDocumentGroup = value;

					BarCheckItem tobeChecked = this.ButtonFromGroup(this.currentDocumentGroup);
					tobeChecked.Checked = true;
				}
			}
		}

		#region Questupdater
		private static bool isQuestUpdaterInstalled()
		{
			return false;
		}
		#endregion

		#region WakeFromBatch

		private void notifyIcon_MouseClick(object sender, MouseEventArgs e)
		{
			WakeFromBatch();
		}

		public void WakeFromBatch()
		{
			// The flag is cleared first, so repeated calls after waking do nothing. Off the UI
			// thread, the work is posted through Global.BeginInvoke with a two-element array of
			// nulls for the sender and EventArgs parameters.
			if (Global.BatchMode)
			{
				Global.BatchMode = false;
				if (Global.InvokeRequired)
				{
					Global.BeginInvoke(new EventHandler(WakeFromBatch), new object[2]);
				}
				else
				{
					WakeFromBatch(null, null);
				}
			}
		}

		void IMainForm.AddStatusbarItem(Quest.Toad.Plugin.ActionItem item)
		{
			BarItem realItem = Quest.Toad.ActionManagement.ActionItemImplementation.Implement(item, barManager);
			// Inserted ahead of the progress item's first link, so plug-in items sit before the
			// progress display.
			statusBar.ItemLinks.Insert(this.progressItem.Links[0], realItem);
		}

		void IMainForm.InvalidateTabStrip(DocumentForm documentForm)
		{
			MethodInvoker mi = null;
			// Only documents hosted in an MdiDocumentForm have a header to refresh. The update is
			// marshalled onto that form's thread when needed.
			MdiDocumentForm mdiForm = documentForm.Parent as MdiDocumentForm;
			if (mdiForm == null)
				return;
			if (mdiForm.InvokeRequired)
			{
				mdiForm.BeginInvoke(mi ?? (mi = new MethodInvoker(delegate()
				{
					UpdateDocumentHeader(mdiForm);
				})));
			}
			else
			{
				UpdateDocumentHeader(mdiForm);
			}
		}

		IStickerWindowController IMainForm.GenerateStickerWindowController(Control control)
		{
			return new StickerWindowController(control);
		}

		IProcessControl IMainForm.GenerateProcessControl()
		{
			return new ProcessControl();
		}

		private void WakeFromBatch(object sender, EventArgs args)
		{
			// Leaves tray mode and shows the window before the deferred startup work runs.
			this.notifyIcon.Visible = false;
			this.ShowInTaskbar = true;
			this.Show();

			nonBatchStartup();
		}

		/// <summary>
		/// Needs the window handle, so it can run only once the handle exists. The channel name
		/// depends on whether the process is in pre-start mode, and it carries Global.MutexAppCode.
		/// </summary>
		private void setupInterprocess()
		{
			InterprocessDataCopy interprocDataCopy = new InterprocessDataCopy();
			interprocDataCopy.AssignHandle(this.Handle);
			if (Global.PreStart)
			{
				interprocDataCopy.Channels.Add("ToadStudioPreStart" + Global.MutexAppCode);
			}
			else
			{
				interprocDataCopy.Channels.Add("ToadStudioCommandLine" + Global.MutexAppCode);
			}
			interprocDataCopy.DataReceived += new DataReceivedEventHandler(interprocDataCopy_DataReceived);
		}



		private void nonBatchStartup()
		{
			// First-run handling comes before the interprocess channel is opened.
			runFirstEverExecution();

			setupInterprocess();
		}
		#endregion
		#region MDI Management
		/// <summary>
		/// Activates the child listed before the active one in MdiChildren and wraps to the last
		/// child from the first. With children A, B and C, active B goes to A, and active A goes to
		/// C.
		/// </summary>
		private void bbiPreviousWindow_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Form activeChild = this.ActiveMdiChild;
			if (activeChild == null)
			{
				return;
			}
			Form last = null;
			foreach (Form child in this.MdiChildren)
			{
				if (child == activeChild)
				{
					if (last != null)
					{
						last.Activate();
						return;
					}
				}
				last = child;
			}
			if (last != null)
			{
				last.Activate();
			}
		}

		/// <summary>
		/// Activates the child listed after the active one and wraps to the first from the last.
		/// With A, B and C, active A goes to B, and active C goes to A.
		/// </summary>
		private void bbiNextWindow_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Form activeChild = this.ActiveMdiChild;
			if (activeChild == null)
			{
				return;
			}
			Form first = null;
			bool next = false;
			foreach (Form child in this.MdiChildren)
			{
				if (next)
				{
					child.Activate();
					return;
				}
				if (first == null)
				{
					first = child;
				}
				if (child == activeChild)
				{
					next = true;
				}
			}
			if (first != null)
			{
				first.Activate();
			}
		}
		#endregion

		#region SendTo
		private void sendToMenu_Click(object sender, ItemClickEventArgs e)
		{
			// Only documents saved under a file name can be sent.
			if (currentEditControl != null &&
				currentEditControl.FileName != null && currentEditControl.FileName.Length > 0)
			{
				SendToMenu.Send(currentEditControl.FileName, e);
			}
		}

		private void sendToMenu_GetItemData(object sender, EventArgs e)
		{
		}

		private void sendToMenu_Popup(object sender, EventArgs e)
		{
			// The static text is hidden and the menu entries are rebuilt each time it opens.
			barStaticSendToText.Visibility = BarItemVisibility.Never;
			SendToMenu.RenderMenu(this.sendToMenu, sendToMenu_Click);
		}


		#endregion
		private void bbiShowConnectionsDialog_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			ConnectionForm.ShowConnectionDialog();
		}

		private void bbiRollback_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// For an auto-commit connection, only the active document is rolled back, and only if
			// that document's own auto-commit is not On. Otherwise the whole current connection is
			// rolled back. Both paths publish an unlocked notification.
			if (Global.CurrentConnection != null && Global.CurrentConnection.AutoCommit)
			{
				IDocumentAutoCommit doc = ActiveDocument as IDocumentAutoCommit;
				if (doc != null && doc.AutoCommit != AutoCommitStatusEnum.On)
				{
					doc.Rollback();
					NotificationManager.ConnectionLocked(this, new ConnectionLockedEventArgs(Global.CurrentConnection, false));
					Global.DisplayStatusMessage(-1, Global.GetString(typeof(MainForm), "Document rolled back"));
				}
			}

			else
			{
				Quest.Toad.Db.Connection.RollbackCurrent();
				Global.DisplayStatusMessage(-1, Global.GetString(typeof(MainForm), "Connection rolled back"));
				NotificationManager.ConnectionLocked(this, new ConnectionLockedEventArgs(Global.CurrentConnection, false));
			}
		}

		private void bbiCommit_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// Uses the same per-document or per-connection split as rollback. On the per-document
			// path, the unlocked notification is sent before the commit runs.
			if (Global.CurrentConnection != null && Global.CurrentConnection.AutoCommit)
			{
				IDocumentAutoCommit doc = ActiveDocument as IDocumentAutoCommit;
				if (doc != null && doc.AutoCommit != AutoCommitStatusEnum.On)
				{
					NotificationManager.ConnectionLocked(this, new ConnectionLockedEventArgs(Global.CurrentConnection, false));
					doc.Commit();
					Global.DisplayStatusMessage(-1, Global.GetString(typeof(MainForm), "Document committed"));
				}
			}

			else
			{
				Quest.Toad.Db.Connection.CommitCurrent();
				Global.DisplayStatusMessage(-1, Global.GetString(typeof(MainForm), "Connection committed"));
				NotificationManager.ConnectionLocked(this, new ConnectionLockedEventArgs(Global.CurrentConnection, false));
			}
		}
	}


}
