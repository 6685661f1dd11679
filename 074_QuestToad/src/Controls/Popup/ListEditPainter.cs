/*
 * Draws an ImageEditValue's image in a strip at the left edge of the editor before the normal
 * buttons, first filling that strip with the background colour.
 */
using System.Drawing;
using DevExpress.XtraEditors.Drawing;

namespace Quest.Toad.Controls.Popup
{
	internal sealed class ListEditPainter : ButtonEditPainter
	{
        protected override void DrawButtons(ControlGraphicsInfoArgs info)
        {
            var viewInfo = (info.ViewInfo as ListEditViewInfo);
            var imageData = (viewInfo.EditValue as ImageEditValue);

            if (imageData != null)
            {
                var rect = info.Bounds;
                var image = imageData.Image;
                // The strip is the image width plus 4 pixels, matching the space ListEditViewInfo
                // reserves; a 16-pixel image gives a 20-pixel strip with 2 pixels of margin on
                // each side.
                rect.Width = 4 + image.Width;
                info.Cache.FillRectangle(info.ViewInfo.PaintAppearance.BackColor, rect);

                var point = new Point(rect.X + (rect.Width - image.Width) / 2, rect.Y + (rect.Height - image.Height) / 2);
                info.Cache.Paint.DrawImage(info.Graphics, image, point);
            }

            base.DrawButtons(info);
        }
	}
}
