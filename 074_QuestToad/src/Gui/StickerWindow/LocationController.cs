using System.Drawing;

namespace Quest.Toad.Gui.StickerWindow
{
    /// <summary>
    /// Places the sticker window in its parent by the alignments of the configuration: centred,
    /// at an edge, or at the point it was moved to.
    /// </summary>
    internal sealed class LocationController
    {
        private HAlignment m_hAlign = HAlignment.Center;
        private VAlignment m_vAlign = VAlignment.Center;

        public void ApplyConfig(StickerWindowConfig config)
        {
            m_hAlign = config.RealHAlign;
            m_vAlign = config.RealVAlign;
        }

        /// <summary>
        /// The location of a window of that size; point is used on an axis aligned to a point.
        /// </summary>
        public Point Calculate(Point point, Size size, Size parentSize)
        {
            int x, y;
            switch (m_hAlign)
            {
                case HAlignment.Left:
                    x = 0;
                    break;
                case HAlignment.Right:
                    x = parentSize.Width - size.Width;
                    break;
                case HAlignment.Point:
                    x = point.X;
                    break;
                default:
                    x = (parentSize.Width - size.Width) / 2;
                    break;
            }
            switch (m_vAlign)
            {
                case VAlignment.Top:
                    y = 0;
                    break;
                case VAlignment.Bottom:
                    y = parentSize.Height - size.Height;
                    break;
                case VAlignment.Point:
                    y = point.Y;
                    break;
                default:
                    y = (parentSize.Height - size.Height) / 2;
                    break;
            }
            return new Point(x, y);
        }
    }
}
