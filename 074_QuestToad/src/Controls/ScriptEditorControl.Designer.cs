using Quest.Toad.Notification;
using DevExpress.XtraBars;
using ActiproSoftware.SyntaxEditor;
using Quest.Toad.Db;
using Quest.Toad.Doe.Base;
using Quest.Toad.DatabaseBrowser;
using Quest.Toad.Editor;
using Quest.Toad.Formatting;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Map;
using Quest.Toad.Parser;
using Quest.Toad.Util;
using System;
using System.Windows.Forms;
namespace Quest.Toad.Controls
{
    public class ScriptEditorControl : BaseUserControl
    {
        private Quest.Toad.Notification.OutputEventArgs.OutputCategory notificationCategory;
        private BarItem[] barItems;
        private IConnection conn;
        private System.ComponentModel.IContainer components;
        private EditorControl editorControl;
        private BarButtonItem scriptSaveButton;
        private BarButtonItem scriptClipboardButton;
        private BarButtonItem scriptToEditorButton;
        private BarButtonItem scriptAppendEditorButton;
        private BarCheckItem scriptApplyFormatOnTheFlyButton;

        public event EventHandler<ScriptToEditorSendedEventArgs> ScriptToEditorSended;

        public ScriptEditorControl()
        {
            this.InitializeComponent();
            this.InitializeComponentOwn();
        }

        private void InitializeComponentOwn()
        {
            this.Text = Global.GetString(typeof(ScriptEditorControl), "SQL Script");

            this.scriptSaveButton = new BarButtonItem();
            this.scriptSaveButton.ImageIndex = 6;
            this.scriptSaveButton.PaintStyle = BarItemPaintStyle.Standard;
            this.scriptSaveButton.Hint = Global.GetString(typeof(ScriptEditorControl), "Save script to file");
            this.scriptSaveButton.ItemClick += scriptSaveButton_ItemClick;

            this.scriptClipboardButton = new BarButtonItem();
            this.scriptClipboardButton.ImageIndex = 1;
            this.scriptClipboardButton.PaintStyle = BarItemPaintStyle.Standard;
            this.scriptClipboardButton.Hint = Global.GetString(typeof(ScriptEditorControl), "Copy script to clipboard");
            this.scriptClipboardButton.ItemClick += scriptClipboardButton_ItemClick;

            this.scriptToEditorButton = new BarButtonItem();
            this.scriptToEditorButton.ImageIndex = 278;
            this.scriptToEditorButton.PaintStyle = BarItemPaintStyle.Standard;
            this.scriptToEditorButton.Hint = Global.GetString(typeof(ScriptEditorControl), "Open script in editor");
            this.scriptToEditorButton.ItemClick += this.scriptToEditorButton_ItemClick;

            this.scriptAppendEditorButton = new BarButtonItem();
            this.scriptAppendEditorButton.ImageIndex = 453;
            this.scriptAppendEditorButton.PaintStyle = BarItemPaintStyle.Standard;
            this.scriptAppendEditorButton.Hint = Global.GetString(typeof(ScriptEditorControl), "Append script to editor");
            this.scriptAppendEditorButton.ItemClick += this.scriptAppendEditorButton_ItemClick;

            this.scriptApplyFormatOnTheFlyButton = new BarCheckItem();
            this.scriptApplyFormatOnTheFlyButton.Checked = false;
            this.scriptApplyFormatOnTheFlyButton.ImageIndex = 499;
            this.scriptApplyFormatOnTheFlyButton.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            this.scriptApplyFormatOnTheFlyButton.Caption = Global.GetString(typeof(ScriptEditorControl), "Auto Format");
            this.scriptApplyFormatOnTheFlyButton.Hint = Global.GetString(typeof(ScriptEditorControl), "Automatically format generated SQL");
            this.scriptApplyFormatOnTheFlyButton.ItemClick += scriptApplyFormatOnTheFlyButton_ItemClick;

            this.barItems = new BarItem[] { 
				scriptSaveButton, scriptClipboardButton,
				scriptToEditorButton, scriptAppendEditorButton,
				scriptApplyFormatOnTheFlyButton};

            this.notificationCategory = new OutputEventArgs.OutputCategory(Global.GetString(typeof(ScriptEditorControl), "SQL Auto-Format"));

            if (BrowserSettings.Instance != null && BrowserSettings.Instance.AutoFormatGeneratedSQL)
                AutoFormatSql = true;
        }

        public BarItem[] GetBarItems()
        {
            return this.barItems;
        }

        /// <summary>
        /// Determines whether the program code edit window should be split horizontally, vertically or in both directions.
        /// </summary>
        /// <value>The type of the split.</value>
        public SyntaxEditorSplitType SplitType
        {
            get { return this.editorControl.Editor.SplitType; }
            set { this.editorControl.Editor.SplitType = value; }
        }

        /// <summary>
        /// Gets or sets the text of the editor.
        /// </summary>
        /// <value>Editor text.</value>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public string Script
        {
            get
            {
                if (this.editorControl.EditorHasText())
                    return this.editorControl.Editor.Document.Text;
                else
                    return null;
            }
            set
            {
                if (AutoFormatSql)
                {
                    var start = DateTime.Now;

                    editorControl.LoadString(string.IsNullOrEmpty(value) ? value : SqlFormatter.FormatText(ParserShell.CreateParser, value));

                    if (!string.IsNullOrEmpty(value))
                    {
                        var end = DateTime.Now;
                        TimeSpan ts = end.Subtract(start);

                        if (value.Length > 23)
                            NotificationManager.SendOutput(this, notificationCategory, Global.GetString(typeof(ScriptPageControl), "SQL script was formatted in {0} secs", ts.Seconds));
                    }
                }
                else
                {
                    this.editorControl.LoadString(value);
                }

                this.editorControl.Editor.Caret.Offset = 0;
            }
        }

        /// <summary>
        /// Gets or sets the database connection to use when running the contents of the editor.
        /// </summary>
        /// <value>The database connection.</value>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public IConnection Connection
        {
            set
            {
                this.conn = value;

                if (value != null)
                {
                    this.editorControl.Editor.Document.Language = EditorLanguages.LanguageForPath(value, null);

                    this.scriptApplyFormatOnTheFlyButton.Enabled = !MapValidation.IsValidFreeware(value);
                }
            }
        }

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public DevExpress.XtraBars.BarButtonItem ScriptSaveButton
        {
            get { return this.scriptSaveButton; }
        }

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public DevExpress.XtraBars.BarButtonItem ScriptClipboardButton
        {
            get { return this.scriptClipboardButton; }
        }

        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public DevExpress.XtraBars.BarButtonItem ScriptToEditorButton
        {
            get { return this.scriptToEditorButton; }
        }

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public DevExpress.XtraBars.BarButtonItem ScriptAppendEditorButton
        {
            get { return this.scriptAppendEditorButton; }
        }

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public bool AutoFormatSql
        {
            get { return this.scriptApplyFormatOnTheFlyButton.Checked; }
            set
            {
                this.scriptApplyFormatOnTheFlyButton.Checked = value;
                this.scriptApplyFormatOnTheFlyButton_ItemClick(this.scriptApplyFormatOnTheFlyButton, null);
            }
        }

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public DevExpress.XtraBars.ItemClickEventHandler ScriptAppendEditorButton_ItemClick
        {
            get { return new DevExpress.XtraBars.ItemClickEventHandler(this.scriptAppendEditorButton_ItemClick); }
        }

        private void scriptSaveButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            var text = this.Script;

            if (text != null && text.Length > 0)
            {
                SaveFileDialog fd = new SaveFileDialog();

                fd.DefaultExt = "sql";
                fd.Filter = "SQL scripts (*.sql)|*.sql|txt files (*.txt)|*.txt|All files (*.*)|*.*";

                if (this.editorControl.FileName != null && this.editorControl.FileName.Length > 0)
                    fd.FileName = this.editorControl.FileName;

                var dr = fd.ShowDialog();

                if (dr == DialogResult.OK)
                    this.editorControl.DoFileSaveAs(fd.FileName);

                fd.Dispose();
            }
        }

        private void scriptClipboardButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            var text = this.Script;

            if (string.IsNullOrEmpty(text)) return;

            text = text.Replace("\r", string.Empty).Replace("\n", "\r\n");

            Exception ex = null;
            for (Int32 retryCount = 0; retryCount < 3; ++retryCount)
            {
                try
                {
                    Clipboard.SetDataObject(text, true);
                    Quest.Toad.ClipboardRing.ClipboardRing.AddClipboardText();
                    ConfirmationForm.Show(Confirmations.ScriptCopiedToClipboard, ConfirmationButtons.OK, Global.ApplicationTitle, Global.GetString(typeof(ScriptEditorControl), "Script copied to clipboard"));
                    ex = null;
                    break;
                }
                catch (Exception err)
                {
                    ex = ex ?? err;
                    Application.DoEvents();
                }
            }

            if (ex != null)
                throw ex;
        }

        private void scriptToEditorButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            var text = this.Script;

            if (!string.IsNullOrEmpty(text))
            {
                ISqlDocument form = SqlDocument.NewSqlDocument();

                form.SetConnection(this.conn);
                form.ReceiveSqlResetCursor(text);

                if (this.ScriptToEditorSended != null)
                    this.ScriptToEditorSended(this, new ScriptToEditorSendedEventArgs((EditorForm)form));
            }
        }

        private void scriptAppendEditorButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            var text = this.Script;

            if (!string.IsNullOrEmpty(text))
            {
                EditorForm form = Global.MainForm.ActiveDocument as EditorForm;

                if (form == null || form.Connection != this.conn || form.DatabaseScript)
                    form = SelectEditorForm.SelectEditor(this.conn, true);

                if (form != null)
                {
                    Global.MainForm.ActiveDocument = form;

                    form.Editor.SuspendLayout();
                    var offset = form.Editor.Caret.Offset;

                    form.Editor.Document.AppendText(text);
                    form.Editor.Caret.Offset = offset;

                    form.Editor.ResumeLayout();

                    if (this.ScriptToEditorSended != null)
                        this.ScriptToEditorSended(this, new ScriptToEditorSendedEventArgs(form));
                }
            }
        }

        private void scriptApplyFormatOnTheFlyButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            BrowserSettings.Instance.AutoFormatGeneratedSQL = this.scriptApplyFormatOnTheFlyButton.Checked;

            if (this.scriptApplyFormatOnTheFlyButton.Checked)
                this.scriptApplyFormatOnTheFlyButton.ImageIndex = 500;
            else
                this.scriptApplyFormatOnTheFlyButton.ImageIndex = 499;
        }

        #region Dispose

        protected override void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                    this.components.Dispose();

                this.scriptSaveButton.Dispose();
                this.scriptClipboardButton.Dispose();
                this.scriptToEditorButton.Dispose();
                this.scriptApplyFormatOnTheFlyButton.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Cоздано конструктором

        private void InitializeComponent()
        {
            this.editorControl = new EditorControl();
            this.SuspendLayout();
            // 
            // editorControl
            // 
            this.editorControl.AllowDrop = true;
            this.editorControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.editorControl.EditorForm = null;
            this.editorControl.Encoding = null;
            this.helpTopicProvider.SetHelpFile(this.editorControl, "");
            this.helpTopicProvider.SetHelpTopic(this.editorControl, "");
            this.editorControl.Location = new System.Drawing.Point(0, 0);
            this.editorControl.Name = "editorControl";
            this.editorControl.ReadOnly = true;
            this.editorControl.Size = new System.Drawing.Size(150, 150);
            this.editorControl.TabIndex = 0;
            this.editorControl.UseGlobalSettings = false;
            // 
            // ScriptEditorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.editorControl);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "ScriptEditorControl";
            this.ResumeLayout(false);

        }

        #endregion Code Generated By Designer
    }
}
