// Stand-in for DevExpress: where a painter draws: the cache and the bounds.
using System.Drawing;

namespace DevExpress.Utils.Drawing
{
    public class GraphicsInfoArgs : ObjectInfoArgs
    {
        public GraphicsInfoArgs(GraphicsCache cache, Rectangle bounds) : base(cache) { Bounds = bounds; }
    }
}
