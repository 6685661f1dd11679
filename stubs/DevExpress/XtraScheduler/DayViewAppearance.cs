// Stand-in for DevExpress: the appearances of the parts of a day view.
using DevExpress.Utils;

namespace DevExpress.XtraScheduler
{
    public class DayViewAppearance
    {
        public AppearanceObject AllDayArea { get; } = new AppearanceObject();
        public AppearanceObject HeaderCaption { get; } = new AppearanceObject();
        public AppearanceObject TimeRulerNowArea { get; } = new AppearanceObject();
        public AppearanceObject TimeRulerNowLine { get; } = new AppearanceObject();
    }
}
