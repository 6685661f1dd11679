/*
 * Static helpers that resolve, embed and look up files for automation scripts, sharing four static
 * settings: the script folder, and flags for relative paths, embedded SQL or XML, and a running
 * script. Most path helpers first make CurrentScriptPath the process current directory, so
 * relative checks resolve against the script's folder. SaveEmbeddedSqlAndRelativePaths walks the
 * activity tree before saving, rewriting file paths and refreshing or clearing embedded content
 * for known activity types. FindReport, ReportIsDefined and ReportOutputIsDefined search the
 * activities that come before a given one, backwards through siblings and up through parents, for
 * attachments matching a description or file name.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.Serialization.Formatters.Soap;
using System.Text.RegularExpressions;
using System.Text;
using System.Workflow.ComponentModel;
using System.Xml;
using System;
using Quest.Toad.Automation;
using Quest.Toad.Util;
using Quest.Toad.Workflow.Activities;
using Quest.Toad.Workflow.Activities.Database;

namespace Quest.Toad.Workflow.UI
{
  public static class ToadFile
  {
    /// <summary>
    /// Treats the input as existing when its content already looks like SQL or an export
    /// definition. Otherwise it checks the bare file name in the current directory, then the path
    /// resolved against the current directory. Path exceptions are swallowed and count as not
    /// found.
    /// </summary>
    public static bool Exists(string path, string xml)
    {
      bool returnValue = false;

      if (!string.IsNullOrEmpty(CurrentScriptPath))
      {
        // Changes the process-wide current directory, which later relative checks here and
        // elsewhere depend on.
        Directory.SetCurrentDirectory(CurrentScriptPath);
      }

      returnValue = (IsSql(xml) || xml.Contains("<Quest.Toad.ImportExport.ExportEngine>"));

      if (!returnValue)
      {
        try
        {
          string fileName = Path.GetFileName(path);
          if (File.Exists(fileName))
          {
            returnValue = true;
          }
        }
        catch
        {
        }
      }
      if (!returnValue)
      {
        try
        {
          if (File.Exists(Path.GetFullPath(path)))
          {
            returnValue = true;
          }
        }
        catch
        {
        }
      }
      return returnValue;
    }

    public static bool IsSql(string testStr)
    {
      if (string.IsNullOrEmpty(testStr))
      {
        return false;
      }

      while (testStr.Contains("/*"))
      { //this loop cannot handle nested comments, but Oracle doesn't seem to acknowledge such anyways
        int start = testStr.IndexOf("/*");
        int end = testStr.IndexOf("*/", start + 1);
        if (end == -1)
        {
          break;
        }

        testStr = testStr.Remove(start, (end - start) + 2);
      }
      string[] sqlTokens = new string[] { "select", "create", "drop", "call", "insert", "update", "delete", "optimize", "begin", "commit", "exec", "execute" };
      // Tokens are split only on spaces, semicolons, CR and LF, and matched exactly. "select *
      // from t;" matches, but "select\t1" or "SELECT(1)" form tokens that match nothing. Line
      // comments are not removed.
      string[] testTokens = testStr.ToLower().Split(new string[] { " ", ";", "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries);
      foreach (string sqlTok in sqlTokens)
      {
        foreach (string testToken in testTokens)
        {
          if (testToken.Equals(sqlTok))
          {
            return true;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Returns an empty string when neither lookup finds the file. The bare-name match yields the
    /// script folder joined with the file name.
    /// </summary>
    public static string GetFullPath(string filepath)
    { //return fullpath if file exists in current directory
      string returnValue = string.Empty;

      if (!string.IsNullOrEmpty(CurrentScriptPath))
      {
        Directory.SetCurrentDirectory(CurrentScriptPath);
      }

      try
      {
        string fileName = Path.GetFileName(filepath);
        if (File.Exists(fileName))
        {
          returnValue = Path.Combine(ToadFile.currentScriptpath, fileName);
        }
      }
      catch 
      {
      }
      
      // A hit on the full path overrides the bare-name result. Path.Combine returns filepath
      // unchanged when it is rooted, so an absolute path comes back as given.
      try
      {
        if (File.Exists(filepath))
        {
          returnValue = Path.Combine(ToadFile.currentScriptpath, filepath);
        }
      }
      catch 
      {
      }
      return returnValue;
    }

    /// <summary>
    /// An empty path returns the script folder itself. A missing parent folder is created first; a
    /// relative folder is resolved against the process current directory, not explicitly against
    /// CurrentScriptPath.
    /// </summary>
    public static string GenerateFullPath(string filepath)
    {
      if (string.IsNullOrEmpty(filepath))
      {
        return ToadFile.currentScriptpath;
      }
      string folder = string.Empty;
      folder = Path.GetDirectoryName(filepath);
      if (!string.IsNullOrEmpty(folder) && !Directory.Exists(folder))
      {
        // create new directory
        Directory.CreateDirectory(folder);
      }
      return Path.Combine(ToadFile.currentScriptpath, filepath);
    }
    public static string CurrentScriptPath
    {
      get
      {
        return ToadFile.currentScriptpath;
      }
      set
      {
        ToadFile.currentScriptpath = value;
      }
    }

    public static bool UseRelativePaths
    {
      get
      {
        return ToadFile.useRelativePaths;
      }
      set
      {
        ToadFile.useRelativePaths = value;
      }
    }

    public static bool UseEmbeddedSql
    {
      get
      {
        return ToadFile.useEmbeddedSql;
      }
      set
      {
        ToadFile.useEmbeddedSql = value;
      }
    }

    public static bool RunningAutomationScript
    {
      get
      {
        return ToadFile.runningAutomationScript;
      }
      set
      {
        ToadFile.runningAutomationScript = value;
      }
    }

    /// <summary>
    /// When embedding is off this returns an empty string, which ConvertActivity writes back and so
    /// clears the stored SQL. When it is on, an existing file is passed to BindVariableCheck.GetSql
    /// along with the current embed; otherwise the current embed is kept.
    /// </summary>
    private static string GenerateEmbedSQL(string toSQLpath, string embed)
    {
      string returnValue = string.Empty;
      if (ToadFile.useEmbeddedSql)
      {
        if (File.Exists(toSQLpath))
        {
          returnValue = BindVariableCheck.GetSql(toSQLpath, embed);
        }
        else
        {
          returnValue = embed;
        }
      }
      return returnValue;
    }

    /// <summary>
    /// Also returns an empty string when embedding is off. When it is on, existing embedded XML
    /// wins: the file is read only if nothing is embedded yet and the file exists relative to the
    /// current directory.
    /// </summary>
    private static string GenerateEmbeddedXml(string file, string embed)
    {
      string returnValue = string.Empty;
      if (ToadFile.useEmbeddedSql)
      {
        if (string.IsNullOrEmpty(embed) && !string.IsNullOrEmpty(file) && File.Exists(Path.GetFullPath(file)))
        {
          returnValue = File.ReadAllText(file);
        }
        else
        {
          returnValue = embed;
        }
      }
      return returnValue;
    }

    public static string GenerateRelativePath(string toPath)
    {
      if (string.IsNullOrEmpty(toPath))
      {
        return toPath;
      }

      // A path holding a variable such as "#dir#\out.csv" is returned untouched, because it can
      // only be resolved when the script runs.
      Regex gatherVariablePattern = new Regex(@"(?:\#[^\#]*\#)"); //sample: @"#jim#"
      if (gatherVariablePattern.Match(toPath).Success)
      {
        //variable path defined as the refreshsnapshot source file
        return toPath;
      }

      if (!string.IsNullOrEmpty(CurrentScriptPath))
      {
        Directory.SetCurrentDirectory(CurrentScriptPath);
      }
      
      string returnValue = toPath;
      try
      {
        // With relative paths off, the path is made absolute against the current directory; Uri
        // collapses "." and ".." segments. Any exception returns the input unchanged.
        if (!ToadFile.useRelativePaths)
        {
          return new Uri(Path.Combine(Directory.GetCurrentDirectory(), toPath)).LocalPath;
        }
        returnValue = Global.EvaluateRelativePath(ToadFile.currentScriptpath, toPath);
      }
      catch 
      {
      }
      return returnValue;
    }
    /// <summary>
    /// Only top-level activities are passed in; ConvertActivity handles the nested ones.
    /// </summary>
    public static void SaveEmbeddedSqlAndRelativePaths(ToadAutomationScript script)
    {
      foreach (Activity activity in script.Activities)
      {
        ConvertActivity(activity);
      }
    }

    private static void ConvertActivity(Activity act)
    {
      // Dispatch is on the short type name, so only these exact class names are converted.
      // Unlisted types keep their paths and embedded content but are still recursed into below.
      switch (act.GetType().Name)
      {
        case "ArchiveActivity":
          ArchiveActivity archiveActivity = act as ArchiveActivity;
          foreach (FileDescription description in archiveActivity.ArchiveFiles)
          {
            description.FileName = GenerateRelativePath(description.FileName);
          }
          break;
        case "CopyFileActivity":
          CopyFileActivity copyFileActivity = act as CopyFileActivity;
          copyFileActivity.SourceFileName = GenerateRelativePath(copyFileActivity.SourceFileName);
          break;
        case "DataCleansingActivity":
          DataCleansingActivity dataCleansingActivity = act as DataCleansingActivity;
          // The embedded XML is read through the original file path before that path is rewritten.
          // The same order is used for the export, import, pivot and report cases.
          dataCleansingActivity.DataCleansingXml = GenerateEmbeddedXml(dataCleansingActivity.DataCleansingFileName, dataCleansingActivity.DataCleansingXml);
          dataCleansingActivity.ResultFileName = GenerateRelativePath(dataCleansingActivity.ResultFileName);
          break;
        case "DataCompareActivity":
          DataCompareActivity dataCompareActivity = act as DataCompareActivity;
          dataCompareActivity.ProjectFileName = GenerateRelativePath(dataCompareActivity.ProjectFileName);
          dataCompareActivity.ResultFileName = GenerateRelativePath(dataCompareActivity.ResultFileName);
          dataCompareActivity.SyncScriptName = GenerateRelativePath(dataCompareActivity.SyncScriptName);
          break;
        case "DataVisualizationActivity":
          DataVisualizationActivity dataVisualizationActivity = act as DataVisualizationActivity;
          dataVisualizationActivity.VisualizationDocument = GenerateRelativePath(dataVisualizationActivity.VisualizationDocument);
          dataVisualizationActivity.ResultFileName = GenerateRelativePath(dataVisualizationActivity.ResultFileName);
          break;
        case "DeleteFilesActivity":
          DeleteFilesActivity deleteActivity = act as DeleteFilesActivity;
          foreach (FileDescription description1 in deleteActivity.Files)
          {
            description1.FileName = GenerateRelativePath(description1.FileName);
          }
          break;
        case "ExecuteToEditorActivity":
          ExecuteToEditorActivity executeToEditorActivity = act as ExecuteToEditorActivity;
          // The script path is rewritten only for a linked file. The embed step then uses
          // whichever path is now stored.
          if (executeToEditorActivity.LinkFile)
          {
            executeToEditorActivity.SqlScript = GenerateRelativePath(executeToEditorActivity.SqlScript);
          }
          executeToEditorActivity.EditorFileName = GenerateRelativePath(executeToEditorActivity.EditorFileName);
          executeToEditorActivity.SqlScriptEmbed = GenerateEmbedSQL(executeToEditorActivity.SqlScript, executeToEditorActivity.SqlScriptEmbed);
          break;
        case "ExportWizardActivity":
          ExportWizardActivity exportWizardActivity = act as ExportWizardActivity;
          exportWizardActivity.ExportTemplateXml = GenerateEmbeddedXml(exportWizardActivity.ExportTemplate, exportWizardActivity.ExportTemplateXml);
          exportWizardActivity.ExportTemplate = GenerateRelativePath(exportWizardActivity.ExportTemplate);
          break;
        case "FindAndReplaceFileActivity":
          FindAndReplaceFileActivity findAndReplaceActivity = act as FindAndReplaceFileActivity;
          foreach (FindAndReplaceDescription findAndReplaceDescription in findAndReplaceActivity.Descriptions)
          {
            findAndReplaceDescription.SourceFileName = GenerateRelativePath(findAndReplaceDescription.SourceFileName);
            findAndReplaceDescription.DestinationFolder = GenerateRelativePath(findAndReplaceDescription.DestinationFolder);
          }
          break;
        case "FtpActivity":
          FtpActivity ftpActivity = act as FtpActivity;
          foreach (FileDescription uploadFile in ftpActivity.UploadFiles)
          {
            uploadFile.FileName = GenerateRelativePath(uploadFile.FileName);
          }
          break;
        case "ImportWizardActivity":
          ImportWizardActivity importWizardActivity = act as ImportWizardActivity;
          importWizardActivity.ImportTemplateXml = GenerateEmbeddedXml(importWizardActivity.ImportTemplate, importWizardActivity.ImportTemplateXml);
          importWizardActivity.ImportTemplate = GenerateRelativePath(importWizardActivity.ImportTemplate);
          break;
        case "RefreshPivotReportActivity":
          RefreshPivotReportActivity refreshPivotReportActivity = act as RefreshPivotReportActivity;
          refreshPivotReportActivity.PivotGridFileXml = GenerateEmbeddedXml(refreshPivotReportActivity.PivotGridFile, refreshPivotReportActivity.PivotGridFileXml);
          refreshPivotReportActivity.ReportFileName = GenerateRelativePath(refreshPivotReportActivity.ReportFileName);
          refreshPivotReportActivity.PivotGridFile = GenerateRelativePath(refreshPivotReportActivity.PivotGridFile);
          break;
        case "RunActivity":
          RunActivity runActivity = act as RunActivity;
          runActivity.Program = GenerateRelativePath(runActivity.Program);
          break;
        case "RunAutomationScriptActivity":
          RunAutomationScriptActivity runAutomationScriptActivity = act as RunAutomationScriptActivity;
          runAutomationScriptActivity.AutomationScript = GenerateRelativePath(runAutomationScriptActivity.AutomationScript);
          // Here the path is rewritten first, so the embedded script is read through the new
          // relative or absolute path.
          runAutomationScriptActivity.ScriptEmbed = GenerateEmbeddedXml(runAutomationScriptActivity.AutomationScript, runAutomationScriptActivity.ScriptEmbed);
          break;
        case "SchemaCompareActivity":
          SchemaCompareActivity schemaCompareActivity = act as SchemaCompareActivity;
          schemaCompareActivity.ProjectFileName = GenerateRelativePath(schemaCompareActivity.ProjectFileName);
          schemaCompareActivity.SummaryReportFileName = GenerateRelativePath(schemaCompareActivity.SummaryReportFileName);
          schemaCompareActivity.DetailReportFileName = GenerateRelativePath(schemaCompareActivity.DetailReportFileName);
          break;
        case "SelectDataActivity":
          SelectDataActivity selectDataActivity = act as SelectDataActivity;
          if (selectDataActivity.LinkFile)
          {
            selectDataActivity.SqlScript = GenerateRelativePath(selectDataActivity.SqlScript);
          }
          selectDataActivity.SqlScriptEmbed = GenerateEmbedSQL(selectDataActivity.SqlScript, selectDataActivity.SqlScriptEmbed);
          break;
        case "SelectToExcelActivity":
          SelectToExcelActivity selectToExcelActivity = act as SelectToExcelActivity;
          if (selectToExcelActivity.LinkFile)
          {
            selectToExcelActivity.SqlScript = GenerateRelativePath(selectToExcelActivity.SqlScript);
          }
          selectToExcelActivity.SqlScriptEmbed = GenerateEmbedSQL(selectToExcelActivity.SqlScript, selectToExcelActivity.SqlScriptEmbed);
          if (!string.IsNullOrEmpty(selectToExcelActivity.ExcelFileName)) { selectToExcelActivity.ExcelFileName = GenerateRelativePath(selectToExcelActivity.ExcelFileName); } ;
          break;
        case "SendEmailActivity":
          SendEmailActivity sendEmailActivity = act as SendEmailActivity;
          foreach (FileDescription attachment in sendEmailActivity.AttachmentFiles)
          {
            attachment.FileName = GenerateRelativePath(attachment.FileName);
          }
          break;
        case "ToadReportActivity":
          ToadReportActivity reportActivity = act as ToadReportActivity;
          foreach (FileDescriptionXml reportFile in reportActivity.ReportFileNames)
          {
            reportFile.Xml = GenerateEmbeddedXml(reportFile.FileName, reportFile.Xml);
            reportFile.FileName = GenerateRelativePath(reportFile.FileName);
          }
          reportActivity.ResultFileName = GenerateRelativePath(reportActivity.ResultFileName);
          break;
      }

      {
        // Runs for every activity, including those handled above, so nested activities anywhere in
        // the tree are converted.
        if (act is CompositeActivity)
        {
          CompositeActivity composite = act as CompositeActivity;
          foreach (Activity child in composite.Activities)
          {
            ConvertActivity(child);
          }
        }
      }
    }

    public static DataSet LoadDataSet(string file)
    {
      DataSet returnvalue = new DataSet();
      // The argument may be either XML text or a file path. Text is recognised by an XML
      // declaration or the export-engine root tag; anything else is read as a path.
      if (file.Contains("<?xml version=") || file.Contains("<Quest.Toad.ImportExport.ExportEngine>"))
      {
        // UTF-8 keeps non-ASCII characters in the content intact before parsing.
        byte[] byteArray = Encoding.UTF8.GetBytes(file);
        MemoryStream stream = new MemoryStream(byteArray);
        returnvalue.ReadXml(stream);
      }
      else
      {
        returnvalue.ReadXml(file);
      }
      return returnvalue;
    }

    public static XmlDocument LoadXml(string file)
    {
      XmlDocument returnvalue = new XmlDocument();
      // With no resolver, external resources referenced by the document are not fetched while
      // loading.
      returnvalue.XmlResolver = null;
      if (file.Contains("<?xml version=") || file.Contains("<Quest.Toad.ImportExport.ExportEngine>"))
      {
        returnvalue.LoadXml(file);
      }
      else
      {
        // If neither lookup in GetFullPath finds the file, the result is an empty string and Load
        // throws.
        returnvalue.Load(GetFullPath(file));
      }
      return returnvalue;
    }
    
    /// <summary>
    /// act must have a parent, and the search starts at the sibling just before it. For a script
    /// [A, Seq[B, X]] with A holding the matching attachment, FindReport(X) checks B, then moves up
    /// to the script at index 0 and returns A's file name.
    /// </summary>
    public static string FindReport(Activity act, FileDescription fileDescription)
    {
      int startIndex = act.Parent.Activities.IndexOf(act) - 1;
      return FindReportsInCompositeActivity(act.Parent, startIndex, fileDescription);
    }

    private static string FindReportsInCompositeActivity(CompositeActivity activity, int startIndex, FileDescription fileDescription)
    {
      if (startIndex >= 0)
      { // start just before the execute activity
        for (int i = startIndex; i >= 0; i--)
        {
          Activity child = activity.Activities[i];
          if (child.Enabled)
          {
            // An attachment is checked before the composite case, so a composite that is also an
            // attachment is not descended into. Disabled activities are skipped together with
            // their children.
            if (child is IAttachment)
            {
              foreach (FileDescription description in (child as IAttachment).Items)
              {
                if (description.Description.Equals(fileDescription.Description))
                {
                  return description.FileName;
                }
              }
            }
            else if (child is CompositeActivity)
            {
              // This returns straight away, but the nested call continues on its own: if nothing
              // matches inside the child, it climbs back to this composite at the child's index
              // minus one, so earlier siblings are still searched. An empty composite gives -1 and
              // goes straight up.
              int index = (child as CompositeActivity).Activities.Count - 1;
              return FindReportsInCompositeActivity(child as CompositeActivity, index, fileDescription);
            }
          }
        }
      }
      // The root has no parent, so the search ends here and returns null.
      if (activity.Parent == null)
      {
        return null;
      }

      int parentStartIndex = activity.Parent.Activities.IndexOf(activity as Activity) - 1;
      return FindReportsInCompositeActivity(activity.Parent as CompositeActivity, parentStartIndex, fileDescription);
    }

    /// <summary>
    /// Pre-order flattening of the tree. Any ToadAutomationScript instance is left out of the list,
    /// but its children are still included.
    /// </summary>
    public static List<Activity> AllActivities(Activity activity)
    {
      List<Activity> list = new List<Activity>();
      if (!(activity is ToadAutomationScript))
      {
        list.Add(activity);
      }
      
      if (activity is CompositeActivity)
      {
        foreach (Activity child in (activity as CompositeActivity).Activities)
        {
          list.AddRange(AllActivities(child));
        }
      }
      return list;
    }

    /// <summary>
    /// Uses the same backward, upward walk as FindReport and compares item descriptions with the
    /// given text.
    /// </summary>
    public static bool ReportIsDefined(Activity act, string description)
    {
      int startIndex = act.Parent.Activities.IndexOf(act) - 1;
      return ReportIsDefinedInCompositeActivity(act.Parent, startIndex, description);
    }

    private static bool ReportIsDefinedInCompositeActivity(CompositeActivity activity, int startIndex, string description)
    {
      if (startIndex >= 0)
      { // start just before the execute activity
        for (int i = startIndex; i >= 0; i--)
        {
          Activity child = activity.Activities[i];
          if (child.Enabled)
          {
            if (child is IAttachment)
            {
              foreach (FileDescription fileDescription in (child as IAttachment).Items)
              {
                if (fileDescription.Description.Equals(description))
                {
                  return true;
                }
              }
            }
            else if (child is CompositeActivity)
            {
              int index = (child as CompositeActivity).Activities.Count - 1;
              return ReportIsDefinedInCompositeActivity(child as CompositeActivity, index, description);
            }
          }
        }
      }
      if (activity.Parent == null)
      {
        return false;
      }

      int parentStartIndex = activity.Parent.Activities.IndexOf(activity as Activity) - 1;
      return ReportIsDefinedInCompositeActivity(activity.Parent as CompositeActivity, parentStartIndex, description);
    }

    public static string ReportOutputIsDefined(Activity act, string reportName)
    {
      int startIndex = act.Parent.Activities.IndexOf(act) - 1;
      return ReportOutputIsDefinedInCompositeActivity(act.Parent, startIndex, reportName);
    }

    private static string ReportOutputIsDefinedInCompositeActivity(CompositeActivity activity, int startIndex, string reportName)
    {
      if (startIndex >= 0)
      { // start just before the execute activity
        for (int i = startIndex; i >= 0; i--)
        {
          Activity child = activity.Activities[i];
          if (child.Enabled)
          {
            // Unlike the other searches, composites are checked first, so a composite is always
            // descended into.
            if (child is CompositeActivity)
            {
              int index = (child as CompositeActivity).Activities.Count - 1;
              return ReportOutputIsDefinedInCompositeActivity(child as CompositeActivity, index, reportName);
            }
            else
            {
              var prop = child.GetType().GetProperty("Items");
              if (prop != null)
              {
                // The Items property is found by name through reflection and must hold a
                // List<FileDescription>; any other type makes the cast throw.
                var items = (List<FileDescription>)prop.GetValue(child, null);
                foreach (FileDescription fileDescription in items)
                {
                  // The match is by suffix on the bare file name. For reportName "out\sales.xlsx",
                  // a description "Monthly sales.xlsx" matches and the owning activity's name is
                  // returned; if nothing matches, the result is an empty string.
                  if (fileDescription.Description.EndsWith(Path.GetFileName(reportName)))
                  {
                    return child.Name;
                  }
                }
              }
            }
          }
        }
      }
      if (activity.Parent == null)
      {
        return string.Empty;
      }

      int parentStartIndex = activity.Parent.Activities.IndexOf(activity as Activity) - 1;
      return ReportOutputIsDefinedInCompositeActivity(activity.Parent as CompositeActivity, parentStartIndex, reportName);
    }

    /// <summary>
    /// Shared static state for every caller: the script folder defaults to empty, which leaves the
    /// current directory untouched, and all three flags default to false.
    /// </summary>
    private static string currentScriptpath = string.Empty;
    private static bool useEmbeddedSql = false;
    private static bool useRelativePaths = false;
    private static bool runningAutomationScript = false;
  }
}
