// Stand-in for Actipro's shared libraries: a boolean that may be left to its default.
namespace ActiproSoftware.ComponentModel
{
    /// <summary>A node of the logical tree of components (languages added to collections).</summary>
    public interface ILogicalTreeNode
    {
    }

    public enum DefaultableBoolean
    {
        NotSet,
        True,
        False
    }
}
