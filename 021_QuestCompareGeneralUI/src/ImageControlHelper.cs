/*
 * Holds two designer-built 16-by-16 image lists loaded from the control's resources, one for tools
 * and one for objects, and hands out their images by group and index, by enum value, or as the
 * whole list.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Quest.Compare.General.UI
{
	/// <summary>
	/// Summary description for ImageControlHelper.
	/// </summary>
	public class ImageControlHelper : System.Windows.Forms.UserControl
	{
        private System.Windows.Forms.ImageList imageListTools;
        private System.Windows.Forms.ImageList imageListObjects;
		private System.ComponentModel.IContainer components;

		public ImageControlHelper()
		{
			InitializeComponent();

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The image lists were created inside components, so disposing it releases them too.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ImageControlHelper));
            this.imageListTools = new System.Windows.Forms.ImageList(this.components);
            this.imageListObjects = new System.Windows.Forms.ImageList(this.components);
            // 
            // imageListTools
            // 
            this.imageListTools.ImageSize = new System.Drawing.Size(16, 16);
            this.imageListTools.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTools.ImageStream")));
            this.imageListTools.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // imageListObjects
            // 
            this.imageListObjects.ImageSize = new System.Drawing.Size(16, 16);
            this.imageListObjects.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListObjects.ImageStream")));
            this.imageListObjects.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ImageControlHelper
            // 
            this.Name = "ImageControlHelper";

        }
        #endregion //Component Designer generated code

        /// <summary>
        /// Lookup by group and position; a group other than the two known ones returns null, and an
        /// index outside the list throws from the image collection.
        /// </summary>
        public Image this[ImageGroupList list, int index]
        {
            get 
            {
                switch (list)
                {
                    case ImageGroupList.ToolBarList:
                        return this.imageListTools.Images[index];
                    case ImageGroupList.ObjectList:
                        return this.imageListObjects.Images[index];
                    default:
                        return null;
                }
                
            }
        }

        /// <summary>
        /// The enum's integer value is used as the position, so its members must follow the order
        /// of images in the tools list; the object indexer below works the same way on the objects
        /// list.
        /// </summary>
        public Image this[ImageTypeTool toolbarEnum]
        {
            get { return this.imageListTools.Images[(int)toolbarEnum]; }
        }

        public Image this[ImageTypeObj objectEnum]
        {
             get { return this.imageListObjects.Images[(int)objectEnum]; }
        }

        /// <summary>
        /// Returns the control's own ImageList, so changes made through it affect this control;
        /// null for unknown groups.
        /// </summary>
        public ImageList GetImageList(ImageGroupList list)
        {
            switch (list)
            {
                case ImageGroupList.ToolBarList:
                    return this.imageListTools;
                case ImageGroupList.ObjectList:
                    return this.imageListObjects;
                default:
                    return null;
            }
        }
    }
}
