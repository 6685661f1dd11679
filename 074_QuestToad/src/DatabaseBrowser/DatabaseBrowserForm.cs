/*
 * A document window with an object palette and a splitter, plus a panel that fills the remaining
 * space and receives the palette's object views. Captions follow the document's connection, and
 * the window closes when the connection becomes null or is missing at load. All history members
 * forward to the palette, which lets ActionHistoryItem drive its back and forward navigation. An
 * item-count bar item is published through GetBarItems and refreshed from the palette in LazyIdle
 * while this is the active document.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using Quest.Toad.ActionManagement;
using Quest.Toad.Dov;
using Quest.Toad.Gui;
using Quest.Toad.Notification;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.WebBrowser;

using DevExpress.XtraBars;

namespace Quest.Toad.DatabaseBrowser
{
	public class DatabaseBrowserForm : ActionDocument, ILazyIdleEventSink, IBarPublisher, IHistoryControl
	{
		ObjectPaletteControl objectPalette;
		private Splitter splitter;
		private Panel objectViewer;
		private string documentCaption = null;
		private string moduleCaption = null;

	    private DevExpress.XtraBars.BarStaticItem itemCount;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private Container components = null;

		/// <summary>
		/// The handler attached to the main form's global refresh button here is detached again in
		/// Dispose.
		/// </summary>
		public DatabaseBrowserForm()
		{
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DatabaseBrowserForm));
			objectPalette = CreateObjectPalette();
			this.splitter = new System.Windows.Forms.Splitter();
			this.SuspendLayout();
			// 
			// objectPalette
			// 
            resources.ApplyResources(this.objectPalette, "objectPalette");
			this.objectPalette.Name = "objectPalette";
			// 
			// splitter
			// 
            resources.ApplyResources(this.splitter, "splitter");
			this.splitter.Name = "splitter";
			this.splitter.TabStop = false;
			// 
			// DatabaseBrowserForm
			// 
			this.Controls.Add(this.splitter);
			this.Controls.Add(this.objectPalette);
			this.helpTopicProvider.SetHelpTopic(this, "Database_Browser\\Object_Explorer.htm");
			this.Name = "DatabaseBrowserForm";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.DatabaseBrowserForm_Load);
			// The palette is moved to index 0 and then the splitter is, leaving the splitter first
			// and the palette second. WinForms docks higher indexes first, so the palette claims
			// its edge before the splitter.
			this.Controls.SetChildIndex(this.objectPalette, 0);
			this.Controls.SetChildIndex(this.splitter, 0);
            this.Guid = new System.Guid("D8C4EEBF-9563-4062-AEA8-06F4F0B95A0F");

			// now create the object viewer panel
			objectViewer = new Panel();
			objectViewer.Parent = this;
			objectViewer.Dock   = DockStyle.Fill;
			// BringToFront puts the Fill panel at index 0. It is therefore docked last and takes
			// only the space the palette and splitter leave.
			objectViewer.BringToFront();

			objectPalette.BrowserForm = this;
			objectPalette.DisplayColumnList = false;
			objectPalette.DefaultObjectViewer = objectViewer;

			this.splitter.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.SplitterMoved);
			this.Resize += new EventHandler(ResizeCallback);

			this.ConnectionChanged += new ConnectionChangedEventHandler(DatabaseBrowserForm_ConnectionChanged);
			this.ConnectionModified += new EventHandler(DatabaseBrowserForm_ConnectionModified);

			Global.MainForm.RefreshButton.ItemClick+= new ItemClickEventHandler(RefreshButton_ItemClick);

		    itemCount = new BarStaticItem();

			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Called from the base constructor before any other setup. An override runs before the
		/// derived constructor body, so it must not rely on state that body sets.
		/// </summary>
		protected virtual ObjectPaletteControl CreateObjectPalette()
		{
			return new ObjectPaletteControl();
		}
		
		/// <summary>
		/// Returns null until SetDocumentCaptions has run for a non-null connection.
		/// </summary>
		public override string DocumentCaption()
		{
			if(Connection == null) {
				return Global.GetString(typeof(DatabaseBrowserForm), "Not connected");
			}

			return documentCaption;
		}
		public override string ModuleCaption()
		{
			if(Connection == null) {
				return Global.GetString(typeof(DatabaseBrowserForm), "Browser not connected");
			}
			return Global.GetString(typeof(DatabaseBrowserForm), "Browser {0}", moduleCaption);
		}
		public override string DocumentHint()
		{
			StringBuilder builder = new StringBuilder();
			builder.Append(Global.GetString(typeof(DatabaseBrowserForm), "Database Explorer"));
			if(Connection != null) {
				builder.Append(Global.GetString(typeof(DatabaseBrowserForm), "\nConnection: {0}", Connection.Name));
				if(Connection.ConnectOptions.Category != null) {
					builder.Append(Global.GetString(typeof(DatabaseBrowserForm), "\nCategory: {0}", Connection.ConnectOptions.Category.Name));
				}
				ITrl palette = objectPalette.CurrentTypeTrl;
				if(palette != null) {
					builder.Append(Global.GetString(typeof(DatabaseBrowserForm), "\nLeft: {0}", palette.Description));
				}
				// The right-hand summary uses the first ObjectControl found among the viewer
				// panel's children.
				ObjectControl view = null;
				foreach(Control child in objectViewer.Controls) {
					view = child as ObjectControl;
					if(view != null) {
						break;
					}
				}
	
				if(view != null && view.Trl != null) {
					builder.Append(Global.GetString(typeof(DatabaseBrowserForm), "\nRight: {0} ({1})", TrlScheme.ObjectName(view.Trl), view.ActiveTabName));
				}
			}

			return builder.ToString();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Detaching from the global refresh button matters because the main form outlives this
			// document. Without it, the button would keep the disposed form alive and still call
			// its handler.
			if( disposing )
			{
                this.itemCount.Dispose();
                
                Global.MainForm.RefreshButton.ItemClick -= new DevExpress.XtraBars.ItemClickEventHandler(this.RefreshButton_ItemClick);

				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Places the viewer right of the splitter. With splitter.Right 200 and a client size of
		/// 800 by 600, the viewer gets Left 200, Width 600 and Height 600.
		/// </summary>
		void ResizeCallback(object sender, EventArgs e)
		{
			objectViewer.Left	= this.splitter.Right;

			objectViewer.Width	= ClientSize.Width- objectViewer.Left;
			objectViewer.Height	= ClientSize.Height;
		}

		private void SplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e)
		{
			ResizeCallback(null, null);
		}

		private void DatabaseBrowserForm_ConnectionChanged(object sender, ConnectionEventArgs args)
		{
			// A null connection means the document has nothing to show, so it closes.
			if(args.Connection == null) {
				this.Close();
				return;
			}
			SetDocumentCaptions();
		}
		private void DatabaseBrowserForm_ConnectionModified(object sender, EventArgs e)
		{
			SetDocumentCaptions();
		}
		/// <summary>
		/// Reads Connection.Name without a null check, then asks the main form to redraw the
		/// caption.
		/// </summary>
		private void SetDocumentCaptions()
		{
			this.documentCaption = this.Connection.Name;
			this.moduleCaption = this.Connection.Name;
			Global.MainForm.UpdateEditControlCaption(this);
		}

		/// <summary>
		/// Acts only for the active document. It refreshes the palette's right side only when the
		/// current edit control is absent or cannot refresh itself.
		/// </summary>
		void RefreshButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
			if(Global.MainForm.ActiveDocument == this) {
				IEditControl control = Global.MainForm.CurrentEditControl;
				if(control == null || !control.CanRefresh) {
					objectPalette.DoRefreshRight();
				}
			}
		}

		private void DatabaseBrowserForm_Load(object sender, System.EventArgs e) {
			this.CanRefresh	  = true;
			this.CanSelectAll = true;
			this.CanPrint     = true;

			if(Connection != null) {
				SetDocumentCaptions();
			}
			else {
				// The close is posted through BeginInvoke instead of being called inside the Load
				// handler.
				Global.BeginInvoke(new ThreadStart(Close));
			}
		}

		/// <summary>
		/// While this is the active document, the shared refresh button is re-enabled and the item
		/// count is copied from the palette.
		/// </summary>
		public void LazyIdle(object sender, EventArgs args) {
			if(this == Global.MainForm.ActiveDocument) {
				if(!Global.MainForm.RefreshButton.Enabled) {
					Global.MainForm.RefreshButton.Enabled = true;
				}

				itemCount.Caption = objectPalette.ItemCountString;
			}
		}

		public ObjectPaletteControl ObjectPalette {
			get {
				return this.objectPalette;
			}
		}

		public override bool Passthrough {
			get {
				return true;
			}
		}

        #region IBarPublisher Members

        public BarItem[] GetBarItems()
        {
            return new BarItem[] { this.itemCount };
        }

        /// <summary>
        /// The item-count item is not disposed here; Dispose releases it.
        /// </summary>
        public void RemovedItems(BarItem[] items)
        {
        }

        #endregion

        #region IHistoryControl Members

        /// <summary>
        /// These history members only delegate to the palette, which holds the actual list and
        /// index.
        /// </summary>
        public bool HistoryCanGoBack {
			get {
				return objectPalette.HistoryCanGoBack;
			}
		}

		public bool HistoryCanGoForward {
			get {
				return objectPalette.HistoryCanGoForward;
			}
		}

		public void HistoryGoForward() {
			objectPalette.HistoryGoForward();
		}

		public void HistoryGoBackward() {
			objectPalette.HistoryGoBackward();
		}

		public bool HistoryHasList {
			get {
				return objectPalette.HistoryHasList;
			}
		}

		public System.Collections.ArrayList HistoryList {
			get {
				return objectPalette.HistoryList;
			}
		}

		public int HistoryIndex {
			get {
				return objectPalette.HistoryIndex;
			}
			set {
				objectPalette.HistoryIndex = value;
			}
		}
		#endregion
	}
}
