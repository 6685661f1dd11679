// Stand-in for DevExpress: where a piece (a caption, a tool tip) stands beside its owner.
namespace DevExpress.Utils
{
    public enum Locations { Default, Left, Top, Right, Bottom }
}
