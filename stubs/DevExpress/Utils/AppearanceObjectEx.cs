// Stand-in for DevExpress: an appearance whose options are AppearanceOptionsEx (style conditions use it).
namespace DevExpress.Utils
{
    public class AppearanceObjectEx : AppearanceObject
    {
        protected override AppearanceOptions CreateOptions() => new AppearanceOptionsEx();
        public new AppearanceOptionsEx Options => (AppearanceOptionsEx)base.Options;
    }
}
