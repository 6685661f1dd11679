/*
 * A document form that shows object viewer controls and, when created as following, becomes the
 * active object palette's default viewer and mirrors that palette's connection. It subscribes to
 * the main form's refresh button when initialised and unsubscribes in Dispose. Refresh is sent to
 * the palette only when this document is active and the current edit control cannot refresh
 * itself. The connection is read from the palette, then from the first child IDov, then from the
 * global connection. Setting a connection requires every child IChangeConnection to accept it, and
 * setting null closes the form.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Security.Permissions;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;

using Quest.Toad.Gui;
using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.Toad.Dov;
using Quest.Toad.Util;
using Quest.Toad.ActionManagement;
using Quest.Toad.Notification;

namespace Quest.Toad.DatabaseBrowser
{
	public sealed class ObjectViewerForm : ActionDocument, ILazyIdleEventSink, IFocusEventSink
	{
		public ObjectViewerForm()
		{
			InitializeObjectViewerForm(true);
		}
		
		public ObjectViewerForm(bool attachObjectPalette)
		{
			InitializeObjectViewerForm(attachObjectPalette);
		}

		/// <summary>
		/// Used by both constructors. Dispose later removes the refresh handler with a new delegate
		/// for the same method, which matches this subscription.
		/// </summary>
		public void InitializeObjectViewerForm(bool attachObjectPalette)
		{
			following = attachObjectPalette;

			InitializeComponent();

			DocumentGroup = Gui.DocumentGroup.DocumentGroupEnum.Connection;
			Guid = new Guid("D8C4EEBF-9563-4062-AEA8-06F4F0B95A0F");
			(Global.MainForm.RefreshButton).ItemClick += new ItemClickEventHandler(RefreshButton_ItemClick);
		}

		private void RefreshButton_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (Global.MainForm.ActiveDocument == this)
			{
				IEditControl control = Global.MainForm.CurrentEditControl;
				if (control == null || !control.CanRefresh)
				{
					if (ObjectPaletteControl.ActivePalette != null)
						ObjectPaletteControl.ActivePalette.DoRefresh();
				}
			}
		}

		private string moduleCaption;
		/// <summary>
		/// The localized caption is loaded once and cached unless SetModuleCaption replaces it.
		/// </summary>
		public override string ModuleCaption()
		{
			if (moduleCaption == null)
			{
				moduleCaption = Global.GetString(typeof(ObjectViewerForm), "Viewer");
			}
			return moduleCaption;
		}

		/// <summary>
		/// Returns true only when the caption actually changes. The comparison goes through
		/// ModuleCaption, so the default caption is loaded first.
		/// </summary>
		public bool SetModuleCaption(string sModuleCaption)
		{
			bool bnChanged = false;
			string sModuleCaptionCurrent = ModuleCaption();
			if (sModuleCaption != sModuleCaptionCurrent) {
				moduleCaption = sModuleCaption;
				bnChanged = true;
			}
			return bnChanged;
		}

		private const bool CanHandleConnectionOnDefault = true;
		private bool canHandle = CanHandleConnectionOnDefault;
		public override bool CanHandle(IConnection connection)
		{
			return this.canHandle;
		}

		private bool following;
		public override IConnection Connection
		{
			get
			{
				ObjectPaletteControl palette = ObjectPaletteControl.ActivePalette;
				if(palette != null && palette.DefaultObjectViewer == this)
				{
					// Removing before adding leaves exactly one subscription, however often the
					// getter runs.
					palette.ConnectionChanged -= activePalette_ConnectionChanged;
					palette.ConnectionChanged += activePalette_ConnectionChanged;
					return palette.Connection;
				}

				foreach(Control ctrl in Controls)
				{
					IDov dov = ctrl as IDov;
					// The first IDov child decides the result. If its Trl is null the result is
					// null, not the global connection.
					if(dov != null)
						return dov.Trl == null ? null : dov.Trl.Connection;
				}
				return Global.CurrentConnection;
			}
			set
			{
				// Two passes: every child must accept the new connection before any child is
				// changed, so a refusal leaves all controls untouched.
				if(value != null)
				{
					bool bnCanChangeConnection = true;
					foreach (Control ctrl in Controls)
					{
						IChangeConnection changeConnection = ctrl as IChangeConnection;
						if (changeConnection != null)
						{
							if (changeConnection.TestAcceptabilityConnection(value, true) == false)
							{
								bnCanChangeConnection = false;
								break;
							}
						}
					}
					if (bnCanChangeConnection)
					{
						foreach (Control ctrl in Controls)
						{
							IChangeConnection changeConnection = ctrl as IChangeConnection;
							if (changeConnection != null)
							{
								changeConnection.Connection = value;
							}
						}
						Global.CurrentConnection = (Connection)value;
					}
				}
				else
				{
					// A null connection is passed to the base class and the form is then closed.
					base.Connection = (Connection) value;
					Close();
				}

			}
		}

		/// <summary>
		/// Null restores the default (true). The previous value is returned so that callers can
		/// restore it.
		/// </summary>
		public bool SetCanHandleConnection(bool? bnCanHandle = null)
		{
			bool bnPrevCanHandle = canHandle;
			this.canHandle = bnCanHandle ?? CanHandleConnectionOnDefault;
			return bnPrevCanHandle;
		}

		private void activePalette_ConnectionChanged(object sender, ConnectionEventArgs e)
		{
			RaiseConnectionChanged(Connection);
		}

        public ITrl Trl { get; set; }

		public static ObjectViewerForm ShowTrl(ITrl trl)
		{
			return ObjectPaletteControl.OpenExternalDov(null, new[]{trl}, null);
		}

		#region Component Designer generated code
		private System.ComponentModel.Container components;
		#endregion

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ObjectViewerForm));
			this.SuspendLayout();
			// 
			// this
			// 
			this.Caption = null;
			this.helpTopicProvider.SetHelpFile(this, "");
			this.helpTopicProvider.SetHelpTopic(this, "");
			this.Name = "ObjectViewerForm";
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);

		}

		public override bool Passthrough {
			get { return true; }
		}

		public static BarItem CreateAnalystToolbar(UIActionEntry entry, BarManager manager) {
			BarButtonItem item = new BarButtonItem(manager, "Explore DB");
			item.ItemClick += delegate (object sender, ItemClickEventArgs e) {
				DocumentForm.CreateDocument(typeof(ObjectViewerForm), (IConnection) Global.CurrentConnection);
			};
			return item;
		}
		
		public void CurrentControlChanged(object sender, EditControlEventArgs args) {
			// suppressed
		}

        public void CurrentDocumentChanged(object sender, EditControlEventArgs args) {
			if (following) {
				ObjectPaletteControl palette = ObjectPaletteControl.ActivePalette;
				if (palette != null) {
					// When another document becomes current, this viewer stops listening to the
					// palette. When this one becomes current, it takes over as default viewer and
					// pushes its Trl to the palette first, while DefaultObjectViewer is null.
					if (palette.DefaultObjectViewer == this && args.Control != this) {
						palette.ConnectionChanged -= activePalette_ConnectionChanged;
					} else if (palette.DefaultObjectViewer != this && args.Control == this) {
						palette.DefaultObjectViewer = null;
						if(Trl != null)
							palette.SetActiveTrl(Trl);
						palette.DefaultObjectViewer = this;
						palette.ConnectionChanged -= activePalette_ConnectionChanged;
						palette.ConnectionChanged += activePalette_ConnectionChanged;
					}
				}
			}
		}

		public void ApplicationActivated(object sender, EventArgs args) {
			// suppressed
		}

		/// <summary>
		/// Re-enables the shared refresh button whenever this document is the active one.
		/// </summary>
		public void LazyIdle(object sender, EventArgs args) {
			if (Global.MainForm.RefreshButton.Enabled == false) {
				if (Global.MainForm.ActiveDocument == this) {
					Global.MainForm.RefreshButton.Enabled = true;
				}
			}
		}
				
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				(Global.MainForm.RefreshButton).ItemClick -= new ItemClickEventHandler(RefreshButton_ItemClick);
				ObjectPaletteControl palette = ObjectPaletteControl.ActivePalette;
				if (palette != null && palette.DefaultObjectViewer == this) {
					palette.ConnectionChanged -= activePalette_ConnectionChanged;
				}
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
	}
}
