// Stand-in for DevExpress: the localizer that gives the bars' own captions; the program sets its own.
namespace DevExpress.XtraBars.Localization
{
    public class BarLocalizer
    {
        public static BarLocalizer Active { get; set; } = new BarLocalizer();
    }
}
