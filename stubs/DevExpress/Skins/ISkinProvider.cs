// Stand-in for DevExpress: something that names the skin it paints with.
namespace DevExpress.Skins
{
    public interface ISkinProvider
    {
        string SkinName { get; }
    }
}
