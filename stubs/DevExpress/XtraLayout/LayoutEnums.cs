// Stand-in for DevExpress: how a layout item's size is bounded, and where an item is moved to.
namespace DevExpress.XtraLayout
{
    public enum SizeConstraintsType { Default, SupportHorzAlignment, Custom }
    public enum InsertType { Left, Top, Right, Bottom }
}
