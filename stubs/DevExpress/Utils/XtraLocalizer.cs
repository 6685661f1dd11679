// Stand-in for DevExpress: the base of the localizers that give the controls' own captions.
namespace DevExpress.Utils.Localization
{
    public abstract class XtraLocalizer<T>
    {
    }
}
