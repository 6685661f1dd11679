/*
 * Shows generated SQL in a read-only editor and gives it a toolbar to save it to a file, copy it
 * to the clipboard, open it in a new SQL document, append it to an editor, and switch automatic
 * formatting on or off. Text goes in through the Script setter, which formats it first when
 * auto-format is checked. Each toolbar action reads it back through the Script getter. The
 * auto-format check box and the shared BrowserSettings flag are kept equal by one click handler,
 * which the AutoFormatSql setter also calls.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Quest.Toad.Util;
using Quest.Toad.Editor;
using Quest.Toad.Formatting;
using DevExpress.XtraBars;
using Quest.Toad.DatabaseBrowser;
using Quest.Toad.Notification;
using System.ComponentModel.Design;

namespace Quest.Toad.Doe.Base
{
  public sealed class ScriptPageControl : DoePageControl
  {
    /// <summary>
    /// The toolbar items are created here rather than in InitializeComponent and handed to the base
    /// class through BarItems. The auto-format state starts unchecked and is switched on only when
    /// BrowserSettings exists and asks for it.
    /// </summary>
    public ScriptPageControl()
    {
      InitializeComponent();

      Text = Global.GetString(typeof(ScriptPageControl), "SQL Script");
      ImageIndex = 290;

      scriptSaveButton = new BarButtonItem();
      scriptSaveButton.ImageIndex = 6;
      scriptSaveButton.PaintStyle = BarItemPaintStyle.Standard;
      scriptSaveButton.Hint = Global.GetString(typeof(ScriptPageControl), "Save script to file");
      scriptSaveButton.ItemClick += scriptSaveButton_ItemClick;

      scriptClipboardButton = new BarButtonItem();
      scriptClipboardButton.ImageIndex = 1;
      scriptClipboardButton.PaintStyle = BarItemPaintStyle.Standard;
      scriptClipboardButton.Hint = Global.GetString(typeof(ScriptPageControl), "Copy script to clipboard");
      scriptClipboardButton.ItemClick += scriptClipboardButton_ItemClick;

      scriptToEditorButton = new BarButtonItem();
      scriptToEditorButton.ImageIndex = 278;
      scriptToEditorButton.PaintStyle = BarItemPaintStyle.Standard;
      scriptToEditorButton.Hint = Global.GetString(typeof(ScriptPageControl), "Open script in editor");
      scriptToEditorButton.ItemClick += scriptToEditorButton_ItemClick;

      scriptAppendEditorButton = new BarButtonItem();
      scriptAppendEditorButton.ImageIndex = 453;
      scriptAppendEditorButton.PaintStyle = BarItemPaintStyle.Standard;
      scriptAppendEditorButton.Hint = Global.GetString(typeof(ScriptPageControl), "Append script to editor");
      scriptAppendEditorButton.ItemClick += scriptAppendEditorButton_ItemClick;

      scriptApplyFormatOnTheFlyButton = new BarCheckItem();
      scriptApplyFormatOnTheFlyButton.Checked = false;
      scriptApplyFormatOnTheFlyButton.ImageIndex = 499;
      scriptApplyFormatOnTheFlyButton.PaintStyle = BarItemPaintStyle.CaptionGlyph;
      scriptApplyFormatOnTheFlyButton.Caption = Global.GetString(typeof(ScriptPageControl), "Auto Format");
      scriptApplyFormatOnTheFlyButton.Hint = Global.GetString(typeof(ScriptPageControl), "Automatically format generated SQL");
      scriptApplyFormatOnTheFlyButton.ItemClick += scriptApplyFormatOnTheFlyButton_ItemClick;

      this.BarItems = new BarItem[] { this.scriptSaveButton, this.scriptClipboardButton, this.scriptToEditorButton, this.scriptAppendEditorButton, this.scriptApplyFormatOnTheFlyButton };

      notificationCategory = new Quest.Toad.Notification.OutputEventArgs.OutputCategory(Global.GetString(typeof(ScriptPageControl), "SQL Auto-Format"));

      // Setting AutoFormatSql also writes the value back to BrowserSettings and updates the check
      // box icon.
      if (Quest.Toad.DatabaseBrowser.BrowserSettings.Instance != null && Quest.Toad.DatabaseBrowser.BrowserSettings.Instance.AutoFormatGeneratedSQL)
      {
        this.AutoFormatSql = true;
      }
    }

    public ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType SplitType
    {
      get { return this.editorControl.Editor.SplitType; }
      set { this.editorControl.Editor.SplitType = value; }
    }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string Script
    {
      get
      {
        // When the editor has no text the getter returns null rather than an empty string, so
        // every caller tests for null or empty first.
        if (editorControl.EditorHasText())
          return editorControl.Editor.Document.Text;

        return null;
      }
      set
      {
        // Only non-empty values are formatted; null or empty is passed to LoadString unchanged in
        // both branches.
        if (this.AutoFormatSql)
        {
          DateTime startTime = DateTime.Now;

          editorControl.LoadString(!String.IsNullOrEmpty(value) ? SqlFormatter.FormatText(Quest.Toad.Parser.ParserShell.CreateParser, value) : value);

          if ( ! String.IsNullOrEmpty(value))
          {
            DateTime endTime = DateTime.Now;
            TimeSpan duration = endTime.Subtract(startTime);

            // A timing message is sent only for non-empty scripts longer than 23 characters, and
            // it reports only the seconds part of the elapsed time.
            if (value.Length > 23)
            {
              NotificationManager.SendOutput(this, this.notificationCategory, Global.GetString(typeof(ScriptPageControl), "SQL script was formatted in {0} secs", duration.Seconds));
            }
          }
        }
        else
        {
          editorControl.LoadString(value);
        }

        // The caret moves to the start after each load, so long scripts open scrolled to the top.
        editorControl.Editor.Caret.Offset = 0;
      }
    }

    public Quest.Toad.Db.IConnection Connection
    {
      set
      {
        // A null connection is ignored and leaves the language and button state as they were.
        // Otherwise the editor language follows the connection, and auto-format is disabled when
        // MapValidation.IsValidFreeware returns true.
        if (value != null)
        {
          this.editorControl.Editor.Document.Language = EditorLanguages.LanguageForPath(value, null);
          this.scriptApplyFormatOnTheFlyButton.Enabled = !Quest.Toad.Map.MapValidation.IsValidFreeware(value);
        }
      }
    }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public BarButtonItem ScriptSaveButton
    {
      get { return this.scriptSaveButton; }
    }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public BarButtonItem ScriptClipboardButton
    {
      get { return this.scriptClipboardButton; }
    }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public BarButtonItem ScriptToEditorButton
    {
      get { return this.scriptToEditorButton; }
    }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public BarButtonItem ScriptAppendEditorButton
    {
      get { return this.scriptAppendEditorButton; }
    }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool AutoFormatSql
    {
      get
      {
        return this.scriptApplyFormatOnTheFlyButton.Checked;
      }
      // Setting Checked from code does not raise ItemClick, so the handler is called directly with
      // null event args to update the setting and the icon.
      set
      {
        this.scriptApplyFormatOnTheFlyButton.Checked = value;
        this.scriptApplyFormatOnTheFlyButton_ItemClick(this.scriptApplyFormatOnTheFlyButton, null);
      }
    }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ItemClickEventHandler ScriptAppendEditorButton_ItemClick
    {
      // A new delegate is returned on each read, so other code can attach the append action to its
      // own items.
      get { return new ItemClickEventHandler(scriptAppendEditorButton_ItemClick); }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
          components.Dispose();

        this.scriptSaveButton.Dispose();
        this.scriptClipboardButton.Dispose();
        this.scriptToEditorButton.Dispose();
        this.scriptApplyFormatOnTheFlyButton.Dispose();

      }
      base.Dispose(disposing);
    }

    #region component

    private EditorControl editorControl;

    #endregion component

    #region initialization

    /// <summary>
    /// The editor is read-only, so its content changes only through the Script setter.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScriptPageControl));
      this.editorControl = new Quest.Toad.Editor.EditorControl();
      this.SuspendLayout();
      // 
      // editorControl
      // 
      this.editorControl.AllowBreakpoints = false;
      this.editorControl.AllowDrop = true;
      resources.ApplyResources(this.editorControl, "editorControl");
      this.editorControl.Encoding = null;
      this.editorControl.Name = "editorControl";
      this.editorControl.ReadOnly = true;
      // 
      // ScriptPageControl
      // 
      this.Controls.Add(this.editorControl);
      this.Name = "ScriptPageControl";
      resources.ApplyResources(this, "$this");
      this.ResumeLayout(false);

    }

    #endregion initialization

    #region implementation

    private Container components = null;

    private BarButtonItem scriptSaveButton;

    /// <summary>
    /// Nothing happens for an empty script. The dialog is pre-filled with the editor's current file
    /// name, and the file is written only when the user confirms.
    /// </summary>
    private void scriptSaveButton_ItemClick(object sender, ItemClickEventArgs e)
    {
      string text = Script;

      if (text != null && text.Length != 0)
      {
        SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
        saveFileDialog.DefaultExt = "sql";
        saveFileDialog.Filter = "SQL scripts (*.sql)|*.sql|txt files (*.txt)|*.txt|All files (*.*)|*.*";

        if (editorControl.FileName != null && editorControl.FileName.Length > 0)
        {
          saveFileDialog.FileName = editorControl.FileName;
        }

        DialogResult dialogResult = saveFileDialog.ShowDialog();
        if (dialogResult == DialogResult.OK)
        {
          editorControl.DoFileSaveAs(saveFileDialog.FileName);
        }

        saveFileDialog.Dispose();
      }
    }

    private BarButtonItem scriptClipboardButton;

    private void scriptClipboardButton_ItemClick(object sender, ItemClickEventArgs e)
    {
      string text = Script;

      if ( !string.IsNullOrEmpty(text) )
      {
        // Line endings are normalised by removing every CR and then turning each LF into CRLF. For
        // example "a\r\nb\nc" becomes "a\r\nb\r\nc", and a lone CR as in "a\rb" gives "ab".
        text = text.Replace("\r", string.Empty).Replace("\n", "\r\n");

          Exception ex = null;

          // Up to three attempts are made, with Application.DoEvents between them. A failure in
          // setting the clipboard, adding to the clipboard ring or showing the confirmation causes
          // a retry. Only the first exception is kept, and a later success clears it.
          for (int i = 0; i < 3; i++)
          {
            try
            {
              Clipboard.SetDataObject(text, true);

              ClipboardRing.ClipboardRing.AddClipboardText();

              Gui.Confirmations.ConfirmationForm.Show(Gui.Confirmations.Confirmations.ScriptCopiedToClipboard, Gui.Confirmations.ConfirmationButtons.OK, Global.ApplicationTitle, Global.GetString(typeof(ScriptPageControl), "Script copied to clipboard"));
              ex = null;
            }
            catch (Exception e2)
            {
              if (ex == null)
              {
                ex = e2;
              }

              Application.DoEvents();
              continue;
            }

            break;
          }

          // It is rethrown only if all three attempts failed.
          if (ex != null)
          {
            throw ex;
          }
      }
    }

  private BarButtonItem scriptToEditorButton;

  private void scriptToEditorButton_ItemClick(object sender, ItemClickEventArgs e)
  {
    string text = Script;
    if (!string.IsNullOrEmpty(text))
    {
      // A new SQL document is always created with the DOE form's connection, and the script
      // replaces its content with the cursor reset.
      ISqlDocument sqlDocument = SqlDocument.NewSqlDocument();
      sqlDocument.SetConnection( DoeForm.Connection);
      sqlDocument.ReceiveSqlResetCursor(text);
    }
  }

  private BarButtonItem scriptAppendEditorButton;

  private void scriptAppendEditorButton_ItemClick(object sender, ItemClickEventArgs e)
  {
    string text = Script;
    if(!string.IsNullOrEmpty(text ) )
    {
      Quest.Toad.Db.IConnection connection = DoeForm.Connection;
      EditorForm editorForm = Global.MainForm.ActiveDocument as EditorForm;
      // The active editor is reused only when it has the same connection object as the DOE form
      // and is not a database script. Otherwise the user is asked to pick an editor, and a null
      // result stops the append.
      if ( editorForm == null || editorForm.Connection != connection || editorForm.DatabaseScript )
      {
        editorForm = SelectEditorForm.SelectEditor(connection);
      }

      if (editorForm != null)
      {
        Global.MainForm.ActiveDocument = editorForm;

        editorForm.Editor.SuspendLayout();

        // The caret position is saved before appending and restored afterwards, so the text lands
        // at the end of the document without moving the user's cursor.
        int caretAt = editorForm.Editor.Caret.Offset;
        editorForm.Editor.Document.AppendText(text);

        editorForm.Editor.Caret.Offset = caretAt;

        editorForm.Editor.ResumeLayout();
      }
    }
  }

  private BarCheckItem scriptApplyFormatOnTheFlyButton;

  private Quest.Toad.Notification.OutputEventArgs.OutputCategory notificationCategory;
  
  /// <summary>
  /// The check box state is copied into BrowserSettings, so later pages start with the same choice.
  /// The icon then changes to show whether auto-format is on.
  /// </summary>
  private void scriptApplyFormatOnTheFlyButton_ItemClick(object sender, ItemClickEventArgs e)
  {
    BrowserSettings.Instance.AutoFormatGeneratedSQL = this.scriptApplyFormatOnTheFlyButton.Checked;

    if (this.scriptApplyFormatOnTheFlyButton.Checked)
    {
      this.scriptApplyFormatOnTheFlyButton.ImageIndex = 500;
    }
    else
    {
      this.scriptApplyFormatOnTheFlyButton.ImageIndex = 499;
    }


  }
    #endregion implementation
  }
}
