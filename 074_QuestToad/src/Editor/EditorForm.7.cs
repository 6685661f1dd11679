using System;
using System.IO;
using Quest.Toad.Db;
using Quest.Toad.Notification;

namespace Quest.Toad.Editor
{
  /// <summary>
  /// The editor's members for saving, reuse, running a script file and focus notifications.
  /// </summary>
  public sealed partial class EditorForm
  {
    /// <summary>
    /// Saves the document, asking for a name when it has none; true when it is saved.
    /// </summary>
    public bool DoFileSaveEx()
    {
      return ForceSave();
    }

    /// <summary>
    /// An empty, unnamed and unmodified editor may be reused for the next file opened.
    /// </summary>
    public bool Recyclable
    {
      get { return !IsModified && string.IsNullOrEmpty(FileName) && !EditorHasText; }
    }

    public string PreferredExtension
    {
      get { return "sql"; }
    }

    public string SuggestedFileName
    {
      get { return string.IsNullOrEmpty(FileName) ? "Editor.sql" : Path.GetFileName(FileName); }
    }

    /// <summary>
    /// Opens the script file and runs it.
    /// </summary>
    public void DoExecute(string filename)
    {
      DoFileOpen(filename);
      ExecuteSqlScript();
    }

    public string ConnectionHint(IConnection connection)
    {
      return string.Empty;
    }

    public void ApplicationActivated(object sender, EventArgs args)
    {
    }

    public void CurrentControlChanged(object sender, EditControlEventArgs args)
    {
    }

    public void CurrentDocumentChanged(object sender, EditControlEventArgs args)
    {
    }
  }
}
