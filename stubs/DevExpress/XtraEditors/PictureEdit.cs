// Stand-in for DevExpress: shows an image (edit value: an Image or its bytes) over a WinForms PictureBox.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class PictureEdit : BaseEdit
    {
        readonly PictureBox box;

        public PictureEdit()
        {
            box = new PictureBox();
            AddInnerControl(box);
            ApplyProperties();
        }

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemPictureEdit();
        public new RepositoryItemPictureEdit Properties => (RepositoryItemPictureEdit)base.Properties;

        public Image Image { get => box.Image; set => EditValue = value; }

        protected override void UpdateDisplay()
        {
            if (box == null) return;
            var v = EditValue;
            if (v is Image i) box.Image = i;
            else if (v is byte[] bytes && bytes.Length > 0)
            {
                try { box.Image = Image.FromStream(new MemoryStream(bytes)); } catch (ArgumentException) { box.Image = null; }
            }
            else box.Image = null;
        }

        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            if (box == null) return;
            var m = Properties.SizeMode;
            // Squeeze maps to Zoom here, so small images are enlarged too, while the library's
            // Squeeze shows an image that fits at its own size and only shrinks larger ones.
            box.SizeMode = m == PictureSizeMode.Stretch ? PictureBoxSizeMode.StretchImage
                : m == PictureSizeMode.Zoom || m == PictureSizeMode.Squeeze ? PictureBoxSizeMode.Zoom
                : Properties.PictureAlignment == ContentAlignment.MiddleCenter ? PictureBoxSizeMode.CenterImage : PictureBoxSizeMode.Normal;
        }
    }
}
