/*
 * Opens or reuses editor windows and supplies the editor's document-level behavior: hover hint,
 * preview text, tab caption, editing state and read-only flag. The NewEditorForm overloads create
 * a form, add it to Global.MainForm and focus its editor; the ITrl overload first looks for an
 * open editor bound to the same object. ActionHandlerExecute and SendToEditorIdleDelegate read the
 * data objects behind a bar item, either opening an editor per object or deciding whether the item
 * is enabled. The EditorState and ReadOnly setters change the control, then refresh file and
 * editor status.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using System.Linq;
using System.Data;
using ActiproSoftware.UIStudio;
using ActiproSoftware.UIStudio.Dock;
using Quest.Toad.DocumentRecovery;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.XtraBars;
using Quest.Toad.ActionManagement;
using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.Gui;
using Quest.Toad.Notification;
using Quest.Toad.Settings;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using ITrl = Quest.Toad.Trl.ITrl;

namespace Quest.Toad.Editor
{
  public sealed partial class EditorForm : ActionDocument, ISqlDocument, IBarPublisher, DocumentRecovery.IDocumentRecovery, IFocusEventSink, ISettingsEventSink, IConnectionHintExtender, IEditControlEx, IEditControlExecute, IDocumentAutoCommit
	{
    #region Static methods
		/// <summary>
		/// Create new editor window
		/// </summary>
		public static EditorForm NewEditorForm()
		{
			EditorForm editorWindow = new EditorForm();

			Global.MainForm.AddDocument(editorWindow);

			editorWindow.Editor.Focus();

			return editorWindow;
		}

    public static EditorForm NewEditorForm(ITrl trl)
    {
      EditorForm editorWindow = null;
      //
      // Look for an editor window
      //
      foreach (DocumentForm doc in Global.MainForm.Documents)
      {
        // The loop does not break, so if several open editors match, the last one found is made
        // active and returned.
        if (doc is EditorForm && ((EditorForm)doc).DatabaseObjectTrl == trl)
        {
          editorWindow = (EditorForm)doc;
          Global.MainForm.ActiveDocument = editorWindow;
        }
      }
      if (editorWindow == null)
      {
        // No match: a new form is created, bound to trl, and its caret is placed at the start of
        // the text.
        editorWindow = NewEditorForm();
        editorWindow.DatabaseObjectTrl = trl;
        editorWindow.Editor.Caret.Offset = 0;
      }

      return editorWindow;
    }

		/// <summary>
		/// Create new editor window specifying its contents..
		/// </summary>
		/// <param name="text">Text to show in the editor.</param>
		/// <returns>The new Editor window object.</returns>
    public static EditorForm NewEditorForm(string text)
		{
			EditorForm editorForm = NewEditorForm();
		  // The text is passed on only after the form has been added to the main form and focused.
		  editorForm.ReceiveSql(text);
			return editorForm;
		}

	    
		public static void ActionHandlerExecute(object sender, ItemClickEventArgs e)
		{
			UIActionEntry entry = UIActionEntry.GetUIActionEntry(e.Item);

			if (entry != null)
			{
				ActionEntry action = entry.InvocationPoint.Action;
				ITrl[] trls = entry.UIInvocationPoint.GetDataTrls();
				// A null or empty array opens nothing, and only ITrlSource entries open, or
				// reactivate, an editor.
				if (trls != null && trls.Length > 0)
				{
					foreach (ITrl trl in trls)
					{
						if (trl is ITrlSource)
						{
              NewEditorForm(trl);
						}
					}
				}
			}
		}

    public static void SendToEditorIdleDelegate(BarItem item)
    {
      UIActionEntry entry = UIActionEntry.GetUIActionEntry(item);
      ITrl[] trls = entry.UIInvocationPoint.GetDataTrls();
      // The item starts disabled; any cube object in the list disables it at once and ends the
      // scan, even if earlier entries had enabled it.
      bool enabled = false;
      if (trls != null)
        foreach (ITrl trl in trls)
        {
          if (trl.IsCubeObject())
          {
            item.Enabled = false;
            return;
          }
          if (trl.IsCubeSlice())
          {
            enabled = true;
          }
          if (trl is ITrlSource || trl.Parser.Type.Equals("SNAPSHOT") ||
                trl.Connection.Type.Equals("Cloud Database", StringComparison.InvariantCultureIgnoreCase) ||
                (trl.Connection.Type.Equals("TeamServer", StringComparison.InvariantCultureIgnoreCase) &&
                  (trl.Parser.Type.Equals("DATASET") || trl.Parser.Type.Equals("VIEW"))))
          {
            if (!(trl is ITrlAuthKey) || (trl is ITrlAuthKey && ((ITrlAuthKey)trl).IsDataKeyed))
            {
              enabled = true;
            }
            ITrlTypeExtended trlTypeExtended = trl as ITrlTypeExtended;
            bool trlExtended = trlTypeExtended != null && trlTypeExtended.SupportsColumnCategories;
            // One entry can clear what an earlier one set: a cube slice sets enabled to true, but
            // a later ITrlSource entry whose type supports column categories turns it back to
            // false.
            enabled = enabled && !trlExtended;
          }
        }
      item.Enabled = enabled;
    }

    #endregion

    public System.Data.IDbConnection GetActiveDbConnection()
    {
      // The connection is allocated first so that the results control is pointed at the same
      // connection that is returned.
      ScriptManager.AllocateDbConnection();
      if (scriptResultsControl != null)
      {
        scriptResultsControl.SetOutputConnection(this.Connection, ScriptManager.DbConnection);
      }
      return ScriptManager.DbConnection;
    }

    internal ScriptEngineManager ScriptManager
    {
      get
      {
        return this.scriptManager;
      }
    }

    #region ActionDocument overrides

    public override string DocumentHint()
    {
      StringBuilder sb = new StringBuilder();
      // Each later part of the hint starts with a newline, giving one line each for file,
      // connection, category, live engines and preview.
      sb.Append(Global.GetString(typeof(EditorForm), "Editor {0}", FileName));

      if (this.Connection != null)
      {
        sb.Append(Global.GetString(typeof(EditorForm), "\nConnection: {0}", this.Connection.Name));

        if (this.Connection.ConnectOptions.Category != null)
        {
          sb.Append(Global.GetString(typeof(EditorForm), "\nCategory: {0}", this.Connection.ConnectOptions.Category.Name));
        }
      }

      foreach (ScriptEngine result in scriptManager.ActiveEngines)
      {
        // Engines that are no longer alive add no line.
        if (result.IsAlive)
          sb.Append("\n" + result.Description);
      }
      string preview = DocumentPreview();
      if (!String.IsNullOrEmpty(preview))
      {
        sb.Append("\n");
        sb.Append("Preview: ");
        sb.Append(preview);
      }
      return sb.ToString();
    }

    public override bool CurrentConnectionDocument
    {
      get
      {
        // True when there is no connection or the connection is not heterogeneous.
        return this.Connection == null || !this.Connection.Capabilities.Heterogeneous;
      }
    }

    public EditorStateEnum EditorState
    {
      get { return this.editorState; }
      set
      {
        // Assigning the current state does nothing, so status refreshes run only on a real change.
        if (value != this.editorState)
        {
          if (value == EditorStateEnum.Debugging)
          {
            // Debugging locks the text; Normal clears the suspended line with -1 and unlocks it;
            // other states leave ReadOnly as it is.
            this.editorControl.ReadOnly = true;
          }
          else if (value == EditorStateEnum.Normal)
          {
            this.editorControl.SuspendedLine = -1;
            this.editorControl.ReadOnly = false;
          }
 
          if (groupExecutionControl1 != null)
          {
            // Group execution is allowed only in the Normal state.
            groupExecutionControl1.AllowEnable = value == EditorStateEnum.Normal;
          }

          this.editorState = value;
          updateFileStatus();
          updateEditorStatus();
        }
      }
    }

    public override string ModuleCaption()
    {
       // An empty caption is returned when document tabs already show connection info and a
       // connection exists.
       if (Global.Settings.ShowConnectionInfoOnDocumentTabs && Connection != null)
         return string.Empty;
       return "Editor";
    }

    public override string DocumentPreview()
    {
      // Example: a 100-character document is returned whole; a 300-character one gives its first
      // 250 characters plus "...".
      if (Editor.Document.Length < 250)
        return EditorText;
      return Editor.Document.GetSubstring(0, 250) + "...";
    }

		/// <summary>
    /// Returns true if the file has been marked as read-only.
		/// </summary>
    public bool ReadOnly
    {
      get
      {
        // Each get asks EditorControl.FileIsReadOnly about the current FileName; no flag is stored
        // on the form.
        return EditorControl.FileIsReadOnly(this.FileName);
      }
      set
      {
        // The file flag is set before the status refresh, and the script map then mirrors the same
        // value.
        setFileReadOnly(value);
        updateFileStatus();
        m_scriptMap.ReadOnly = value;
      }
    }

    #endregion
	}
}
