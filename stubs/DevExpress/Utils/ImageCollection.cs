// Stand-in for DevExpress: a component that holds a list of images of one size.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public class ImageCollection : Component, ISupportInitialize
    {
        readonly ImageList list = new ImageList { ColorDepth = ColorDepth.Depth32Bit };

        public ImageCollection() { }
        public ImageCollection(IContainer container) { container?.Add(this); }

        public ImageList.ImageCollection Images => list.Images;
        public Size ImageSize { get => list.ImageSize; set => list.ImageSize = value; }
        public Color TransparentColor { get => list.TransparentColor; set => list.TransparentColor = value; }
        public ImageList ImageList => list;

        public ImageCollectionStreamer ImageStream
        {
            get => new ImageCollectionStreamer(this);
            set { if (value != null) foreach (var i in value.Images) list.Images.Add(i); }
        }

        public void AddImage(Image image) => list.Images.Add(image);
        public void AddImage(Image image, string key) => list.Images.Add(key, image);
        public void Clear() => list.Images.Clear();

        public void BeginInit() { }
        public void EndInit() { }

        protected override void Dispose(bool disposing) { if (disposing) list.Dispose(); base.Dispose(disposing); }
    }
}
