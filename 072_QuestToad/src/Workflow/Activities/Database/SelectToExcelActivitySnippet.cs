/*
 * Saved form of a select-to-file step, serialized as XML. Load builds a new step from the six
 * stored settings, and PopulateSnippet copies the same six back from a step. Save performs that
 * copy and then rewrites FileName using an XmlSerializer of the snippet's own type. A setting
 * added to one copy but not the other is lost on load or on save.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;
using System.Workflow.ComponentModel;

namespace Quest.Toad.Workflow.Activities.Database
{
  /// <summary>
  /// Saved form of a select-to-file step: its script, the file it writes and how.
  /// </summary>
  [ToolboxItem(typeof(SnippetToolboxItem))]
  public sealed class SelectToExcelActivitySnippet : Snippet
  {
    /// <summary>
    /// XmlSerializer needs this parameterless constructor.
    /// </summary>
    public SelectToExcelActivitySnippet()
      : base()
    { }
    public SelectToExcelActivitySnippet(string fileName)
      : base(fileName)
    { }
    public override Type ActivityType
    {
      get { return typeof(SelectToExcelActivity); }
    }
    public override Activity Load()
    {
      SelectToExcelActivity activity = new SelectToExcelActivity();
      activity.LinkFile = LinkFile;
      activity.SqlScript = SqlScript;
      activity.FileType = FileType;
      activity.ExcelFileName = ExcelFileName;
      activity.Suffix = Suffix;
      activity.Overwrite = Overwrite;
      return activity;
    }
    public override void PopulateSnippet(Activity activity)
    {
      SelectToExcelActivity sa = activity as SelectToExcelActivity;
      // Any other step type leaves the snippet unchanged.
      if (sa != null)
      {
        LinkFile = sa.LinkFile;
        SqlScript = sa.SqlScript;
        FileType = sa.FileType;
        ExcelFileName = sa.ExcelFileName;
        Suffix = sa.Suffix;
        Overwrite = sa.Overwrite;
      }
    }
    public override void Save(Activity activity)
    {
      PopulateSnippet(activity);
      // The old file is deleted first because FileMode.CreateNew throws when the file already
      // exists.
      if (File.Exists(this.FileName)) File.Delete(this.FileName);
      XmlSerializer serializer = new XmlSerializer(this.GetType());
      using (FileStream fs = new FileStream(this.FileName, FileMode.CreateNew))
      {
        serializer.Serialize(fs, this);
      }
    }
    public bool LinkFile { get; set; }
    public string SqlScript { get; set; }
    public Automation.FileTypes FileType { get; set; }
    public string ExcelFileName { get; set; }
    public string Suffix { get; set; }
    public bool Overwrite { get; set; }
  }
}
