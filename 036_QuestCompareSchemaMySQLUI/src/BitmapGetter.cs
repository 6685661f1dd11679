using System.Drawing;
namespace Quest.Compare.Schema.MySQL.UI
{
    /// <summary>
    /// Correct work with icos and bitmaps in generic.
    /// </summary>
    public class BitmapGetter
    {
        /// <summary>
        /// Form the icon or bitmap in resource
        /// </summary>
        /// <param name="file">Full name of the embedded resource.</param>
        /// <returns></returns>
        public static Image GetImage(string file)
        {
            // The name must be the full manifest name, namespace plus folder plus file, as in the
            // wizard's banner paths; a short file name finds nothing.
            System.Reflection.Assembly ass =
                System.Reflection.Assembly.GetExecutingAssembly();
            System.IO.Stream imageStream = ass.GetManifestResourceStream(file);
            Image image;
            if (imageStream != null)
            {
                return image = new Bitmap(imageStream);
            }
            // A missing resource gives null rather than an exception, so callers get a page with
            // no image.
            return null;
        }
    }
}
