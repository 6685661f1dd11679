// Stand-in for DevExpress: the extra skin set; the stand-in has no skins of its own to add.
namespace DevExpress.UserSkins
{
    public static class BonusSkins
    {
        public static void Register() { }
    }
}
