using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using Quest.Toad.Plugin;

namespace Quest.Toad.Controls
{
    /// <summary>
    /// Builds images layered from several ImageList entries, caches the new index per key, and
    /// appends each new image to the shared ImageList.
    /// </summary>
    public static class CompositeImageManager
    {
        private delegate int GenerateCompositeDelegate(EnumBWConversionMode conversionMode, int[] indexes, string key);

        private static Dictionary<string, int> renderedImages = new Dictionary<string, int>();

        /// <summary>
        /// Composes image from array of indexes to Main.Plugin.GlobalComponent.Instance.ImageList.
        /// </summary>
        /// <param name="indexes">Indexes. Must not be empty array. Could be two or more indexes</param>
        public static Int32 CompositeImageIndex(params Int32[] indexes)
        {
            return CompositeImageIndex(EnumBWConversionMode.None, indexes);
        }


        /// <summary>
        /// Composes image from array of indexes to Main.Plugin.GlobalComponent.Instance.ImageList.
        /// </summary>
        /// <param name="conversionMode">In case of mode EnumBWConversionMode.OnlyBaseImage the 'indexes' parameter should contain at least 2 or more items because the first item will be converted to B/W. 
        /// In case of mode EnumBWConversionMode.All the indexes pratameter may contain just 1 item that will be converted to B/W </param>
        /// <param name="indexes">Indexes. Must not be empty array. Could be two or more indexes</param>
        public static Int32 CompositeImageIndex(EnumBWConversionMode conversionMode, params Int32[] indexes)
        {
            // A single index without grey conversion needs no new image and is returned as-is.
            if (indexes.Length < 1)
                throw new Exception("The image index is not specified.");
            if (indexes.Length == 1 && conversionMode == EnumBWConversionMode.None)
                return indexes[0];


            System.Text.StringBuilder key = new System.Text.StringBuilder();

            int i;

            for (i = 0; i < indexes.Length; i++)
            {
                if (i > 0)
                    key.Append(",");
                // The key lists the indexes with "BW" after each greyed one, so [3,7] in
                // OnlyBaseImage mode gives "3,7BW" and differs from the plain "3,7".
                key.Append(indexes[i].ToString(System.Globalization.CultureInfo.InstalledUICulture));

                if (conversionMode == EnumBWConversionMode.All || (conversionMode == EnumBWConversionMode.OnlyBaseImage && i == indexes.Length - 1))
                    key.Append("BW");
            }

            string Key = key.ToString();


            bool rendered;

            // The check and the later generation are not one locked step, so two threads can both
            // generate the same key; the later write wins in the cache.
            lock(renderedImages)
                rendered = renderedImages.ContainsKey(Key);


            if (!rendered)
            {
                // The ImageList is changed only on the plug-in's UI thread, so calls from other
                // threads are marshalled there.
                if (Plugin.Plugin.InvokeRequired)
                    return (Int32)Plugin.Plugin.Invoke(new GenerateCompositeDelegate(GenerateComposite), new object[] { conversionMode, indexes, Key });
                return GenerateComposite(conversionMode, indexes, Key);
            }

            lock(renderedImages)
                return renderedImages[Key];
        }

        private static Int32 GenerateComposite(EnumBWConversionMode conversionMode, Int32[] indexes, String key)
        {
            // The last non-negative index is the base image and the earlier ones are drawn over it
            // in reverse order; negative indexes are skipped.
            Int32 i = indexes.Length - 1;
            Int32 Res = -1;

            // find the last image index
            while (i >= 0 && (Res = indexes[i]) < 0)
                i--;

            bool done = false;

            // When every index is negative, that negative value is returned and nothing is cached.
            if (Res < 0)
                return Res;

            Image Result = (Image)GlobalComponent.Instance.ImageList.Images[Res].Clone();

            if (conversionMode != EnumBWConversionMode.None)
                Result = BWConvert(Result);

            Graphics G = Graphics.FromImage(Result);

            // With the base being index 0 and greying on, index 0 is drawn greyed over its own
            // greyed copy so done is set and a new entry is made.
            if (i == 0 && indexes[0] >= 0 && conversionMode != EnumBWConversionMode.None)
            {
                G.DrawImage(BWConvert(GlobalComponent.Instance.ImageList.Images[indexes[i]]), new Point(0, 0));
                done = true;
            }
            else
                while (i-- > 0)
                {
                    if (indexes[i] < 0)
                        continue;

                    Image img = GlobalComponent.Instance.ImageList.Images[indexes[i]];

                    if (conversionMode == EnumBWConversionMode.All)
                        img = BWConvert(img);
                    G.DrawImage(img, new Point(0, 0));
                    done = true;
                }

            G.Dispose();

            // If nothing was drawn over the base, the base index is returned and no cache entry is
            // made, so the same key is rebuilt on each call.
            if (!done)
            {
                Result.Dispose();
                return Res;
            }

            // The new image's index is the count before adding it.
            Res = GlobalComponent.Instance.ImageList.Images.Count;
            GlobalComponent.Instance.ImageList.Images.Add(Result);

            lock(renderedImages)
                renderedImages[key] = Res;
            return Res;
        }

        private static Bitmap BWConvert(Image img)
        {
            // Works on a copy, so the source image in the ImageList is left unchanged.
            Bitmap res = new Bitmap(img);

            ImageAttributes imgAttributes = new ImageAttributes();

            // Creates the ColorMatrix to convert the image to black and white
            ColorMatrix clrMatrix = new ColorMatrix(new float[][] {
                new float[] {0.34f, 0.34f, 0.34f, 0, 0},
                new float[] {0.34f, 0.34f, 0.34f, 0, 0},
                new float[] {0.34f, 0.34f, 0.34f, 0, 0},
                new float[] {0, 0, 0, 1, 0},
                new float[] {0, 0, 0, 0, 1}});

            // Sets the color matrix
            imgAttributes.SetColorMatrix(clrMatrix);

            Graphics gReturned = Graphics.FromImage(res);

            // Apply new attribute to bitmap
            gReturned.DrawImage(res, new Rectangle(0, 0, res.Width, res.Height), 0, 0, res.Width, res.Height, GraphicsUnit.Pixel, imgAttributes);
            return res;
        }
    }
}
