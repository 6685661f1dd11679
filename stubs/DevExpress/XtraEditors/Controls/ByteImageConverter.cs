// Stand-in for DevExpress: turns images into bytes and back.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace DevExpress.XtraEditors.Controls
{
    public static class ByteImageConverter
    {
        public static Image FromByteArray(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0) return null;
            try { using (var ms = new MemoryStream(bytes)) return new Bitmap(Image.FromStream(ms)); }
            catch (System.ArgumentException) { return null; }
        }

        public static byte[] ToByteArray(object value)
        {
            if (value is byte[] bytes) return bytes;
            return value is Image image ? ToByteArray(image, image.RawFormat.Guid == ImageFormat.MemoryBmp.Guid ? ImageFormat.Png : image.RawFormat) : null;
        }

        public static byte[] ToByteArray(Image image, ImageFormat format)
        {
            if (image == null) return null;
            using (var ms = new MemoryStream()) { image.Save(ms, format); return ms.ToArray(); }
        }
    }
}
