// Stand-in for DevExpress: a layout item that shows only its caption.
namespace DevExpress.XtraLayout
{
    public class SimpleLabelItem : BaseLayoutItem
    {
    }
}
