/*
 * Base control for the application's document modules, hosted by the main form. Edit-capability
 * flags, file name, context and modified state raise StatusChanged when they actually change, and
 * the caption and hint are built from them together with the current connection. The connection
 * can be changed only after ConnectionChanging subscribers allow it, and notification handlers
 * adopt or drop connections as they open and close. At runtime the constructor subscribes to
 * notifications and to active-document changes, and Dispose removes both. Activation wires key
 * forwarding from the main form, and RunTask shows a progress control in a sticker window while
 * reporting to the tab progress.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Printing;
using System.Collections;
using System.IO;
using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.Notification;
using Quest.Toad.Settings;
using Quest.Toad.Plugin;
using Quest.Toad.Animation;
using Quest.Toad.Help;
using System.Text;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.ActionManagement;
using Quest.Toad.Processing;
using Quest.Toad.Gui.StickerWindow;
using Quest.Toad.Gui.StickerWindow.Animations;
using Quest.Toad.Processing.Callbacks;

namespace Quest.Toad.Gui
{
	/// <summary>
	/// Subclass this control to implement Toad modules.
	/// </summary>
	public class DocumentForm : UserControl, ITabProgress, IDocumentForm, IConnectionControl, IEditControl, IEditControlOpen, IConnectionEventSink, IHelpContext, IHasConnection
	{
	    public const string SqlTemplateFileName = "TOADSQLFILE.sql";
		#region Private data members
		/// <summary>
		/// Keys for the handlers kept in the inherited Events list; each custom event's add, remove
		/// and raise use the same key object, so reference identity links them.
		/// </summary>
		private static readonly object closedEvent = new object();
		private static readonly object activatedEvent = new object();
		private static readonly object statusChangedEvent = new object();
		private static readonly object connectionChangingEvent = new object();
		private static readonly object connectionChangedEvent = new object();
		private static readonly object connectionModifiedEvent = new object();

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool m_tabProgressVisible = false;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int m_tabProgressPercent = 0;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly TaskController m_taskController;

		protected HelpTopicProvider helpTopicProvider;
		public bool InitialTemplateNeeded;
		protected GlobalImageListManager globalImageListManager;
		private IContainer components;

		/// <summary>
		/// Shared by all instances: maps a runtime type's full name to the last number handed out,
		/// so each subclass numbers its untitled documents 1, 2, 3 independently of other
		/// subclasses.
		/// </summary>
		private static readonly Hashtable documentNumberTable = new Hashtable();

		private bool keyPreview;
		private bool canCut;
		private bool canCopy;
		private bool canPaste;
		private bool canDelete;
		private bool canSaveFile;
		private bool canSaveFileAs;
        private bool canUndo;
		private bool canRedo;
		private bool canFind;
		private bool canRefresh;
		private bool canSelectAll;
		private bool canPrint = true;
		private bool isModified;

		private string fileName;
		private string documentContext;
		private string filterForSave;
		private bool supportsFiles;

		private System.Guid id;
		/// <summary>
		/// Placeholder shown until a subclass sets Caption.
		/// </summary>
		private string caption = "Please set Caption property";
		private string documentAlias = "";
		private Guid guid = Guid.Empty;

		private IConnectMediator lastConnectMediator;
		private DocumentGroup.DocumentGroupEnum documentGroup;
		private bool hideWizardBar;
		private IConnection connection;

		/// <summary>
		/// -1 means no number has been assigned yet; DocumentNumber fills it in on first read.
		/// </summary>
		private int documentNumber = -1;
		#endregion
        #region TabProgress
        public TaskController TaskController
        {
            [DebuggerStepThrough]
            get { return m_taskController; }
        }

        /// <summary>
        /// The setter always invalidates the tab strip, so both showing and hiding the progress
        /// repaints the tab.
        /// </summary>
        public bool TabProgressVisible
        {
            [DebuggerStepThrough]
            get { return m_tabProgressVisible; }
            set
            {
                m_tabProgressVisible = value;
                InvalidateTab();
            }
        }

        /// <summary>
        /// A hidden progress value is only stored; when TabProgressVisible later turns on, its
        /// setter repaints with the stored percent.
        /// </summary>
        public int TabProgressPercent
        {
            [DebuggerStepThrough]
            get { return m_tabProgressPercent; }
            set
            {
                m_tabProgressPercent = value;
                if(TabProgressVisible) InvalidateTab();
            }
        }

        private void InvalidateTab()
        {
            Plugin.Plugin.MainForm.InvalidateTabStrip(this);
        }
        #endregion
        #region Layout and Size
        /// <summary>
        /// Outside design mode the base layout is not run inline but passed, with the original
        /// arguments, to Plugin.Plugin.BeginInvoke, which calls ActualLayout.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
		{
			if(Plugin.Plugin.InDesignMode)
			{
				base.OnLayout (e);
			}
			else
			{
				LayoutEventHandler handler = new LayoutEventHandler(ActualLayout);
				Plugin.Plugin.BeginInvoke(handler, null, e);
			}
		}

		private void ActualLayout(object sender, LayoutEventArgs args)
		{
			base.OnLayout(args);
		}

		/// <summary>
		/// Same deferral as OnLayout, but ActualChangeSize passes EventArgs.Empty instead of the
		/// original arguments.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			if(Plugin.Plugin.InDesignMode)
			{
				base.OnSizeChanged (e);
			}
			else
			{
				MethodInvoker handler = new MethodInvoker(ActualChangeSize);
				Plugin.Plugin.BeginInvoke(handler);
			}
		}

		private void ActualChangeSize()
		{
			base.OnSizeChanged(System.EventArgs.Empty);
		}
		#endregion

		#region Control close and activate event mediation
		/// <summary>
		/// When hosted, it calls the parent's public parameterless Close through reflection and
		/// does nothing more here. Without a parent, it raises Closed and then disposes, but only
		/// if the control is not yet disposed and CanClose allows it. CanClose may prompt to save.
		/// Handlers run before Dispose, so they still see a live control.
		/// </summary>
		public void Close()
		{
			if(Parent != null)
			{
				Parent.GetType().GetMethod("Close", Type.EmptyTypes).Invoke(Parent, new object[0]);
			}
			else
			{
				if(!IsDisposed)
				{
					if(CanClose)
					{
						EventHandler handler = (EventHandler) Events[closedEvent];
						if(handler != null)
							handler(this, System.EventArgs.Empty);

						Dispose();
					}
				}
			}
		}

		public event System.EventHandler Closed
		{
			add { Events.AddHandler(closedEvent, value); }
			remove { Events.RemoveHandler(closedEvent, value); }
		}

		/// <summary>
		/// Raises Closed with null arguments, skipping the CanClose prompt and the Dispose that
		/// Close performs.
		/// </summary>
		public void RaiseClosed()
		{
			EventHandler handler = (EventHandler) Events[closedEvent];
			if(handler != null)
				handler(this, null);
		}

		/// <summary>
		/// Raised by CurrentDocumentChangedEvent when this control becomes the active document.
		/// </summary>
		public event System.EventHandler Activated
		{
			add { Events.AddHandler(activatedEvent, value); }
			remove { Events.RemoveHandler(activatedEvent, value); }
		}
		#endregion

		#region KeyPreview for documents
		/// <summary>
		/// Indicate wether the document needs to subscribe to OnKeyDown and OnKeyUp events
		/// </summary>
		public bool KeyPreview
		{
			get { return keyPreview; }
			set
			{
				// A real change re-runs the active-document handler with the main form's current
				// document. Key forwarding is therefore attached or removed at once, not at the
				// next activation. If this control is active, Activated is also raised.
				if(keyPreview != value)
				{
					keyPreview = value;

					if(!Plugin.Plugin.InDesignMode)
					{
						CurrentDocumentChangedEvent(null,
							new EditControlEventArgs(Plugin.Plugin.MainForm.ActiveDocument, null));
					}
				}
			}
		}

		/// <summary>
		/// Forwards main-form keys to this control's OnKeyUp, so subclass overrides see them while
		/// KeyPreview is on.
		/// </summary>
		private void MainForm_KeyUp(object sender, KeyEventArgs e)
		{
			OnKeyUp(e);
		}

		private void MainForm_KeyDown(object sender, KeyEventArgs e)
		{
			OnKeyDown(e);
		}
		#endregion
		#region Notification events
		/// <summary>
		/// Subscribed in Setup. The handlers are always removed before being re-added, so repeated
		/// activations leave at most one subscription and a key is not delivered twice. Any other
		/// active document detaches forwarding from this instance.
		/// </summary>
		private void CurrentDocumentChangedEvent(object sender, EditControlEventArgs args)
		{
			Form mainForm = Plugin.Plugin.MainForm.GetForm();
			if(args.Control == this)
			{
				mainForm.KeyDown -= new KeyEventHandler(MainForm_KeyDown);
				mainForm.KeyUp -= new KeyEventHandler(MainForm_KeyUp);

				if(keyPreview)
				{
					mainForm.KeyDown += new KeyEventHandler(MainForm_KeyDown);
					mainForm.KeyUp += new KeyEventHandler(MainForm_KeyUp);
				}

				EventHandler handler = (EventHandler) Events[activatedEvent];
				if(handler != null)
					handler(this, System.EventArgs.Empty);
			}
			else
			{
				mainForm.KeyDown -= new KeyEventHandler(MainForm_KeyDown);
				mainForm.KeyUp -= new KeyEventHandler(MainForm_KeyUp);
			}
		}
		#endregion

		#region Edit flags that drive command status in status bar
		/// <summary>
		/// Each Can* setter raises StatusChanged only when the value actually changes, so setting
		/// the same value again notifies no one.
		/// </summary>
		[Category("Edit hooks")]
		[Description("Indicate whether cut to clipboard is currently available from this form.")]
		public virtual bool CanCut
		{
			get { return canCut; }
			set { if(canCut != value) { canCut = value; DoStatusChanged(); } }
		}

		[Category("Edit hooks")]
		[Description("Indicate wether copy to clipboard is currently available from this form.")]
		public virtual bool CanCopy
		{
			get { return canCopy; }
			set { if(canCopy != value) { canCopy = value; DoStatusChanged(); } }
		}

		[Category("Edit hooks")]
		[Description("Indicate wether paste from clipboard is currently available from this form.")]
		public virtual bool CanPaste
		{
			get { return canPaste; }
			set { if(canPaste != value) { canPaste = value; DoStatusChanged(); } }
		}

		[Category("Edit hooks")]
		[Description("Indicate whether paste from clipboard is currently available from this form.")]
		public virtual bool CanDelete
		{
			get { return canDelete; }
			set { if(canDelete != value) { canDelete = value; DoStatusChanged(); } }
		}

		[Category("Edit hooks")]
		[Description("Indicate whether save file is available from this form.")]
		public virtual bool CanSaveFile
		{
			get { return canSaveFile; }
			set { if(canSaveFile != value) { canSaveFile = value; DoStatusChanged(); } }
		}

		[Category("Edit hooks")]
		[Description("Indicate wether save file as is available from this form.")]
		public virtual bool CanSaveFileAs
		{
			get { return canSaveFileAs; }
			set { if(canSaveFileAs != value) { canSaveFileAs = value; DoStatusChanged(); } }
		}

		/// <summary>
		/// The file's last path segment wins, then the alias, then the localized "Untitled{0}" with
		/// DocumentNumber. Reaching that last case allocates a number for this instance.
		/// </summary>
		public virtual string ShortDisplayFileName
		{
			get
			{
				if(string.IsNullOrEmpty(FileName))
				{
					if(!string.IsNullOrEmpty(DocumentAlias))
						return DocumentAlias;

					return PluginImplementation.GetString(typeof(DocumentForm), "Untitled{0}", DocumentNumber);
				}

				return Path.GetFileName(FileName);
			}
		}

		/// <summary>
		/// Numbering is lazy and per type. If two instances of one subclass read it, they get 1 and
		/// 2 in order of first read, while another subclass starts again at 1. The number never
		/// changes afterwards.
		/// </summary>
		private int DocumentNumber
		{
			get
			{
				if(documentNumber == -1)
				{
					string fullTypeName = GetType().ToString();

					if(!documentNumberTable.ContainsKey(fullTypeName))
					{
						documentNumberTable.Add(fullTypeName, 0);
					}

					int i = (int) documentNumberTable[fullTypeName];
					documentNumberTable[fullTypeName] = ++i;
					documentNumber = i;
				}

				return documentNumber;
			}
		}

		/// <summary>
		/// This getter has side effects. When modified, it shows a Yes/No/Cancel dialog, and Yes
		/// runs PluginImplementation.SaveFile; a failed save counts as Cancel. Only Cancel returns
		/// false. If closing is allowed, IsModified is cleared, so a second read does not prompt
		/// again. Every read while modified shows the dialog.
		/// </summary>
		public virtual bool CanClose
		{
			get
			{
				bool result = !IsModified;

				if(!result)
				{
					String context = PluginImplementation.GetString(typeof(DocumentForm), "Save changes to {0}?", ShortDisplayFileName);

					DialogResult dr = ConfirmationForm.Show(
						ConfirmationButtons.OnlyYesNoCancel,
						SystemIcons.Question,
						PluginImplementation.GetString(typeof(DocumentForm), "Modified File"),
						context);

					if(dr == DialogResult.Yes)
						if(!PluginImplementation.SaveFile(this))
							dr = DialogResult.Cancel;

					result = dr != DialogResult.Cancel;
					IsModified = !result;
				}

				return result;
			}
		}

		[Category("Edit hooks")]
		[Description("Indicate wether undo is available from this form.")]
		public virtual bool CanUndo
		{
			get { return canUndo; }
			set { if(canUndo != value) { canUndo = value; DoStatusChanged(); } }
		}

		[Category("Edit hooks")]
		[Description("Indicate wether redo is available from this form.")]
		public virtual bool CanRedo
		{
			get { return canRedo; }
			set { if(canRedo != value) { canRedo = value; DoStatusChanged(); } }
		}

		[Category("Edit hooks")]
		[Description("Indicate wether find is supported from this form.")]
		public virtual bool CanFind
		{
			get { return canFind; }
			set { if(canFind != value) { canFind = value; DoStatusChanged(); } }
		}

		[Category("Edit hooks")]
		[Description("Indicate wether refresh is supported from this form.")]
		public virtual bool CanRefresh
		{
			get { return canRefresh; }
			set { if(canRefresh != value) { canRefresh = value; DoStatusChanged(); } }
		}

		[Category("Edit hooks")]
		[Description("Indicate wether select all is supported from this form.")]
		public virtual bool CanSelectAll
		{
			get { return canSelectAll; }
			set { if(canSelectAll != value) { canSelectAll = value; DoStatusChanged(); } }
		}

		[Category("Edit hooks")]
		[Description("Indicate whether print is supported from this form.")]
		public virtual bool CanPrint
		{
			get { return canPrint; }
			set { if(canPrint != value) { canPrint = value; DoStatusChanged(); } }
		}

		/// <summary>
		/// False by default; a subclass overrides this to enable DoRename.
		/// </summary>
		public virtual bool CanRename
		{
			get { return false; }
		}

		[Category("Edit hooks")]
		[Description("Indicate whether the form contains modified data.")]
		public virtual bool IsModified
		{
			get { return isModified; }
			set { if(isModified != value) { isModified = value; DoStatusChanged(); } }
		}

		[Category("Edit hooks")]
		[Description("File name of currently loaded file.")]
		public virtual string FileName
		{
			get { return fileName; }
			// File name and document context are kept exclusive. A non-null name clears the
			// context field directly, so only one StatusChanged is raised. Assigning null leaves
			// the context untouched.
			set
			{
				if(fileName != value)
				{
					fileName = value;

                    if(fileName != null)
                        documentContext = null;

                    DoStatusChanged();
				}
			}
		}

		[Category("Edit hooks")]
		[Description("Last write time of currently loaded file.")]
		[ReadOnly(true)]
		public virtual DateTime LastWriteTime
		{
			get
			{
				// DateTime.MinValue when no file exists at that path, including a null file name,
				// for which File.Exists returns false.
				if(File.Exists(fileName))
					return File.GetLastWriteTime(fileName);

				return DateTime.MinValue;
			}
		}

		[Category("Edit hooks")]
		[Description("Alternate context of the document")]
		public virtual string DocumentContext
		{
			get { return documentContext; }
			// Mirror of FileName: a non-null context clears the file name field without raising a
			// second notification.
			set
			{
				if(documentContext != value)
				{
					documentContext = value;
					
					if(documentContext != null)
						fileName = null;

					DoStatusChanged();
				}
			}
		}

		[Category("Edit hooks")]
		[Description("Filter to use in save dialog when saving this form.")]
		public virtual string FilterForSave
		{
			get { return filterForSave; }
			// Unlike the other hooks, this raises no StatusChanged.
			set { if(filterForSave != value) { filterForSave = value; } }
		}

		public virtual bool Passthrough { get { return false; } }
		#endregion

		#region Document wide events and editflag handlling methods
		/// <summary>
		/// No-op hooks; a subclass overrides those whose Can* flag it turns on.
		/// </summary>
		public virtual void UpdateStatus() {}
		public virtual void DoCut() {}
		public virtual void DoCopy() {}
		public virtual void DoPaste() {}
		public virtual void DoDelete() {}
		public virtual void DoRename() {}
		public virtual void DoFileOpen(string file) {}
		public virtual void DoFileSave(string file) {}

		/// <summary>
		/// By default Save As writes through DoFileSave with the chosen name.
		/// </summary>
		public virtual void DoFileSaveAs(string file)
		{
			DoFileSave(file);
		}

		public virtual void DoUndo() {}
		public virtual void DoRedo() {}
		public virtual void DoFind() {}
		public virtual void DoFindNext() {}
		public virtual void DoRefresh() {}
		public virtual void DoSelectAll() {}
		public virtual void DoPrint(bool prompt) {}
		public virtual void DoPrintPreview() {}

		public virtual PrintDocument GetPrintDocument()
		{
			// This will capture the whole form.
			this.Update();
			// The Update call above flushes pending painting, so the captured image matches what
			// is on screen.
			Image image = Quest.Toad.Animation.Gdi.ControlToImage(this);
			return PrintServices.GetPrintDocument(image,true);
		}

		public virtual void DoPageSetup()
		{
			PrintServices.InvokePageSetupDialog();
		}

		public event System.EventHandler StatusChanged
		{
			add { Events.AddHandler(statusChangedEvent, value); }
			remove { Events.RemoveHandler(statusChangedEvent, value); }
		}

		/// <summary>
		/// Raised by every edit-flag setter on a real change, always with null event arguments.
		/// </summary>
		public void DoStatusChanged()
		{
			EventHandler handler = (EventHandler) Events[statusChangedEvent];
			if(handler != null)
				handler(this, null);
		}
		#endregion

		#region Class factory methods
		public static DocumentForm CreateDocument(Type type, IConnection connection)
		{
			return CreateDocument(type, connection, false);
		}

		public static DocumentForm CreateDocument(ActionEntry entry)
		{
			return CreateDocument(entry, Plugin.Plugin.CurrentConnection);
		}

		/// <summary>
		/// IsSubclassOf excludes DocumentForm itself, so only derived types are created; any other
		/// type or null returns null. Activator needs a public parameterless constructor. The
		/// connection is assigned after construction, so when it differs from the one picked in the
		/// constructor, ConnectionChanging subscribers can veto it. The document is then added to
		/// the main form.
		/// </summary>
		public static DocumentForm CreateDocument(Type type, IConnection connection, bool withInitialTemplate)
		{
			if(type != null && type.IsSubclassOf(typeof(Quest.Toad.Gui.DocumentForm)))
			{
				DocumentForm result = (DocumentForm) Activator.CreateInstance(type);
				result.Connection = connection;
				result.InitialTemplateNeeded = withInitialTemplate;
				Plugin.Plugin.MainForm.AddDocument(result);
				return result;
			}
			return null;
		}

		/// <summary>
		/// Uses the current connection and skips the single-instance check in
		/// CreateDocument(ActionEntry, IConnection).
		/// </summary>
		public static DocumentForm CreateDocumentWithInitialTemplate(ActionEntry entry)
		{
			return CreateDocument(entry.Invoker.ActionType, Plugin.Plugin.CurrentConnection, true);
		}


		/// <summary>
		/// For entries that disallow several documents, an open document with the same Guid is
		/// activated and returned, and the connection argument is ignored. Otherwise a new document
		/// of the entry's action type is created.
		/// </summary>
		public static DocumentForm CreateDocument(ActionEntry entry, IConnection connection)
		{
			if(!entry.AllowMultipleDocs)
			{
				foreach(DocumentForm form in Plugin.Plugin.MainForm.Documents)
				{
					if(form.Guid == entry.Guid)
					{
						Plugin.Plugin.MainForm.ActiveDocument = form;
						return form;
					}
				}
			}

			return CreateDocument(entry.Invoker.ActionType, connection);
		}
		#endregion

		#region Constructor
		public DocumentForm()
			: this(null)
		{
		}

		/// <summary>
		/// InitializeComponent always runs, but the rest only runs at runtime or in unit tests. In
		/// design mode the task and sticker controllers stay null. A null conn falls back to the
		/// current connection. It is stored in the field directly, so no change events fire during
		/// construction.
		/// </summary>
		public DocumentForm(IConnection conn)
		{
			// This call is required by the Windows.Forms Designer.
		    InitializeComponent();

		    if(!Plugin.Plugin.InDesignMode || Plugin.Plugin.UnitTesting)
				{
		        this.connection = conn ?? Plugin.Plugin.CurrentConnection;
				  
                m_taskController = new DocumentFormTaskController(this);
                
				  m_stickerController = Plugin.Plugin.MainForm.GenerateStickerWindowController(this);

            Setup();
			}
		}
		#endregion
		#region Events

		public event ConnectionChangingEventHandler ConnectionChanging
		{
			add { Events.AddHandler(connectionChangingEvent, value); }
			remove { Events.RemoveHandler(connectionChangingEvent, value); }
		}

		public event ConnectionChangedEventHandler ConnectionChanged
		{
			add { Events.AddHandler(connectionChangedEvent, value); }
			remove { Events.RemoveHandler(connectionChangedEvent, value); }
		}

		public event EventHandler ConnectionModified
		{
			add { Events.AddHandler(connectionModifiedEvent, value); }
			remove { Events.RemoveHandler(connectionModifiedEvent, value); }
		}
		#endregion

		#region Event raisers

		/// <summary>
		/// Raised only when called; nothing in this class calls it.
		/// </summary>
		public void RaiseConnectionModified()
		{
			EventHandler handler = (EventHandler)Events[connectionModifiedEvent];
			if (handler != null)
				handler(this, null);
		}

		#endregion

		#region Public properties

		public virtual bool CurrentConnectionDocument
		{
			get { return true; }
		}

		public bool SupportsFiles
		{
			get { return supportsFiles; }
			set { supportsFiles = value; }
		}
		#endregion
		#region IConnectionControl Members
		/// <summary>
		/// Lazily created per instance and never changes. It is separate from Guid, the settable
		/// module identity that CreateDocument compares.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Guid Id
		{
			get
			{
				if (id == Guid.Empty)
				{
					id = Guid.NewGuid();
				}

				return id;
			}
		}

		public System.Guid Guid
		{
			get { return guid; } set { guid = value; }
		}

		public int? ImageIndex { get; set; }

		[Localizable(true)]
		[Description("Base name of the caption of the module.")]
		public virtual string Caption { get { return caption; } set { caption = value; } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public virtual IConnection Connection
		{
			get
			{
				return connection;
			}

			// Assigning the same reference does nothing. Otherwise ConnectionChanging subscribers
			// are asked first, and a veto keeps the old connection. A non-null old connection's
			// ConnectOptions are remembered in lastConnectMediator; replacing a null connection
			// keeps the earlier mediator. ConnectionChanged then reports the new value, which may
			// be null.
			set
				{
				if (connection != value)
				{
					if (!RaiseConnectionChanging(value))
							return;

					if(connection != null)
							lastConnectMediator = connection.ConnectOptions;

					connection = value;
					RaiseConnectionChanged(connection);
				}
			}
		}

		public IConnectMediator LastConnectMediator
		{
			get { return lastConnectMediator; }
		}

		/// <summary>
		/// All subscribers share one args object, so the CanChange value left after the last
		/// handler decides. With no subscribers the change is allowed.
		/// </summary>
		protected bool RaiseConnectionChanging(IConnection newConnection)
		{
			ConnectionChangingEventHandler changingHandler = (ConnectionChangingEventHandler)Events[connectionChangingEvent];

			if (changingHandler != null)
			{
				ConnectionChangingEventArgs args = new ConnectionChangingEventArgs(newConnection);
				changingHandler(this, args);
				if (!args.CanChange){
					return false;
				}
			}

			return true;
		}

		protected void RaiseConnectionChanged(IConnection connection)
		{
			ConnectionChangedEventHandler connectionChangedHandler = (ConnectionChangedEventHandler)Events[connectionChangedEvent];
			if (connectionChangedHandler != null)
			{
				connectionChangedHandler(this, new ConnectionEventArgs(connection));
			}
		}

		[Description("Group this document belongs to.")]
		public DocumentGroup.DocumentGroupEnum DocumentGroup
		{
			get
			{
				return documentGroup;
			}

			set
			{
				documentGroup = value;
			}
		}

		[Description("Hide the document's wizard tool bar. (Only meaningful when document grouping is enabled.)")]
		public bool HideWizardBar
		{
			get
			{
				return hideWizardBar;
			}

			set
			{
				hideWizardBar = value;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool Heterogeneous
		{
			get
			{
				IConnection c = Connection;
				return c != null && c.Capabilities.Heterogeneous;
			}
		}

		public virtual bool CanHandle(IConnection connection)
		{
			return true;
		}

		/// <summary>
		/// By default the UI check is the same as CanHandle.
		/// </summary>
		public virtual bool CanHandleUI(IConnection connection)
		{
			return CanHandle(connection);
		}

		public virtual string ModuleCaption()
		{
			return Caption;
		}

		public virtual string DocumentTitle()
		{
			return buildCaption(false);
		}

		/// <summary>
		/// The title comes first, then connection and category lines when a connection exists. A
		/// preview line is added only when DocumentPreview returns non-empty text.
		/// </summary>
		public virtual string DocumentHint()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(DocumentTitle());
			if (Connection != null)
			{
				sb.Append(Environment.NewLine);
				sb.Append(
					PluginImplementation.GetString(typeof(DocumentForm), "Connection: {0}",Connection.Name));
				if (Connection.ConnectOptions.Category != null)
				{
					sb.Append(Environment.NewLine);
					sb.Append(
						PluginImplementation.GetString(typeof(DocumentForm), "Category: {0}", Connection.ConnectOptions.Category.Name));
				}
			}
			string DocPreview = DocumentPreview();
			if (!string.IsNullOrEmpty(DocPreview))
			{
				sb.Append(Environment.NewLine);
				sb.Append("Preview: ");
				sb.Append(DocPreview);
			}
			return sb.ToString();
		}

		public string DocumentAlias
		{
			get { return documentAlias; }
			set { documentAlias = value; }
		}

		public virtual string DocumentCaption()
		{
			return buildCaption(true);
		}

		/// <summary>
		/// The modifier "*" is appended only when a context or file part is present; a document
		/// with neither returns the bare module caption even when modified. With the connection
		/// setting on, DescriptionShort prefixes the caption when the connection's name equals
		/// DescriptionLong, otherwise the name does. A non-empty context wins over any file. For
		/// example, module "Editor" and file C:\a\b.sql, modified, give "Editor b.sql*" in short
		/// form and "Editor C:\a\b.sql*" in the long form.
		/// </summary>
		private string buildCaption(bool shortForm)
		{
			string module = "";
			String modifier = "";

			if (IsModified)
			{
				modifier = "*";
			}

			string moduleCaption = ModuleCaption();

			object getSetting = ModuleSettings.GetSetting(null, "ShowConnectionInfoOnDocumentTabs");
			bool showConnection = (bool)getSetting;

			if (showConnection && Connection != null)
			{
				if (Connection.ConnectOptions.Name == Connection.ConnectOptions.DescriptionLong )
				{
					moduleCaption = Connection.ConnectOptions.DescriptionShort + " " + moduleCaption;
				}
				else
				{
					moduleCaption = Connection.ConnectOptions.Name + " " + moduleCaption;
				}
			}

			if(!string.IsNullOrEmpty(DocumentContext))
			{
				return ConcatCaption(moduleCaption,DocumentContext, modifier);
			}

			if(SupportsFiles || FileName != null)
			{
				try
				{
					// The short form is used only when SupportsFiles is set; a file name on a
					// non-file document shows its full path.
					if(shortForm && SupportsFiles)
					{
						module = Path.GetFileName(FileName);
					}
					else
					{
						module = FileName;
					}
				}
				catch(ArgumentException)
				{
					module = FileName;
				}

				if(string.IsNullOrEmpty(module))
				{
					module = !string.IsNullOrEmpty(DocumentAlias) ? DocumentAlias : PluginImplementation.GetString(typeof(DocumentForm), "Untitled{0}", DocumentNumber);

				}
				return ConcatCaption(moduleCaption,module, modifier);
			}

			return moduleCaption;
		}

		/// <summary>
		/// An empty module caption drops the leading space: ("", "b.sql", "*") gives "b.sql*".
		/// </summary>
		private static string ConcatCaption(string moduleCaption, string fileName, string modifier)
		{
			return string.Format(string.IsNullOrEmpty(moduleCaption) ? "{1}{2}" : "{0} {1}{2}", moduleCaption, fileName, modifier);
		}

		/// <summary>
		/// Returning empty text leaves the preview line out of DocumentHint.
		/// </summary>
		public virtual string DocumentPreview()
		{
			return "";
		}

		#endregion
		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DocumentForm));
			this.helpTopicProvider = new Quest.Toad.Controls.HelpTopicProvider(this.components);
			this.globalImageListManager = new Quest.Toad.Controls.GlobalImageListManager(this.components);
			this.SuspendLayout();
			// 
			// helpTopicProvider
			// 
			this.helpTopicProvider.SetHelpFile(this, "");
			this.helpTopicProvider.SetHelpTopic(this, "");
			// 
			// DocumentForm
			// 
			this.Name = "DocumentForm";
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);
		}
		#endregion
		#region Constructor implementation
		/// <summary>
		/// Called only at runtime or in unit tests; Dispose reverses both registrations.
		/// </summary>
		private void Setup()
		{
			BackColor = SystemColors.Control;
			Plugin.Plugin.AddNotificationSubscriber(this);

			PluginImplementation.CurrentDocumentEventFetch(true,
				new CurrentDocumentChangedHandler(CurrentDocumentChangedEvent));
		}
		#endregion
		#region Disposal
		/// <summary>
		/// Removing the key handlers is harmless even if they were never added, since removing an
		/// unsubscribed delegate does nothing.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(Plugin.Plugin.MainForm != null)
				{
					Form mainForm = Plugin.Plugin.MainForm.GetForm();
					mainForm.KeyDown -= new KeyEventHandler(MainForm_KeyDown);
					mainForm.KeyUp -= new KeyEventHandler(MainForm_KeyUp);
				}

				PluginImplementation.CurrentDocumentEventFetch(false,
					new CurrentDocumentChangedHandler(CurrentDocumentChangedEvent));

				Plugin.Plugin.RemoveNotificationSubscriber(this);
			}
			base.Dispose(disposing);
		}
		#endregion
		#region IConnectionEventSink subscriber stubs
		public virtual void ConnectionCreatedHandler(object sender, ConnectionEventArgs e)
		{
		}

		public void ReleaseConnectionLocksHandler(object sender, ConnectionEventArgs args)
		{
		}

		/// <summary>
		/// Only a document with no connection adopts the new one, and only if CanHandle accepts it;
		/// an existing connection is never replaced here.
		/// </summary>
		public virtual void ConnectionChangedHandler(object sender, ConnectionEventArgs e)
		{
			if(connection == null && CanHandle(e.Connection))
			{
				Connection = e.Connection;
				Plugin.Plugin.MainForm.UpdateEditControlCaption(this);
			}
		}

		public virtual void ConnectionClosingHandler(object sender, ConnectionClosingEventArgs e)
		{
		}

		/// <summary>
		/// Cleared only when the closed connection is this document's own, by reference. The
		/// assignment goes through the Connection setter, so ConnectionChanging subscribers can
		/// veto it. The caption is refreshed in every case.
		/// </summary>
		public virtual void ConnectionClosedHandler(object sender, ConnectionEventArgs e)
		{
            if (ReferenceEquals(e.Connection, connection))
				Connection = null;

			Plugin.Plugin.MainForm.UpdateEditControlCaption(this);
		}
		#endregion
        #region Help context implementation
		public virtual bool InvokeContextHelp()
		{
			// returns true if someone invokes help, false otherwise
			// i.e. the code returns true if the form itself is handling
			// help context invokation (will always be overridden, usually)
			return false;
		}

		/// <summary>
		/// Walks from the active control up its parents until a non-empty topic is found, stopping
		/// at this control. For example, a text box with no topic inside a panel whose topic is "X"
		/// gives "X".
		/// </summary>
		public string HelpContext()
		{
			Control c = Plugin.Plugin.GetActiveControl(this);

			if (c == null)
				return helpTopicProvider.GetHelpTopic(this);

			string fileName = helpTopicProvider.GetHelpTopic(c);

			while (fileName.Length == 0 && c.Parent != null && !ReferenceEquals(c, this))
			{
				c = c.Parent; 
				fileName = helpTopicProvider.GetHelpTopic(c);
			}

			return fileName;
		}

		/// <summary>
		/// Unlike HelpContext, this walk does not stop at this control and can continue into its
		/// containers.
		/// </summary>
		public string HelpFile()
		{
			Control c = Plugin.Plugin.GetActiveControl(this);

			if (c == null)
				return helpTopicProvider.GetHelpFile(this);

			string fileName = helpTopicProvider.GetHelpFile(c);

			while (fileName.Length == 0 && c.Parent != null)
			{
				c = c.Parent;
				fileName = helpTopicProvider.GetHelpFile(c);
			}

			return fileName;
		}
		#endregion
		#region Var Definitions
        /// <summary>
        /// Null in design mode, where the constructor skips creating it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly IStickerWindowController m_stickerController;

	    public IStickerWindowController StickerWindow { [DebuggerStepThrough] get { return m_stickerController; } }

        /// <summary>
        /// Every RunTask overload ends in the four-argument version. A missing window config
        /// becomes ms_defaultRunTaskConfig, and a missing close action becomes null.
        /// </summary>
        public void RunTask(Action<IProcessControlCallBack> runAction)
        {
            RunTask(runAction, (Action<DialogResult>) null, (ProcessControlConfig) null);
        }

        public void RunTask(Action<IProcessControlCallBack> runAction, ProcessControlConfig config)
        {
            RunTask(runAction, config, ms_defaultRunTaskConfig);
        }

        public void RunTask(Action<IProcessControlCallBack> runAction, ProcessControlConfig config, StickerWindowConfig windowConfig)
        {
            RunTask(runAction, null, config, windowConfig);
        }

        public void RunTask(Action<IProcessControlCallBack> runAction, Action<DialogResult> closeAction)
        {
            RunTask(runAction, closeAction, null);
        }

        public void RunTask(Action<IProcessControlCallBack> runAction, Action<DialogResult> closeAction, ProcessControlConfig config)
        {
            RunTask(runAction, closeAction, config, ms_defaultRunTaskConfig);
        }

        /// <summary>
        /// A null runAction throws, and a null config becomes ProcessControlConfig.Default. The
        /// process control is shown in the sticker window, whose open callback starts it. The
        /// parameter callback begins a task on TaskController with the cancel flags from config.
        /// runAction then gets a callback combining the process control's and the task
        /// controller's. Closing the window ends the task before closeAction receives the control's
        /// DialogResult.
        /// </summary>
        public void RunTask(Action<IProcessControlCallBack> runAction, Action<DialogResult> closeAction, ProcessControlConfig config, StickerWindowConfig windowConfig)
        {
            if (ReferenceEquals(runAction, null)) throw new ArgumentNullException("runAction");

            config = config ?? ProcessControlConfig.Default;
            IProcessControl processControl = Plugin.Plugin.MainForm.GenerateProcessControl();
            processControl.Initialize(ProcessControlViews.ProgressView, config);

            processControl.InitializeParams(null, callback =>
                {
                    TaskConfig taskConfig = TaskConfig.None;
                    if (config.RealCanCancel) taskConfig |= TaskConfig.CanCancel;
                    if (config.RealWaitCancelationPending) taskConfig |= TaskConfig.WaitCancelationPending;

                    IProcessControlCallBack taskControllerCallback = TaskController.BeginTask(taskConfig);

                    ProcessControlMultiCallBack globalCallback = new ProcessControlMultiCallBack(callback, taskControllerCallback);
                    runAction(globalCallback);
                });

            StickerWindow.Show<Control>((Control) processControl, windowConfig.Resolve(ms_defaultRunTaskConfig),
                control =>
                    {
                        ((IProcessControl) control).Run();
                    }, (control, closeState) =>
                        {
                            TaskController.EndTask();
                            if (ReferenceEquals(closeAction, null)) return;

                            closeAction(((IProcessControl) control).DialogResult);
                        });
        }

        /// <summary>
        /// The default task window disables its parent and has no caption. It is bordered, fixed in
        /// size and position, and centered. It animates open from the mouse location and closes
        /// toward the parent's bottom-right corner.
        /// </summary>
        private static readonly StickerWindowConfig ms_defaultRunTaskConfig = new StickerWindowConfig
        {
            DisableParent = DefaultBoolean.True,
            Caption = new CaptionConfig
            {
                ShowCaption = DefaultBoolean.False
            },

            ShowBorder = DefaultBoolean.True,
            Sizable = DefaultBoolean.False,
            Movable = DefaultBoolean.False,

            AnimationOpen = new AnimationConfig
            {
                LocationEffect = AnimationLocationEffect.LineMove,
                SizeEffect = AnimationSizeEffect.LeftTopToRightBottom,
                Point = AnimationPoint.MouseLocation
            },

            AnimationClose = new AnimationConfig
            {
                LocationEffect = AnimationLocationEffect.LineMove,
                SizeEffect = AnimationSizeEffect.RightBottomToLeftTop,
                Point = AnimationPoint.ParentBottomRightCorner
            },

            VAlign = VAlignment.Center,
            HAlign = HAlignment.Center,
        };
		#endregion

    }
}
