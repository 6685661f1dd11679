// Stand-in for DevExpress: the common part of the skin a painting style uses.
namespace DevExpress.Skins
{
    public static class CommonSkins
    {
        public static Skin GetSkin(ISkinProvider provider) => new Skin(provider?.SkinName ?? SkinManager.DefaultSkinName);
    }
}
