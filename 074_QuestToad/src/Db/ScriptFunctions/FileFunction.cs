/*
 * Implements the FILE script function, which reads a file relative to the context's working
 * directory and returns its text for re-parsing with an end marker line appended. Before it
 * switches FileName, WorkingDirectory and Line to the included file, it pushes the caller's
 * position onto StackTrace and adds a pre-process handler. When that handler meets the marker
 * statement, it pops the entry, restores the position, removes itself and replaces the marker with
 * an end-of-file result.
 */
namespace Quest.Toad.Db.ScriptFunctions
{
  using System.IO;
  using System.Text;
  using System.Text.RegularExpressions;

  using Quest.Toad.Exceptions;

  public sealed class FileFunction : ScriptFunction
  {
    /// <summary>
    /// The constructor is private, so Init is the only way to create and register the instance
    /// under FILE.
    /// </summary>
    private FileFunction() : base("FILE") { }

    public override bool ThreadSafe { get { return true; } }

    public override string DescribeCall(string function) { return null; }

    public override void ImplementCall(string name, string parameters, SpecialExecuteContext context)
    {
      // The parameter is evaluated as an expression, and a relative result is combined with the
      // working directory. For example, "a.sql" with working directory C:\s opens C:\s\a.sql,
      // while a rooted result is used as it is.
      FileInfo file = new FileInfo(Path.Combine(context.WorkingDirectory.FullName, ScriptFunction.Evaluate(context, parameters).ToString()));
      StreamReader sr = file.OpenText();
      StringBuilder sb = new StringBuilder();
      sb.Append(sr.ReadToEnd());
      sr.Close();
      // EndFileBlock recognises this marker through findIfStatements.
      sb.Append("\n-- TOAD: ENDFILE\n");

      // The caller's file and line are pushed before FileName and Line change, so the entry
      // records where to return to.
      context.StackTrace.Add(new SpecialExecuteContext.StackTraceEntry(context.FileName, context.Line));
      context.AddPreProcessHandler(new SpecialExecuteContext.PreProcessEventHandler(EndFileBlock), null);
      context.FileName = file.FullName;
      context.WorkingDirectory = file.Directory;
      context.Line = 0;
      context.Result = sb.ToString();
      context.Processing = SpecialExecuteContext.SpecialExecuteProcessing.ReParse;
    }

    private void EndFileBlock(object sender, SpecialExecuteContext.PreProcessEventArgs args)
    {
      SpecialExecuteContext context = args.Context;

      // Statements that are not the marker pass through unchanged.
      Match match = findIfStatements.Match(context.Sql);
      if (match.Success)
      {
        // With nested includes, the last entry belongs to the innermost file being closed.
        SpecialExecuteContext.StackTraceEntry entry = context.StackTrace[context.StackTrace.Count - 1];
        context.StackTrace.Remove(entry);

        context.Line = entry.Line;
        context.FileName = entry.FileName;
        context.WorkingDirectory = new FileInfo(entry.FileName).Directory;

        context.RemovePreProcessHandler(new SpecialExecuteContext.PreProcessEventHandler(EndFileBlock));
        context.Result = Util.Global.GetString(typeof(FileFunction), "End of file");
        context.Processing = SpecialExecuteContext.SpecialExecuteProcessing.Replace;
      }
    }

    /// <summary>
    /// Matches a whole statement such as "-- TOAD: ENDFILE" or "--:endfile", ignoring case, with
    /// the TOAD word optional.
    /// </summary>
    static Regex findIfStatements = new Regex(@"^\s*--(\s*TOAD)?\s*\:\s*(ENDFILE)\s*$", RegexOptions.IgnoreCase);

    public static void Init()
    {
      new FileFunction();
    }
  }
}
