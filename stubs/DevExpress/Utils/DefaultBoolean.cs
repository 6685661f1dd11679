// Stand-in for DevExpress: a three-state boolean (Default takes the owner's setting).
namespace DevExpress.Utils
{
    public enum DefaultBoolean { True, False, Default }
}
