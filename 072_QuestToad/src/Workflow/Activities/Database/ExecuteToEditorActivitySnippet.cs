/*
 * Bridges an ExecuteToEditorActivity and an XML-serializable snippet. Load builds a new activity
 * from the snippet's four stored values, and PopulateSnippet copies those values back from an
 * activity. Save does that copy and then writes the whole snippet object to FileName with
 * XmlSerializer.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;
using System.Workflow.ComponentModel;

namespace Quest.Toad.Workflow.Activities.Database
{
  [ToolboxItem(typeof(SnippetToolboxItem))]
  public sealed class ExecuteToEditorActivitySnippet : Snippet
  {
    public ExecuteToEditorActivitySnippet()
      : base()
    { }
    public ExecuteToEditorActivitySnippet(string fileName)
      : base(fileName)
    { }
    public override Type ActivityType
    {
      get { return typeof(ExecuteToEditorActivity); }
    }
    /// <summary>
    /// Each call creates a new activity instance from the current snippet values.
    /// </summary>
    public override Activity Load()
    {
      ExecuteToEditorActivity activity = new ExecuteToEditorActivity();
      activity.LinkFile = LinkFile;
      activity.EditorFileName = EditorFileName;
      activity.SqlScript = SqlScript;
      activity.Suffix = Suffix;
      return activity;
    }
    public override void PopulateSnippet(Activity activity)
    {
      ExecuteToEditorActivity sa = activity as ExecuteToEditorActivity;
      // An activity of any other type, or null, is ignored and leaves the stored values unchanged.
      if (sa != null)
      {
        LinkFile = sa.LinkFile;
        this.EditorFileName = sa.EditorFileName;
        this.SqlScript = sa.SqlScript;
        this.Suffix = sa.Suffix;
      }
    }
    public override void Save(Activity activity)
    {
      PopulateSnippet(activity);
      // The existing file is removed first because FileMode.CreateNew throws when the file already
      // exists.
      if (System.IO.File.Exists(this.FileName)) System.IO.File.Delete(this.FileName);
      XmlSerializer serializer = new XmlSerializer(this.GetType());
      using (FileStream fs = new FileStream(this.FileName, FileMode.CreateNew))
      {
        serializer.Serialize(fs, this);
      }
    }
    public bool LinkFile
    {
      get; set;
    }
    public string SqlScript
    {
      get; set;
    }
    public string EditorFileName
    {
      get; set;
    }
    public string Suffix
    {
      get; set;
    }
  }
}
