// Stand-in for DevExpress: the images of an image collection as designer resources keep them.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;

namespace DevExpress.Utils
{
    [Serializable]
    public class ImageCollectionStreamer : ISerializable
    {
        public ImageCollectionStreamer(ImageCollection owner) { foreach (Image i in owner.Images) Images.Add(i); }

        protected ImageCollectionStreamer(SerializationInfo info, StreamingContext context)
        {
            foreach (var e in info)
                if (e.Value is Image i) Images.Add(i);
        }

        public List<Image> Images { get; } = new List<Image>();

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            for (int n = 0; n < Images.Count; n++) info.AddValue("Image" + n, Images[n]);
        }
    }
}
