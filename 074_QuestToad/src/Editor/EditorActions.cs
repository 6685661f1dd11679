/*
 * Two toolbar items for the SQL editor. ActionFormatCodeItem is a drop-down button that runs
 * FormatCode on the active EditorForm. Its menu lists the *.xml files in the format options
 * folder, stores the chosen file in Global.Settings.FormatOptionsFile and shows that file in the
 * hint. ActionBarSqlID is one shared combo box, visible only while ActionBarDatabases has a DB2ZOS
 * connection selected. It copies that bar's items, takes its value from SqlIdQuery handlers and
 * reports user changes through SqlIdChanged. Both types are built only through their static
 * factory methods.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

using DevExpress.XtraBars;

using ActiproSoftware.SyntaxEditor;

using Quest.Toad.ActionManagement;
using Quest.Toad.Db;
using Quest.Toad.Cache;
using Quest.Toad.Trl;
using Quest.Toad;
using Quest.Toad.Gui;
using Quest.Toad.Util;
using Quest.Toad.Notification;

using Quest.Toad.Controls;
using Syncfusion.XlsIO.Parser.Biff_Records;
using Syncfusion.XlsIO;

namespace Quest.Toad.Editor
{
	public sealed class ActionFormatCodeItem : BarButtonItem, IActionControl
	{
		/// <summary>
		/// Returned by GetUIActionEntry. It stays null when the item is made by the parameterless
		/// factory.
		/// </summary>
		private UIActionEntry entry;
		private PopupMenu menu;

		private void InitializeOwn()
		{
			this.ImageIndex = 200;
			this.Caption = Global.GetString(typeof(ActionFormatCodeItem), "&Format SQL");
			this.Hint = Global.GetString(typeof(ActionFormatCodeItem), "Format SQL");
			menu = new PopupMenu();
			// The menu is rebuilt from disk each time it opens, so option files added or removed
			// later show up without a restart.
			menu.BeforePopup += new CancelEventHandler(menu_BeforePopup);
			PaintStyle = BarItemPaintStyle.CaptionInMenu;
			ButtonStyle = BarButtonStyle.DropDown;
			// With a drop-down style that does not act as a drop-down, clicking the button itself
			// raises ItemClick and formats, while the arrow opens the file menu.
			ActAsDropDown = false;
			DropDownControl = menu;
			// Fills the hint only if Global.Settings already exists; otherwise Hint stays empty.
			UpdateHint();
		}

		private string hint = string.Empty;
		public override string Hint
		{
			get
			{
				return hint;
			}
			// Every assignment is ignored, including the one in InitializeOwn. As a result, Hint
			// returns only the text UpdateHint built from the current options file.
			set
			{
			}
		}

		/// <summary>
		/// Wires no ItemClick handler and leaves entry null, so clicking an item made this way
		/// never formats.
		/// </summary>
		private ActionFormatCodeItem()
		{
			InitializeOwn();
		}

		private ActionFormatCodeItem(UIActionEntry entry, BarManager manager)
			: base(manager, null)
		{
			InitializeOwn();
			this.ItemClick += new ItemClickEventHandler(ActionFormatCodeItem_ItemClick);
			this.entry = entry;
		}

		private void menu_BeforePopup(object sender, CancelEventArgs e)
		{
			this.PopulateData();
			// The item whose tag equals the current options file is shown as pressed. The
			// comparison is exact and case-sensitive, so "default.xml" does not match
			// "Default.xml".
			foreach ( BarItemLink link in this.menu.ItemLinks )
			{
				((BarButtonItem) link.Item).Down = ((string) link.Item.Tag) == Global.Settings.FormatOptionsFile;
			}
		}

		private void ActionFormatCodeItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			ActionFormatCodeItem.FormatCode(sender, e);
		}

		private void PopulateData()
		{
			this.menu.ItemLinks.Clear();
			// GetFiles returns full paths. The caption drops the folder and extension while the
			// tag keeps name plus extension, so opts\Default.xml gives caption Default and tag
			// Default.xml.
			foreach ( string filePath in Directory.GetFiles(Global.Settings.FormatOptionsDir, "*.xml") )
			{
				BarButtonItem item = new BarButtonItem(this.Manager, Path.GetFileNameWithoutExtension(filePath));
				item.Tag = Path.GetFileName(filePath);
				item.ButtonStyle = BarButtonStyle.Check;
				item.ItemClick += new ItemClickEventHandler(ClickedItem);
				// Generated items appear at run time but not in the bar customization lists.
				item.Visibility = BarItemVisibility.OnlyInRuntime;
				this.menu.AddItem(item);
			}
		}

		private void UpdateHint()
		{
			if (Global.Settings != null)
			{
				// The file name is shown without its extension, so Default.xml yields the hint
				// "Format SQL (Default)".
				this.hint = Global.GetString(typeof(ActionFormatCodeItem),
					"Format SQL ({0})", Path.GetFileNameWithoutExtension(Global.Settings.FormatOptionsFile));
			}
		}

		private void ClickedItem(object sender, ItemClickEventArgs e)
		{
			// Only the setting and the hint change here. The check marks are recomputed the next
			// time the menu opens.
			Global.Settings.FormatOptionsFile = (string) e.Item.Tag;
			this.UpdateHint();
		}

		public static BarItem CreateFormatCodeControl(UIActionEntry entry, BarManager manager)
		{
			return new ActionFormatCodeItem(entry, manager);
		}

		public static BarItem CreateFormatCodeControl()
		{
			return new ActionFormatCodeItem();
		}

		public static void FormatCode(object sender, ItemClickEventArgs e)
		{
			// Nothing happens unless the clicked item is this type and the main form's active
			// document is an EditorForm.
			ActionFormatCodeItem item = e.Item as ActionFormatCodeItem;
			if (item != null)
			{
				if (Global.MainForm != null)
				{
					if (Global.MainForm.ActiveDocument is EditorForm)
					{
						((EditorForm) Global.MainForm.ActiveDocument).FormatCode();
					}
				}
			}
			
		}

		/// <summary>
		/// Lets the active editor set the item's state. With no EditorForm active, the item is left
		/// untouched.
		/// </summary>
		public static void FormatCodeUpdate(BarItem item)
		{
			if (Global.MainForm != null)
			{
				if (Global.MainForm.ActiveDocument is EditorForm)
				{
					((EditorForm) Global.MainForm.ActiveDocument).FormatCodeUpdate(item);
				}
			}
		}

		#region IActionControl Members

		public UIActionEntry GetUIActionEntry()
		{
			return entry;
		}

		#endregion
	}

	/// <summary>
	/// Only one instance exists. CreateControl builds it on the first call and returns it
	/// afterwards, ignoring later entry and manager arguments.
	/// </summary>
	public sealed class ActionBarSqlID : BarEditItem, IActionControl, IFocusEventSink
	{
		public delegate void SqlIdHandler(object sender, SqlIdArgs args);

		public class SqlIdArgs : EventArgs
		{
			public readonly IConnection Connection;
			/// <summary>
			/// The only writable field. SqlIdQuery handlers set it to the value to display, and for
			/// SqlIdChanged it carries the value the user chose.
			/// </summary>
			public string CurrentSqlID;
			public readonly System.Data.IDbConnection DbConnection;

			internal SqlIdArgs(IConnection connection, System.Data.IDbConnection dbConnection)
			{
				Connection = connection;
				DbConnection = dbConnection;
			}
		}

		private UIActionEntry entry;

		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox comboRepository;

		/// <summary>
		/// Connection whose database list was last copied in. Refreshes on document change happen
		/// only while it is still the selected connection, and Text falls back to its LastSchema
		/// when the item is disabled.
		/// </summary>
		private IConnection lastConnection = null;

		/// <summary>
		/// Static events, so handlers stay attached independently of the instance's lifetime.
		/// </summary>
		public static event SqlIdHandler SqlIdChanged;
		public static event SqlIdHandler SqlIdQuery;

		private static ActionBarSqlID	instance = null;
		/// <summary>
		/// Re-runs the document-change refresh for the current active document. It is a no-op
		/// before CreateControl has run.
		/// </summary>
		public static void Update()
		{
			if (instance == null) return;
			DocumentForm doc = Global.MainForm.ActiveDocument;
			((IFocusEventSink)instance).CurrentDocumentChanged(null, new EditControlEventArgs(doc, doc));
		}
		private ActionBarSqlID(UIActionEntry entry, BarManager manager)
		{
			this.entry = entry;
			this.Manager = manager;
			this.comboRepository = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.comboRepository.DropDownRows = 16;
			this.comboRepository.CaseSensitiveSearch = true;
			// The editor text is hidden, so a value can only be picked from the list, not typed.
			this.comboRepository.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			this.comboRepository.CustomDisplayText += new DevExpress.XtraEditors.Controls.CustomDisplayTextEventHandler(this.comboRepository_CustomDisplayText);
			this.Edit = this.comboRepository;
			this.Width = 150;
			this.EditValueChanged += new EventHandler(this.Edit_EditValueChanged);
			// Hidden outside customization until ListUpdated finds a DB2ZOS connection.
			this.Visibility = BarItemVisibility.OnlyInCustomizing;
			ActionBarDatabases.ListUpdated += new EventHandler(ActionBarDatabases_ListUpdated);
		    // Paired with RemoveSubscriber in Dispose, so a disposed item stops receiving document
		    // focus events.
		    NotificationManager.AddSubscriber(this);
		}

        private void comboRepository_CustomDisplayText(object sender, DevExpress.XtraEditors.Controls.CustomDisplayTextEventArgs e)
        {
            IConnection connection = ActionBarDatabases.Connection;
            // Only DB2ZOS connections get the SQLID suffix, so a value ADMIN is shown as "ADMIN
            // (SQLID)". Other types keep the default text.
            if (null != connection && connection.Type == "DB2ZOS") {
                e.DisplayText = Global.GetString(typeof(ActionBarSqlID), "{0} (SQLID)", e.Value);
            }
        }

	    protected override void Dispose(bool disposing)
	    {
	        if (disposing)
	        {
	            NotificationManager.RemoveSubscriber(this);
	        }

	        base.Dispose(disposing);
	    }

	    private void ActionBarDatabases_ListUpdated(object sender, EventArgs e)
		{
			// The handler is detached while items and value are rebuilt, so these programmatic
			// changes do not raise SqlIdChanged. Removing a freshly created delegate works because
			// delegates compare equal by target and method.
			this.EditValueChanged -= new EventHandler(this.Edit_EditValueChanged);

			if ((ActionBarDatabases.Connection != null) && (ActionBarDatabases.Connection.Type == "DB2ZOS"))
			{
				this.comboRepository.BeginUpdate();
				this.comboRepository.Items.Clear();

				// The list is the same set of items as the database bar's own combo box.
				foreach ( object item in ((DevExpress.XtraEditors.Repository.RepositoryItemComboBox) ActionBarDatabases.Instance.Edit).Items )
				{
					this.comboRepository.Items.Add(item);
				}

				this.lastConnection = ActionBarDatabases.Connection;

				this.comboRepository.EndUpdate();

			    EditorForm editorForm;
                // The value is only replaced when a query handler exists and the active document
                // is an EditorForm. Otherwise the previous value stays.
                if ((SqlIdQuery != null) && ((editorForm = Global.MainForm.ActiveDocument as EditorForm) != null))
                {
                    SqlIdArgs args = new SqlIdArgs(this.lastConnection, editorForm.GetActiveDbConnection());
                    SqlIdQuery(this, args);
                    this.EditValue = args.CurrentSqlID;
                }

			    this.Visibility = BarItemVisibility.Always;
			}
			else
			{
				// For any non-DB2ZOS or missing connection the item hides and empties its list,
				// but lastConnection keeps its old value.
				this.Visibility = BarItemVisibility.OnlyInCustomizing;
				this.comboRepository.Items.Clear();
			}

			this.EditValueChanged += new EventHandler(this.Edit_EditValueChanged);
		}

		#region IActionControl Members

		internal static ActionBarSqlID Instance => instance;

	    internal static string Text
		{
			get
			{
				// With no instance this gives null. When enabled it gives the combo value, which
				// must be a string or the cast throws. When disabled it gives LastSchema of the
				// last loaded connection, or null if none was loaded.
				return (Instance == null ? null : (Instance.Enabled ? (string) Instance.EditValue : (Instance.lastConnection == null ? null : Instance.lastConnection.LastSchema)));
			}
			set
			{
				// Assigning before CreateControl is silently ignored. Otherwise the assignment can
				// raise EditValueChanged and so notify SqlIdChanged like a user edit.
				ActionBarSqlID instance = Instance;
				if ( instance != null )
					Instance.EditValue = value;
			}
		}

		public static BarItem CreateControl(UIActionEntry entry, BarManager manager)
		{
			if (instance == null)
				instance = new ActionBarSqlID(entry, manager);
			return instance;
		}

		public UIActionEntry GetUIActionEntry()
		{
			return entry;
		}

		#endregion

		private void Edit_EditValueChanged(object sender, EventArgs e)
		{
			if (SqlIdChanged != null)
			{
				// A change made while no EditorForm is active is not reported to subscribers.
				EditorForm editorForm = Global.MainForm.ActiveDocument as EditorForm;
				if (editorForm != null)
				{
					SqlIdArgs args = new SqlIdArgs(ActionBarDatabases.Connection, editorForm.GetActiveDbConnection());
					args.CurrentSqlID = (string)this.EditValue;
					SqlIdChanged(this, args);
				}
			}
		}

        void IFocusEventSink.CurrentControlChanged(object sender, EditControlEventArgs args)
        {
        }

        public void CurrentDocumentChanged(object sender, EditControlEventArgs docargs)
        {
            // Calls from other threads are re-posted to the UI thread and return at once, so the
            // refresh happens later.
            if (Global.InvokeRequired)
            {
                Global.BeginInvoke(new CurrentDocumentChangedHandler(this.CurrentDocumentChanged), new object[] { sender, docargs });
                return;
            }

            // Refreshes only when the selected connection is DB2ZOS and its list was already
            // loaded. A newly selected connection waits for ListUpdated instead.
            if ((ActionBarDatabases.Connection != null) && (ActionBarDatabases.Connection.Type == "DB2ZOS") && (this.lastConnection == ActionBarDatabases.Connection))
            {
                this.EditValueChanged -= new EventHandler(this.Edit_EditValueChanged);

                EditorForm editorForm;
                // Uses the document carried in the event rather than the main form's active
                // document, which is why Update passes the active document in.
                if ((SqlIdQuery != null) && ((editorForm = docargs.Control as EditorForm) != null))
                {
                    SqlIdArgs args = new SqlIdArgs(this.lastConnection, editorForm.GetActiveDbConnection());
                    SqlIdQuery(this, args);
                    this.EditValue = args.CurrentSqlID;
                }

                this.EditValueChanged += new EventHandler(this.Edit_EditValueChanged);
            }
        }

        void IFocusEventSink.ApplicationActivated(object sender, EventArgs args)
        {
        }
    }
}
