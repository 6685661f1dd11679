// Stand-in for DevExpress: which parts of a control's layout are saved and restored (all of them).
namespace DevExpress.Utils
{
    public class OptionsLayoutBase
    {
        public static OptionsLayoutBase FullLayout { get; } = new OptionsLayoutBase();
    }
}
