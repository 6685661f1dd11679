using System;
using System.IO;
using Quest.Toad.Db;
using Quest.Toad.Notification;
using Quest.Toad.Util;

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

    /// <summary>
    /// Auto commit of the editor's statements; Connection follows the connection's setting.
    /// </summary>
    public DocumentAutoCommitEnum AutoCommit
    {
      get { return autoCommit; }
      set { autoCommit = value; }
    }

    public bool AutoCommitSupported
    {
      get { return Connection != null; }
    }

    public void Commit()
    {
      if (Connection != null)
        Connection.Commit();
    }

    public void Rollback()
    {
      if (Connection != null)
        Connection.Rollback();
    }

    /// <summary>
    /// Gives the engine the editor's auto commit, or the connection's when it follows it.
    /// </summary>
    private void SetupScriptEngineAutoCommit(ScriptEngine engine)
    {
      if (autoCommit == DocumentAutoCommitEnum.On)
        engine.AutoCommit = Global.Settings.AutoCommitEachStatement ? AutoCommitEnum.EveryStatement : AutoCommitEnum.On;
      else if (autoCommit == DocumentAutoCommitEnum.Off)
        engine.AutoCommit = AutoCommitEnum.Off;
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
