/*
 * Makes room in the editor layout for an ImageEditValue's image. The measured client size grows by
 * the image width plus 4, and the text box rectangle is shifted right and narrowed by the same
 * amount, leaving a strip for ListEditPainter to draw into.
 */
using System.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;

namespace Quest.Toad.Controls.Popup
{
    internal sealed class ListEditViewInfo : ButtonEditViewInfo
    {
        public ListEditViewInfo(RepositoryItem ri) : base(ri)
        {
        }

        protected override Size CalcClientSize(Graphics g)
        {
            var result = base.CalcClientSize(g);

            var item = Item;

            var imageData = EditValue as ImageEditValue;
            if (imageData != null)
            {
                // Adding the width here keeps the editor's preferred size wide enough for both the
                // image and the text.
                result.Width += 4 + imageData.Image.Width;
            }

            return result;
        }

        protected override void CalcContentRect(Rectangle bounds)
        {
            base.CalcContentRect(bounds);

            var item = Item;

            var imageData = EditValue as ImageEditValue;
            if (imageData != null)
            {
                // Example: with a 16-pixel image, a text box at X 0 with width 100 becomes X 20
                // with width 80.
                var bounds2 = fMaskBoxRect;
                bounds2.Width -= 4 + imageData.Image.Width;
                bounds2.X += 4 + imageData.Image.Width;
                fMaskBoxRect = bounds2;
            }
        }
    }
}
