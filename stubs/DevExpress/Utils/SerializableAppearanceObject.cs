// Stand-in for DevExpress: an appearance that designer code creates on its own (editor buttons, menus).
namespace DevExpress.Utils
{
    public class SerializableAppearanceObject : AppearanceObject
    {
    }
}
