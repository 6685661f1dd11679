// Stand-in for DevExpress: a list box.
namespace DevExpress.XtraEditors
{
    public class ListBoxControl : BaseListBoxControl
    {
    }
}
