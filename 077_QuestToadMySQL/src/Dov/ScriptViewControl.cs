/*
 * Shows a read-only SQL script for a table, view or user in an editor control. Init must run first
 * to set the static Sql objects. CreateTableTrl, CreateUserTrl and CreateViewTrl then build a
 * ShowListTrl with the matching parameters and Sql, and register CreateControl as its callback.
 * Setting Trl subscribes to the trl's updates and reloads the text through Source. Source builds
 * the script by joining a column of each FastTable row and can reformat it. On the first popup the
 * context menu can gain an "Open in Editor" item.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

using Quest.Toad.Db;
using Quest.Toad.Editor;
using Quest.Toad.Formatting;
using Quest.Toad.Trl;
using Quest.Toad.Gui;

namespace Quest.Toad.MySQL.Dov {
    public sealed class ScriptViewControl : Quest.Toad.Controls.BaseUserControl, Quest.Toad.ActionManagement.ISimpleExtensible {
        private static Sql ShowTableScriptSql;
        private static Sql ShowUserScriptSql;
        private static Sql ShowViewScriptSql;
        private ITrl trl;

        /// <summary>
        /// Runs at the first popup only, because the handler unsubscribes itself at the end. The
        /// item is therefore added at most once per control, and only when IsValidFreeware returns
        /// false.
        /// </summary>
        void BarManager_QueryShowPopupMenu(object sender, QueryShowPopupMenuEventArgs e) {
            if (!Quest.Toad.Map.MapValidation.IsValidFreeware(trl.Connection)) {
                BarButtonItem createOpenInEditorButton = new BarButtonItem(editorControl.BarManager,
                    Util.Global.GetString(typeof(ScriptViewControl), "Open in Editor"), 278);
                createOpenInEditorButton.ItemClick += new ItemClickEventHandler(itemSend_ItemClick);
                createOpenInEditorButton.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                createOpenInEditorButton.Category = editorControl.BarManager.Categories["Edit"];
                createOpenInEditorButton.Visibility = BarItemVisibility.OnlyInRuntime;
                BarItemLink link = editorControl.PopupMenu.AddItem(createOpenInEditorButton);
                link.BeginGroup = true;
            }
            editorControl.BarManager.QueryShowPopupMenu -= new QueryShowPopupMenuEventHandler(BarManager_QueryShowPopupMenu);
        }

        /// <summary>
        /// Reloads the whole script every time the trl reports an update.
        /// </summary>
        void DataUpdated(object sender, EventArgs args) {
            editorControl.LoadString(Source(trl));
        }

        /// <summary>
        /// Opens a new editor document holding the SQL sent from this editor, on the same
        /// connection.
        /// </summary>
        private void itemSend_ItemClick(object sender, ItemClickEventArgs e) {
            Editor.EditorForm frm = new EditorForm();
            frm.ReceiveSql(editorControl.SendSql());
            frm.Connection = trl.Connection;
            Util.Global.MainForm.AddDocument(frm);
        }

        /// <summary>
        /// Shared setup for the three Create*Trl methods. CreateControl is the callback the trl
        /// uses to get its view.
        /// </summary>
        private static ShowTrl CreateTrl(string uri, IConnection conn, string description) {
            ShowTrl trl = new ShowListTrl(uri, conn, new ShowTrlCallback(CreateControl), null);
            trl.HelpFile = "Toad.chm";
            trl.HelpTopic = "Database_Browser\\SQL_Script.htm";
            trl.Name = Util.Global.GetString(typeof(ScriptViewControl), "Script");
            trl.Description = description;
            return trl;
        }

        public ITrl Trl {
            get { return trl; }
            set {
                // The handler is detached from the old trl before the field changes, so a replaced
                // trl no longer refreshes this control.
                if (trl as ITrlUpdate != null) {
                    ((ITrlUpdate)trl).Updated -= DataUpdated;
                }

                trl = value;

                // A null trl falls through to the last branch of Source and loads an empty string.
                DataUpdated(null, null);

                if (trl as ITrlUpdate != null) {
                    ((ITrlUpdate)trl).Updated += DataUpdated;
                }

                // Connection and schema are only set for a non-null trl. After a null assignment
                // the editor keeps the previous values.
                if (trl != null) {
                    editorControl.Connection = trl.Connection;
                    editorControl.SelectedDatabase = trl.Parser.Schema;
                }

                if (trl as ITrlHelpTopic != null) {
                    ITrlHelpTopic helpTrl = (ITrlHelpTopic)trl;

                    helpTopicProvider.SetHelpFile(this, helpTrl.HelpFile);
                    helpTopicProvider.SetHelpTopic(this, helpTrl.HelpTopic);
                }
            }
        }

        /// <summary>
        /// Builds the script only for a ShowTrl. Any other trl returns its ITrlSource text, or ""
        /// if it has none.
        /// </summary>
        public static string Source(ITrl trl) {
            if (trl as ShowTrl != null) {
                StringBuilder sb = new StringBuilder();

                Quest.FastData.FastTable ft = ((ShowTrl)trl).FastTable;

                if (ft.Columns.Count > 0) {
                    string s;

                    foreach (Quest.FastData.FastRow row in ft.Rows) {
                        // The column index is Math.Min(1, count - 1), so a two-column result reads
                        // column 1 and a one-column result reads column 0.
                        s = MySQLConnection.DecodeRaw(trl.Connection, row, Math.Min(1, ft.Columns.Count - 1));
                        sb.Append(s);

                        // A row that already ends with ";" gets no separator, so it is not
                        // followed by a newline either.
                        if (!s.EndsWith(";")) {
                            //	This is a pure hack to make the scripts look better.
                            sb.Append(";\n");
                        }
                    }
                }
                // The result is reformatted only when the browser setting asks for it. The cast
                // assumes the connection is a Connection.
                if (Quest.Toad.DatabaseBrowser.BrowserSettings.Instance.AutoFormatGeneratedSQL) {
                    return SqlFormatter.FormatText(((Connection)trl.Connection).Parser, sb.ToString());
                }
                else {
                    return sb.ToString();
                }
            }
            else {
                return (trl as ITrlSource) != null ? ((ITrlSource)trl).Source : "";
            }
        }

        public static ITrl CreateTableTrl(string uri, IConnection conn, string description) {
            ShowTrl trl = CreateTrl(uri, conn, description);
            TrlParser parser = new TrlParser(uri);
            // The schema and object name fill the two Quote(?) placeholders in that order.
            trl.Parameters = new Object[] { parser.Schema, parser.DatabaseObject };
            trl.Sql = ShowTableScriptSql;
            return trl;
        }

        public static ITrl CreateUserTrl(string uri, IConnection conn, string description) {
            ShowTrl trl = CreateTrl(uri, conn, description);
            TrlParser parser = new TrlParser(uri);
            // The order is the reverse of the table and view methods: the first Unquote(?) gets
            // DatabaseObject and the second gets Schema. Both are quoted by the connection scheme
            // first.
            trl.Parameters = new Object[] { conn.Scheme.Quote(conn, parser.DatabaseObject, false), conn.Scheme.Quote(conn, parser.Schema, false) };
            trl.Sql = ShowUserScriptSql;
            return trl;
        }


        public static ITrl CreateViewTrl(string uri, IConnection conn, string description) {
            ShowTrl trl = CreateTrl(uri, conn, description);
            TrlParser parser = new TrlParser(uri);
            trl.Parameters = new Object[] { parser.Schema, parser.DatabaseObject };
            trl.Sql = ShowViewScriptSql;
            return trl;
        }


        /// <summary>
        /// This overload matches the ShowTrlCallback delegate used in CreateTrl.
        /// </summary>
        public static Control CreateControl(ShowTrl trl, Control oldControl) {
            return CreateControl((ITrl)trl, oldControl);
        }

        /// <summary>
        /// Any old ScriptViewControl is reused whatever its connection, and its Trl is always
        /// replaced.
        /// </summary>
        public static Control CreateControl(ITrl trl, Control oldControl) {
            ScriptViewControl control = oldControl as ScriptViewControl;
            if (control == null) {
                control = new ScriptViewControl();
            }
            control.Trl = trl;

            return control;
        }

        /// <summary>
        /// Must run before any Create*Trl call, or trl.Sql is set to null.
        /// </summary>
        public static void Init() {
            ShowTableScriptSql = new Sql(typeof(ScriptViewControl), "ShowTableScript", "Show the script of the table in the last column", @"SHOW CREATE TABLE {{Quote(?)}}.{{Quote(?)}}", "MySQL", "3.23");
            ShowUserScriptSql = new Sql(typeof(ScriptViewControl), "ShowUserScript", "Show the script of the table in the last column", @"SHOW GRANTS FOR {{Unquote(?)}}@{{Unquote(?)}}", "MySQL", "3.23");
            ShowViewScriptSql = new Sql(typeof(ScriptViewControl), "ShowViewScript", "Show the script of the view in the last column", @"SHOW CREATE VIEW {{Quote(?)}}.{{Quote(?)}}", "MySQL", "5.0.1");
        }


        public ScriptViewControl() {
            InitializeComponent();

            // The document is read-only, so the script can only be copied or sent on, not edited
            // here.
            editorControl.Editor.Document.ReadOnly = true;

            //	Add the option to open the script in the Editor.
            editorControl.BarManager.QueryShowPopupMenu += new QueryShowPopupMenuEventHandler(BarManager_QueryShowPopupMenu);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private EditorControl editorControl;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private Container components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScriptViewControl));
            this.editorControl = new Quest.Toad.Editor.EditorControl();
            this.SuspendLayout();
            // 
            // editorControl
            // 
            this.editorControl.AllowBreakpoints = false;
            this.editorControl.AllowDrop = true;
            resources.ApplyResources(this.editorControl, "editorControl");
            this.editorControl.Encoding = null;
            this.helpTopicProvider.SetHelpFile(this.editorControl, "");
            this.helpTopicProvider.SetHelpTopic(this.editorControl, "");
            this.editorControl.Name = "editorControl";
            this.editorControl.ReadOnly = true;
            this.Controls.Add(this.editorControl);
            // 
            // ScriptViewControl
            // 
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "ScriptViewControl";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
        }
        #endregion

        #region ISimpleExtensible Members

        /// <summary>
        /// Always returns a one-element array, even when trl is null.
        /// </summary>
        public ITrl[] GetDataTrls() {
            return new ITrl[] { trl };
        }

        public string ModuleName {
            get { return "DatabaseBrowser"; }
        }

        public int GetSelCount() {
            // Reports the length of what the editor sends, so an empty editor gives 0.
            return editorControl.SendSql().Length;
        }

        public System.Windows.Forms.Control MainControl {
            get { return editorControl; }
        }

        public string InvocationPoint {
            get { return "MYSQL.SCRIPT"; }
        }

        #endregion

    }
}
