/*
 * Holds trace settings: an enabled flag, a file path and a filename.
 */
namespace Quest.SoX.Reporting
{
    public class ReportTrace
{
    public string TraceFilePath {get; set;}
    public string TraceFilename {get; set;}
    public bool TraceEnabled {get; set;}



    public ReportTrace()
    {

    }

}

}
