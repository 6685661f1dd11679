using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraBars;
using Quest.Toad.ActionManagement;
using Quest.Toad.Editor;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Gui.Session;
using Quest.Toad.Help;
using Quest.Toad.Map;
using Quest.Toad.Settings;
using Quest.Toad.Shortcuts;
using Quest.Toad.Util.InterprocessDataCopy;
using Shortcut = Quest.Toad.Shortcuts.Shortcut;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Db;
using Quest.Toad.Notification;
using Quest.Toad.Processing;
using Quest.Toad.Util;

namespace Quest.Toad.Gui
{
	/// <summary>
	/// The members of the main window that its other pieces call: the document list, file
	/// opening, connection notifications and the action extension point of the main window.
	/// </summary>
	public sealed partial class MainForm
	{
		private static readonly object connectionChangedEvent = new object();

		#region IActionExtensible, IActionConnection

		/// <summary>
		/// The main window takes the actions of the "Core" module, at its "Standard" point.
		/// </summary>
		string IActionExtensible.ModuleName
		{
			get { return "Core"; }
		}

		object IActionExtensible.Instance
		{
			get { return this; }
		}

		IUIInvocationPoint IActionExtensible.GetUIInvocationPoint(string ipName)
		{
			return ipName == "Standard" ? this : null;
		}

		/// <summary>
		/// The connection of the active document, else the current connection.
		/// </summary>
		public IConnection Connection
		{
			get
			{
				DocumentForm doc = ActiveDocument;
				if (doc != null && doc.Connection != null)
					return doc.Connection;
				return Global.CurrentConnection;
			}
		}

		public event ConnectionChangedEventHandler ConnectionChanged
		{
			add { Events.AddHandler(connectionChangedEvent, value); }
			remove { Events.RemoveHandler(connectionChangedEvent, value); }
		}

		#endregion

		#region IMainForm: documents

		/// <summary>
		/// Adds a document to the documents (and its group), shows it in a tab and activates it.
		/// </summary>
		public void AddDocument(DocumentForm form)
		{
			if (form == null) throw new ArgumentNullException("form");
			if (!documents.Contains(form))
			{
				documents.Add(form);
				DocumentGroupOrder(form.DocumentGroup).Add(form);
				form.Closed += new EventHandler(Document_Closed);
			}
			ActiveDocument = form;
		}

		private void Document_Closed(object sender, EventArgs e)
		{
			DocumentForm form = (DocumentForm)sender;
			form.Closed -= new EventHandler(Document_Closed);
			documents.Remove(form);
			documentHistory.Remove(form);
			DocumentGroupOrder(form.DocumentGroup).Remove(form);
		}

		/// <summary>
		/// Closes the document after asking to save it; false when the user cancels.
		/// </summary>
		public bool CloseDocument(DocumentForm document)
		{
			if (document == null || document.IsDisposed)
				return true;
			if (!document.CanClose)
				return false;
			MdiDocumentForm parent = document.Parent as MdiDocumentForm;
			if (parent != null)
			{
				// The wrapper's close must not ask again.
				parent.SetDocumentFormNull();
				parent.Close();
			}
			// Everyone who follows the document hears that it closed (the wrapper's close no longer raises it).
			document.RaiseClosed();
			document.Dispose();
			FireDocumentChanged();
			return true;
		}

		/// <summary>
		/// The open document with this action guid, activated; null when none is open.
		/// </summary>
		public DocumentForm SelectDocumentByGuid(Guid guid)
		{
			foreach (DocumentForm doc in documents)
			{
				if (doc.Guid == guid && !doc.IsDisposed)
				{
					ActiveDocument = doc;
					return doc;
				}
			}
			return null;
		}

		public void OpenFile(string file)
		{
			OpenFile(file, null);
		}

		/// <summary>
		/// Opens the file in the editor its file association names, and adds it to the recent
		/// files.
		/// </summary>
		public void OpenFile(string file, PredefinedParameterCollection predefinedParameters)
		{
			IEditControlOpen editor = FileAssociations.CreateEditor(FileAssociations.GetAssociation(file));
			IDocumentParameters parameters = editor as IDocumentParameters;
			if (parameters != null && predefinedParameters != null)
				parameters.PredefinedParamerters = predefinedParameters;
			editor.DoFileOpen(file);
			DocumentForm doc = editor as DocumentForm;
			if (doc != null)
				AddDocument(doc);
			if (!Global.Settings.RecentFiles.Contains(file))
				Global.Settings.RecentFiles.Insert(0, file);
			while (Global.Settings.RecentFiles.Count > Math.Max(0, Global.Settings.MaxRecentFiles))
				Global.Settings.RecentFiles.RemoveAt(Global.Settings.RecentFiles.Count - 1);
		}

		/// <summary>
		/// Shows the document's caption on its tab and, for the active one, in the title bar.
		/// </summary>
		public void UpdateEditControlCaption(DocumentForm editControl)
		{
			MdiDocumentForm parent = editControl == null ? null : editControl.Parent as MdiDocumentForm;
			if (parent != null)
			{
				// The document works its flags out when asked (a report designer its modified state,
				// from its panel): right after a save it still counted as modified and kept its "*".
				editControl.UpdateStatus();
				parent.Text = editControl.DocumentCaption();
				UpdateDocumentHeader(parent);
			}
			if (editControl == ActiveDocument)
				UpdateCurrentCaption(editControl);
		}

		#endregion

		#region IMainForm: background tasks

		// The list holds the processes' tasks: LazyIdle reads it as IBackgroundTask.
		public void AddBackgroundTask(BackgroundProcess process)
		{
			lock (backgroundTasks.SyncRoot)
			{
				if (!backgroundTasks.Contains(process.Task))
					backgroundTasks.Add(process.Task);
			}
			OnBackgroundTasksChanged();
		}

		public void RemoveBackgroundTask(BackgroundProcess process)
		{
			lock (backgroundTasks.SyncRoot)
				backgroundTasks.Remove(process.Task);
			OnBackgroundTasksChanged();
		}

		private void OnBackgroundTasksChanged()
		{
			EventHandler handler = (EventHandler)Events[backgroundTasksChangedEvent];
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		#endregion

		#region IConnectionEventSink, IConnectionHierarchyEventSink

		public void ConnectionChangedHandler(object sender, ConnectionEventArgs e)
		{
			UpdateCurrentConnectionItem(ActiveDocument);
			UpdateConnectionButtons(null);
			UpdateCommitRollBackActions();
			ConnectionChangedEventHandler handler = (ConnectionChangedEventHandler)Events[connectionChangedEvent];
			if (handler != null)
				handler(this, e);
		}

		public void ConnectionCreatedHandler(object sender, ConnectionEventArgs e)
		{
			UpdateCurrentConnectionItem(ActiveDocument);
			UpdateConnectionButtons(null);
		}

		public void ConnectionClosingHandler(object sender, ConnectionClosingEventArgs e)
		{
		}

		public void ConnectionClosedHandler(object sender, ConnectionEventArgs e)
		{
			UpdateCurrentConnectionItem(ActiveDocument);
			UpdateCommitRollBackActions();
			UpdateConnectionButtons(e.Connection);
		}

		/// <summary>
		/// File > Close Connection needs a current connection, Disconnect All an open one (the one
		/// being closed, still listed while it closes, doesn't count).
		/// </summary>
		private void UpdateConnectionButtons(IConnection closing)
		{
			closeConnectionButton.Enabled = Global.CurrentConnection != null && Global.CurrentConnection != closing;
			bool any = false;
			foreach (Connection connection in Global.Connections)
				any |= connection != closing;
			disconnectAllButton.Enabled = any;
		}

		public void ReleaseConnectionLocksHandler(object sender, ConnectionEventArgs e)
		{
		}

		public void ConnectionModifiedHandler(object sender, ConnectHierarchyEventArgs e)
		{
			UpdateCurrentConnectionItem(ActiveDocument);
		}

		#endregion

		#region Bars, status, shortcuts

		private static readonly Shortcut helpShortcut = new Shortcut("Help.Contents", "Help", new BarShortcut(Keys.F1));

		/// <summary>The key of the context help.</summary>
		public Shortcut HelpShortcut
		{
			get { return helpShortcut; }
		}

		/// <summary>Shows a message in the status bar (from any thread).</summary>
		public static void ShowStatusMessage(string message)
		{
			if (Global.MainForm != null)
				Global.MainForm.DisplayStatusMessage(null, message);
		}

		public void HideToolTips()
		{
			toolTip.HideHint();
		}

		/// <summary>The tasks running in the background.</summary>
		public List<IBackgroundTask> GetBackgroundTasks()
		{
			List<IBackgroundTask> tasks = new List<IBackgroundTask>();
			lock (backgroundTasks.SyncRoot)
			{
				foreach (IBackgroundTask task in backgroundTasks)
					tasks.Add(task);
			}
			return tasks;
		}

		/// <summary>
		/// Shows the active document's caption in the title bar.
		/// </summary>
		private void UpdateCurrentCaption(DocumentForm doc)
		{
			if (originalCaption == null)
				originalCaption = Global.ApplicationTitle;
			Text = doc == null ? originalCaption : doc.DocumentCaption() + " - " + originalCaption;
		}

		private void UpdateAllDocumentFormsCaptions()
		{
			foreach (DocumentForm doc in new List<DocumentForm>(documents))
				UpdateEditControlCaption(doc);
		}

		/// <summary>Applies the look and feel again (after it was changed in the options).</summary>
		private void UpdateRenderer()
		{
			if (Global.Settings != null)
				Global.Settings.ApplyLookAndFeel();
			Invalidate(true);
		}

		/// <summary>
		/// Commit and rollback are enabled for a document with its own transaction.
		/// </summary>
		private void UpdateCommitRollBackActions()
		{
			IDocumentAutoCommit doc = ActiveDocument as IDocumentAutoCommit;
			bool enabled = doc != null && doc.AutoCommitSupported;
			bbiCommit.Enabled = enabled;
			bbiRollback.Enabled = enabled;
		}

		/// <summary>
		/// Makes the control (and the edit control it belongs to: the given one, or the first
		/// one among its parents) current, and tells the subscribers.
		/// </summary>
		private void EditControlChanged(Control control, IEditControl editControl)
		{
			if (editControl == null)
			{
				for (Control c = control; c != null && editControl == null; c = c.Parent)
					editControl = c as IEditControl;
			}
			currentControl = control;
			currentEditControl = editControl;
			bool has = editControl != null;
			// The control works its flags out when asked (an editor: from its text, selection and file).
			if (has)
				editControl.UpdateStatus();
			undoButton.Enabled = has && editControl.CanUndo;
			redoButton.Enabled = has && editControl.CanRedo;
			cutButton.Enabled = has && editControl.CanCut;
			copyButton.Enabled = has && editControl.CanCopy;
			pasteButton.Enabled = has && editControl.CanPaste;
			deleteButton.Enabled = has && editControl.CanDelete;
			selectAllButton.Enabled = has && editControl.CanSelectAll;
			findButton.Enabled = has && editControl.CanFind;
			findNextButton.Enabled = has && editControl.CanFind;
			saveFileButton.Enabled = has && editControl.CanSaveFile;
			saveFileAsButton.Enabled = has && editControl.CanSaveFileAs;
			printButton.Enabled = has && editControl.CanPrint;
			NotificationManager.CurrentControlChanged(this, control, editControl);
		}

		#endregion

		#region Files

		/// <summary>
		/// Saves the document (asking for a name when it has none); false when it was not saved.
		/// </summary>
		public bool SaveFile(IEditControl form)
		{
			if (form == null)
				return false;
			if (string.IsNullOrEmpty(form.FileName))
				return SaveFileAs(form);
			form.DoFileSave(form.FileName);
			return true;
		}

		public bool SaveFileAs(IEditControl form)
		{
			if (form == null)
				return false;
			IEditControlEx ex = form as IEditControlEx;
			string filter = null;
			if (ex != null && !string.IsNullOrEmpty(ex.PreferredExtension))
				filter = string.Format("*.{0}|*.{0}|*.*|*.*", ex.PreferredExtension);
			string file = GetSaveFileAsFileName(filter, string.IsNullOrEmpty(form.FileName) && ex != null ? ex.SuggestedFileName : form.FileName);
			if (file == null)
				return false;
			form.DoFileSaveAs(file);
			if (!Global.Settings.RecentFiles.Contains(file))
				Global.Settings.RecentFiles.Insert(0, file);
			if (form is DocumentForm)
				UpdateEditControlCaption((DocumentForm)form);
			return true;
		}

		/// <summary>The name to save the document under: its own, else one chosen with its save filter; null when cancelled.</summary>
		public string RequestFileName(DocumentForm form)
		{
			return string.IsNullOrEmpty(form.FileName) ? GetSaveFileAsFileName(form.FilterForSave, null) : form.FileName;
		}

		/// <summary>The file name chosen in the save dialog; null when it is cancelled.</summary>
		public string GetSaveFileAsFileName(string filter, string fileName)
		{
			saveFileDialog.Filter = filter ?? FileAssociations.DialogFilter;
			saveFileDialog.FileName = fileName == null ? string.Empty : Path.GetFileName(fileName);
			if (!string.IsNullOrEmpty(Global.Settings.FileOpenDirectory))
				saveFileDialog.InitialDirectory = Global.Settings.FileOpenDirectory;
			if (saveFileDialog.ShowDialog(this) != DialogResult.OK)
				return null;
			Global.Settings.FileOpenDirectory = Path.GetDirectoryName(saveFileDialog.FileName);
			return saveFileDialog.FileName;
		}

		/// <summary>
		/// Asks to save every modified document; false when the user cancels.
		/// </summary>
		private bool ConfirmAndSaveAllDocuments()
		{
			return ConfirmAndSaveAllDocumentsExcept(null);
		}

		private bool ConfirmAndSaveAllDocumentsExcept(DocumentForm except)
		{
			foreach (DocumentForm doc in new List<DocumentForm>(documents))
			{
				if (!ReferenceEquals(doc, except) && doc.IsModified && !doc.CanClose)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Restores a saved session: its tool windows (when the session includes them) and its
		/// documents. The session file is XML: &lt;Session&gt; holds &lt;ToolWindows&gt; (the dock
		/// manager's layout) and &lt;Documents&gt; (one &lt;Document&gt; a file name); a file of plain
		/// lines is read as file names.
		/// </summary>
		public void LoadSession(SessionSettings session)
		{
			string fileName = SessionFileName(session);
			if (fileName == null || !File.Exists(fileName))
				return;
			XmlDocument doc = ReadSessionFile(session);
			if (doc == null)
			{
				foreach (string line in File.ReadAllLines(fileName))
				{
					if (File.Exists(line))
						OpenFile(line);
				}
				return;
			}
			RestoreToolWindowLayout(session, doc);
			foreach (XmlNode file in doc.SelectNodes("/Session/Documents/Document"))
			{
				if (File.Exists(file.InnerText))
					OpenFile(file.InnerText);
			}
		}

		/// <summary>
		/// Writes the session file: the dock manager's layout of the tool windows (when the
		/// session includes them) and the file names of the open documents.
		/// </summary>
		public void SaveSession(SessionSettings session)
		{
			string fileName = SessionFileName(session);
			if (fileName == null)
				return;
			try
			{
				XmlDocument doc = new XmlDocument();
				XmlElement root = doc.CreateElement("Session");
				doc.AppendChild(root);
				if (session.IncludeToolWindows)
				{
					XmlElement toolWindows = doc.CreateElement("ToolWindows");
					root.AppendChild(toolWindows);
					using (MemoryStream layout = new MemoryStream())
					{
						dockManager.SaveLayoutToStream(layout);
						layout.Position = 0;
						XmlDocument layoutDoc = new XmlDocument();
						layoutDoc.Load(layout);
						toolWindows.AppendChild(doc.ImportNode(layoutDoc.DocumentElement, true));
					}
				}
				XmlElement documentsElement = doc.CreateElement("Documents");
				root.AppendChild(documentsElement);
				foreach (DocumentForm form in documents)
				{
					if (!form.IsDisposed && !string.IsNullOrEmpty(form.FileName))
						documentsElement.AppendChild(doc.CreateElement("Document")).InnerText = form.FileName;
				}
				Directory.CreateDirectory(Path.GetDirectoryName(fileName));
				doc.Save(fileName);
			}
			catch (Exception ex)
			{
				NotificationManager.PreProcessException(ex);
			}
		}

		/// <summary>The session's file, its folder separators those of this system; null without a session.</summary>
		private static string SessionFileName(SessionSettings session)
		{
			if (session == null || string.IsNullOrEmpty(session.FileName))
				return null;
			return session.FileName.Replace('\\', Path.DirectorySeparatorChar);
		}

		/// <summary>The session file as XML; null when it is missing or not XML.</summary>
		private static XmlDocument ReadSessionFile(SessionSettings session)
		{
			string fileName = SessionFileName(session);
			if (fileName == null || !File.Exists(fileName))
				return null;
			try
			{
				// Whitespace is kept so the layout reads as it was written (one property a line).
				XmlDocument doc = new XmlDocument { PreserveWhitespace = true };
				doc.Load(fileName);
				return doc.DocumentElement != null && doc.DocumentElement.Name == "Session" ? doc : null;
			}
			catch (XmlException)
			{
				return null;
			}
		}

		/// <summary>
		/// Brings back the tool windows of a saved session (image indexes are left out: they are
		/// given again as the panels are bound to their actions); panels whose action is not
		/// registered are taken away. False when the session holds no tool windows.
		/// </summary>
		private bool RestoreToolWindowLayout(SessionSettings session, XmlDocument doc)
		{
			if (!session.IncludeToolWindows || doc == null)
				return false;
			XmlElement layout = doc.SelectSingleNode("/Session/ToolWindows/*") as XmlElement;
			if (layout == null)
				return false;
			try
			{
				string xml = stripImageIndex.Replace(layout.OuterXml, Environment.NewLine);
				using (MemoryStream stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xml)))
					dockManager.RestoreLayoutFromStream(stream);
				foreach (DevExpress.XtraBars.Docking.DockPanel panel in new List<DevExpress.XtraBars.Docking.DockPanel>(dockManager.Panels))
				{
					if (ActionManager.GetActionByGuid(panel.ID) == null)
						dockManager.RemovePanel(panel);
				}
				RefreshToolWindows();
				return true;
			}
			catch (Exception ex)
			{
				NotificationManager.PreProcessException(ex);
				return false;
			}
		}

		/// <summary>
		/// The tool windows at start: the current session's saved ones, else (a first start, or a
		/// session that keeps no tool windows) the default layout; then the session's documents.
		/// </summary>
		private void RestoreStartupLayout()
		{
			SessionSettings session = Global.Settings.CurrentSession;
			XmlDocument doc = ReadSessionFile(session);
			if (session == null || !RestoreToolWindowLayout(session, doc))
				SetPlatformSpecificDefaultLayout();
			if (doc == null)
				return;
			foreach (XmlNode file in doc.SelectNodes("/Session/Documents/Document"))
			{
				if (File.Exists(file.InnerText))
					OpenFile(file.InnerText);
			}
		}

		/// <summary>Saves the current session at exit when it asks to be, then closes the open
		/// connections (left open, they were closed by their finalizers while the runtime shut
		/// down, which kept the process alive after the window had gone).</summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			if (e.Cancel || Global.BatchMode || Global.InDesignMode)
				return;
			SessionSettings session = Global.Settings.CurrentSession;
			if (session != null && session.SaveOnExit)
				SaveSession(session);
			Global.ConnHierarchy.CloseAllConnections(ConnectionVisibility.All);
		}

		#endregion

		#region Start, idle, other instances

		private void MainForm_Load(object sender, EventArgs e)
		{
			originalCaption = Global.ApplicationTitle;
			UpdateCurrentCaption(null);
			ActionManager.UpdateToolbarVisibility();
			UpdateCommitRollBackActions();
		}

		private void MainForm_Shown(object sender, EventArgs e)
		{
			if (Global.BatchMode || Global.PreStart)
				return;
			Opacity = 1;
			if (Global.Settings.StartupState != FormWindowState.Minimized)
				WindowState = Global.Settings.StartupState;
			nonBatchStartup();
			RestoreStartupLayout();
			// Documents left by a run that ended abnormally are offered back, and the periodic
			// saving for recovery starts.
			Global.DocumentRecoveryManager.CheckDocumentsForRecovery();
			if (Global.Settings.StartupAction == ToadSettings.StartupEnum.Editor)
			{
				ActionEntry editor = ActionManager.GetActionByName("Editor.NewEditor");
				if (editor != null)
					editor.Invoker.Invoke(editor);
			}
			ProductIdentity.Instance.MainFormShownAtStartup();
		}

		private void MainForm_Activated(object sender, EventArgs e)
		{
			NotificationManager.ApplicationActivated(this);
		}

		private void MainForm_Deactivate(object sender, EventArgs e)
		{
			NotificationManager.ApplicationDeactivated(this);
		}

		/// <summary>
		/// Passes the idle time on, at most once per idle span; no more once the window is gone
		/// (the message loop still idles after it closes, and the tool windows' idle updates then
		/// rebuilt its bars under a disposed form: ObjectDisposedException, again and again).
		/// </summary>
		private void Application_Idle(object sender, EventArgs e)
		{
			if (IsDisposed || Disposing)
			{
				Application.Idle -= new EventHandler(Application_Idle);
				return;
			}
			DateTime now = DateTime.Now;
			if (now - lastIdleCall < minimumIdleSpan)
				return;
			lastIdleCall = now;
			NotificationManager.LazyIdle(this);
		}

		/// <summary>What runs once on the first start of this version.</summary>
		private void runFirstEverExecution()
		{
			if (Global.FirstRunOnNewVersion)
				ProductIdentity.Instance.FirstRun();
		}

		/// <summary>
		/// Another instance handed over its command line files: they are opened here and the
		/// window comes to the front.
		/// </summary>
		private void interprocDataCopy_DataReceived(object sender, DataReceivedEventArgs e)
		{
			if (Global.PreStart)
			{
				Global.PreStart = false;
				Visible = true;
				ShowInTaskbar = true;
				Opacity = 1;
			}
			string[] files = e.Data as string[];
			if (files != null)
			{
				foreach (string file in files)
					OpenFile(file);
			}
			if (WindowState == FormWindowState.Minimized)
				WindowState = FormWindowState.Normal;
			Activate();
		}

		#endregion

		#region Menu handlers

		private void exitButton_ItemClick(object sender, ItemClickEventArgs e)
		{
			Close();
		}

		private void openFileButton_ItemClick(object sender, ItemClickEventArgs e)
		{
			openFileDialog.Filter = FileAssociations.DialogFilter;
			if (!string.IsNullOrEmpty(Global.Settings.FileOpenDirectory))
				openFileDialog.InitialDirectory = Global.Settings.FileOpenDirectory;
			if (openFileDialog.ShowDialog(this) != DialogResult.OK)
				return;
			Global.Settings.FileOpenDirectory = Path.GetDirectoryName(openFileDialog.FileName);
			OpenFile(openFileDialog.FileName);
		}

		private void saveFileButton_ItemClick(object sender, ItemClickEventArgs e)
		{
			SaveFile(ActiveDocument);
		}

		private void saveFileAsButton_ItemClick(object sender, ItemClickEventArgs e)
		{
			SaveFileAs(ActiveDocument);
		}

		private void printButton_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (currentEditControl != null && currentEditControl.CanPrint)
				currentEditControl.DoPrint(true);
		}

		private void undoButton_ItemClick(object sender, ItemClickEventArgs e) { if (currentEditControl != null) currentEditControl.DoUndo(); }
		private void redoButton_ItemClick(object sender, ItemClickEventArgs e) { if (currentEditControl != null) currentEditControl.DoRedo(); }
		private void cutButton_ItemClick(object sender, ItemClickEventArgs e) { if (currentEditControl != null) currentEditControl.DoCut(); }
		private void copyButton_ItemClick(object sender, ItemClickEventArgs e) { if (currentEditControl != null) currentEditControl.DoCopy(); }
		private void pasteButton_ItemClick(object sender, ItemClickEventArgs e) { if (currentEditControl != null) currentEditControl.DoPaste(); }
		private void deleteButton_ItemClick(object sender, ItemClickEventArgs e) { if (currentEditControl != null) currentEditControl.DoDelete(); }
		private void selectAllButton_ItemClick(object sender, ItemClickEventArgs e) { if (currentEditControl != null) currentEditControl.DoSelectAll(); }
		private void findButton_ItemClick(object sender, ItemClickEventArgs e) { if (currentEditControl != null) currentEditControl.DoFind(); }
		private void findNextButton_ItemClick(object sender, ItemClickEventArgs e) { if (currentEditControl != null) currentEditControl.DoFindNext(); }

		private void recentFilesButton_GetItemData(object sender, EventArgs e)
		{
			recentFilesButton.ClearLinks();
			foreach (string file in Global.Settings.RecentFiles)
			{
				BarButtonItem item = new BarButtonItem(barManager, file);
				item.Tag = file;
				item.ItemClick += delegate(object s, ItemClickEventArgs args) { OpenFile((string)args.Item.Tag); };
				recentFilesButton.AddItem(item);
			}
		}

		private void closeConnectionButton_ItemClick(object sender, ItemClickEventArgs e)
		{
			Connection connection = Global.CurrentConnection;
			if (connection != null)
				connection.Dispose();
		}

		private void disconnectAllButton_ItemClick(object sender, ItemClickEventArgs e)
		{
			foreach (Connection connection in Global.Connections.ToArray())
				connection.Dispose();
		}

		/// <summary>Makes the chosen connection the active document's (or the current one).</summary>
		private void connection_ItemClick(object sender, ItemClickEventArgs e)
		{
			Connection connection = e.Item.Tag as Connection;
			if (connection == null)
				return;
			DocumentForm doc = ActiveDocument;
			if (doc != null)
				doc.Connection = connection;
			else
				Global.CurrentConnection = connection;
		}

		private void aboutButton_ItemClick(object sender, ItemClickEventArgs e)
		{
			Dialogs.AboutForm.DisplayAbout(this);
		}

		private void bbiToadStudioHelp_ItemClick(object sender, ItemClickEventArgs e)
		{
			HelpSystem.ShowTopic(string.Empty);
		}

		/// <summary>Shows the size and dates of the active document's file.</summary>
		private void bbiFileProperties_ItemClick(object sender, ItemClickEventArgs e)
		{
			DocumentForm doc = ActiveDocument;
			if (doc == null || string.IsNullOrEmpty(doc.FileName) || !File.Exists(doc.FileName))
				return;
			FileInfo info = new FileInfo(doc.FileName);
			ConfirmationForm.Show(SystemIcons.Information, info.Name, string.Format(
				Global.GetString(typeof(MainForm), "{0}\nSize: {1} bytes\nCreated: {2}\nModified: {3}"),
				info.FullName, info.Length, info.CreationTime, info.LastWriteTime));
		}

		private void progressItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			List<string> lines = new List<string>();
			foreach (IBackgroundTask task in GetBackgroundTasks())
				lines.Add(task.Description);
			if (lines.Count > 0)
				ConfirmationForm.Show(Global.ApplicationTitle, string.Join("\n", lines.ToArray()));
		}

		private void barManager_ShowToolbarsContextMenu(object sender, ShowToolbarsContextMenuEventArgs e)
		{
		}

		private void barManager_CreateCustomizationForm(object sender, CreateCustomizationFormEventArgs e)
		{
		}

		#endregion

		#region Window menu

		private BarButtonItemAdv[] WindowButtons
		{
			get { return new BarButtonItemAdv[] { windowButton1, windowButton2, windowButton3, windowButton4, windowButton5, windowButton6, windowButton7, windowButton8, windowButton9 }; }
		}

		/// <summary>Lists the first nine documents in the Window menu.</summary>
		private void windowMenu_Popup(object sender, EventArgs e)
		{
			BarButtonItemAdv[] buttons = WindowButtons;
			for (int i = 0; i < buttons.Length; i++)
			{
				bool used = i < documents.Count;
				buttons[i].Visibility = used ? BarItemVisibility.Always : BarItemVisibility.Never;
				if (used)
					buttons[i].Caption = string.Format("&{0} {1}", i + 1, documents[i].DocumentCaption());
			}
			windowButton.Visibility = documents.Count > buttons.Length ? BarItemVisibility.Always : BarItemVisibility.Never;
		}

		private void windowMenu_CloseUp(object sender, EventArgs e)
		{
		}

		private void SelectWindow(int index)
		{
			if (index < documents.Count)
				ActiveDocument = documents[index];
		}

		private void windowButton1_ItemClick(object sender, ItemClickEventArgs e) { SelectWindow(0); }
		private void windowButton2_ItemClick(object sender, ItemClickEventArgs e) { SelectWindow(1); }
		private void windowButton3_ItemClick(object sender, ItemClickEventArgs e) { SelectWindow(2); }
		private void windowButton4_ItemClick(object sender, ItemClickEventArgs e) { SelectWindow(3); }
		private void windowButton5_ItemClick(object sender, ItemClickEventArgs e) { SelectWindow(4); }
		private void windowButton6_ItemClick(object sender, ItemClickEventArgs e) { SelectWindow(5); }
		private void windowButton7_ItemClick(object sender, ItemClickEventArgs e) { SelectWindow(6); }
		private void windowButton8_ItemClick(object sender, ItemClickEventArgs e) { SelectWindow(7); }
		private void windowButton9_ItemClick(object sender, ItemClickEventArgs e) { SelectWindow(8); }

		/// <summary>The documents beyond the ninth: the next one after the active one.</summary>
		private void windowButton_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (documents.Count == 0)
				return;
			int index = documents.IndexOf(ActiveDocument);
			SelectWindow((index + 1) % documents.Count);
		}

		// Tab groups: the tabbed view of the DevExpress stand-in keeps all documents in one group.
		private void bbiNewHorizontalGroup_ItemClick(object sender, ItemClickEventArgs e)
		{
		}

		private void bbiNewVerticalGroup_ItemClick(object sender, ItemClickEventArgs e)
		{
		}

		#endregion
	}
}
