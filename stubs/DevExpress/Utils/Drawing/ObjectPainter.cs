// Stand-in for DevExpress: draws an element from its info args; the base draws its background.
namespace DevExpress.Utils.Drawing
{
    public class ObjectPainter
    {
        public virtual void DrawObject(ObjectInfoArgs e)
        {
            if (e is StyleObjectInfoArgs s && e.Cache != null) s.Appearance.DrawBackground(e.Cache, e.Bounds);
        }
    }
}
