// Stand-in for Actipro's shared libraries: a boolean that may be left to its default.
namespace ActiproSoftware.ComponentModel
{
    public enum DefaultableBoolean
    {
        NotSet,
        True,
        False
    }
}
