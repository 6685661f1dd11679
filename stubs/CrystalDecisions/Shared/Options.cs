// Stand-in for Crystal Reports (CrystalDecisions.Shared): print and export options and the request
// context of cached reports, as far as the project's code names them.
namespace CrystalDecisions.Shared
{
    public enum PaperOrientation
    {
        DefaultPaperOrientation,
        Landscape
    }

    public class ExportOptions
    {
    }

    public class RequestContext
    {
    }
}
