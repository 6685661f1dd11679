using Quest.Toad.Gui;

namespace Quest.Toad.Analyst
{
    /// <summary>
    /// The introduction page of the report group; it is closed when the first report opens.
    /// </summary>
    public class AnalystReportIntroForm : DocumentForm
    {
    }
}
