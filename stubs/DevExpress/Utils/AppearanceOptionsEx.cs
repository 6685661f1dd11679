// Stand-in for DevExpress: the options of an appearance that can also give its settings priority.
namespace DevExpress.Utils
{
    public class AppearanceOptionsEx : AppearanceOptions
    {
    }
}
