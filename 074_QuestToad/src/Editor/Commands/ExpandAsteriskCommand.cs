/*
 * Replaces an asterisk the user has just typed in the SQL editor with the column list that code
 * insight offers for it. Execute finds the editor's connection and database context and deletes
 * the character before the caret. It copies the text and puts a '*' back at the caret, then finds
 * the parser chunk that holds that position. It starts an insight lookup and polls the insight
 * list every 50 ms, for up to five seconds after the command was created. Items of the
 * ExpandAsterisk kind are joined with ", " and put in place of the asterisk, and Success is set
 * when that happens.
 */
using System;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor.Commands;
using System.Threading;
using Quest.Toad.Notification;
using Quest.Toad.CodeInsight;
using Quest.Toad.Util;

namespace Quest.Toad.Editor.Commands
{
  // An EditCommand which expands an asterisk into the matching column list
  public sealed class ExpandAsteriskCommand : EditCommand
  {
    /// <summary>
    /// Stays false when no connection or chunk is found, when nothing arrives before the deadline,
    /// or when an exception is reported.
    /// </summary>
    public bool Success = false;
    /// <summary>
    /// The polling deadline is five seconds after this value, which is set when the command object
    /// is constructed rather than when Execute starts.
    /// </summary>
    private DateTime startDateTime = DateTime.Now;

    public override void Execute(EditCommandContext context)
    {
      // Uses the editor setting for browser filters, as a non-secondary lookup with no refresh.
      this.Execute(context.SyntaxEditor, context.Selection, EditorSettings.Instance.ApplyBrowserFilters, false, false);
    }
    public void Execute(SyntaxEditor editor, Selection selection, bool filtering, bool secondary, bool refresh)
    {
      EditorControl editorControl = editor.Parent as EditorControl;
      if (null != editorControl)
      {
        InsightLookupRequest request = null;
        LanguageDialect insight = null;
        try
        {
          int currentOffset = editor.Caret.Offset;
          Quest.Toad.Db.Connection currentConnection = GetActiveConnection(editor);
          if (currentConnection != null)
          {
            // The asterisk is taken to be the character just before the caret. For example, a
            // caret at 15 gives currentOffset 14.
            currentOffset = editor.Caret.Offset - 1;

            string selected = GetSelectedDatabase(editor);
            Parser.IParserChunk current = null;
            // The text is captured without the asterisk, so insight parses the statement without
            // it. The '*' is then reinserted so the editor still shows it while the lookup runs.
            editor.Document.DeleteText(DocumentModificationType.Typing, currentOffset, 1);
            string txt = editor.Document.GetText(LineTerminator.Newline);
            editor.Document.InsertText(DocumentModificationType.Undoable, editor.Caret.Offset, "*");
            // Keeps the last chunk that starts at or before currentOffset. If there is none, no
            // lookup is made.
            foreach (Parser.IParserChunk chunk in currentConnection.Parser.Chunks(txt))
            {
              if (chunk.Offset > currentOffset)
              {
                break;
              }
              current = chunk;
            }

            int insightOffset = currentOffset;
            if (current != null)
            {
              insight = currentConnection.Scheme.CodeInsight(currentConnection);
              // Cleared first so that only items produced by this request are counted.
              BaseDialect.ClearList(insight.IncludeInsightItems);
              HotTokenInsight hot = null;
              request = new InsightLookupRequest();
              // Passes a null hot token. The database passed is the one the SQL context names at
              // the offset, or else the selected one.
              insight.GetInsight(currentConnection, current, currentOffset, GetDefaultDatabase(currentConnection, txt, currentOffset, insight, selected), out insightOffset, filtering, secondary, refresh, hot, request);
              // test the list while waiting
              int len = 0;
              string str = string.Empty;
              // The results arrive into the shared list while this loop waits. Each pass rescans
              // the whole list and stops at the first pass that yields any text.
              while (DateTime.Now < this.startDateTime.AddSeconds(5))
              {
                Thread.Sleep(50);
                int cnt = 0;
                len = insight.IncludeInsightItems.Count;
                for (int i = 0; i < len; i++)
                {
                  object item = insight.IncludeInsightItems[i];
                  if (item is InsightItem)
                  {
                    InsightItem ii = (InsightItem)item;
                    if (ii.InsightType == InsightItemTypeEnum.ExpandAsterisk)
                    {
                      cnt++;
                      // Separators go only between items. For example, items A, B and C give "A,
                      // B, C".
                      if (cnt > 1)
                      {
                        str += ", ";
                      }
                      str += ii.Text;
                    }
                  }
                }
                if (!string.IsNullOrEmpty(str))
                {
                  // Deletes the asterisk at currentOffset and inserts the joined list at the
                  // caret.
                  editor.Document.DeleteText(DocumentModificationType.Typing, currentOffset, 1);
                  editor.Document.InsertText(DocumentModificationType.Undoable, editor.Caret.Offset, str);
                  this.Success = true;
                  break;
                }
              }

            }
          }
        }
        catch (Exception e)
        {
          // Errors are reported through the notification manager and not rethrown.
          NotificationManager.Exception(this, e);
        }
        finally
        {
          if (request != null)
          {
            request.Dispose();
            request = null;
          }
          if (insight != null)
          {
            // Clears the shared insight list so that later insight use does not see these items.
            BaseDialect.ClearList(insight.IncludeInsightItems);
          }
        }
      }
    }

    /// <summary>
    /// Prefers the editor form's connection, then the editor control's own. It falls back to the
    /// global current connection only when the editor's parent is not an EditorControl.
    /// </summary>
    private Quest.Toad.Db.Connection GetActiveConnection(SyntaxEditor editor)
    {
      Quest.Toad.Db.Connection result = null;
      EditorControl editorControl = editor.Parent as EditorControl;
      if (null != editorControl)
      {
        EditorForm form = editorControl.EditorForm;
        if (null != form)
        {
          result = (Quest.Toad.Db.Connection)form.Connection;
        }
        else
        {
          result = (Quest.Toad.Db.Connection)editorControl.Connection;
        }
      }
      else
      {
        result = Global.CurrentConnection as Quest.Toad.Db.Connection;
      }
      return result;
    }
    /// <summary>
    /// Same order as GetActiveConnection: form, then control, then the default schema of the global
    /// connection, and an empty string when there is no connection at all.
    /// </summary>
    private static string GetSelectedDatabase(SyntaxEditor editor)
    {
      EditorControl editorControl = editor.Parent as EditorControl;
      if (null != editorControl)
      {
        EditorForm form = editorControl.EditorForm;
        if (null != form)
        {
          return form.SelectedDatabase;
        }
        return editorControl.SelectedDatabase;
      }
      if (Global.CurrentConnection != null)
      {
        return Global.CurrentConnection.DefaultSchema;
      }
      return string.Empty;
    }

    /// <summary>
    /// A database named by the SQL context at the offset takes precedence. An empty name, or any
    /// exception from the lookup, keeps defaultDb.
    /// </summary>
    private string GetDefaultDatabase(Quest.Toad.Db.Connection conn, string sqlText, int offset, LanguageDialect insight, string defaultDb)
    {
      string result = defaultDb;
      try
      {
        string targetName = insight.GetContextDatabase(sqlText, offset, conn);
        if (!string.IsNullOrEmpty(targetName))
        {
          result = targetName;
        }
      }
      catch
      {
      }
      return result;
    }

  }
}
