/*
 * Draws a small preview of an image-list entry next to an integer property in a property grid.
 * PaintValue reads the index from the painted value and looks for an ImageList property on the
 * edited object. If the object has none, it looks on the object's Parent instead. It then draws
 * the matching image, or a black X when no image is found.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Reflection;
using System.Resources;
using DevExpress.XtraEditors;
using Quest.Toad.Util;
using MailBee.SmtpMail;

namespace Quest.Toad.Workflow.Activities
{
    internal class ImageIndexEditorEx : System.Drawing.Design.UITypeEditor
    {
        public ImageIndexEditorEx()
        {
        }
        /// <summary>
        /// Returning true tells the property grid to call PaintValue for every row this editor is
        /// attached to.
        /// </summary>
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override void PaintValue(System.Drawing.Design.PaintValueEventArgs pe)
        {
            System.Drawing.Image image = null;
            // The direct cast requires the property to hold a boxed int; a value of any other type
            // throws here.
            int index = (int)pe.Value;
            ImageList imageList = null;

            if (pe.Context.Instance != null && index >= 0)
            {
                System.ComponentModel.PropertyDescriptorCollection propDescriptors = System.ComponentModel.TypeDescriptor.GetProperties(pe.Context.Instance);

                System.ComponentModel.PropertyDescriptor propDescriptor = propDescriptors.Find("ImageList", false);

                if (propDescriptor != null)
                {
                    imageList = (ImageList)propDescriptor.GetValue(pe.Context.Instance);
                }
                else
                {
                    // When the instance has no ImageList of its own, the search moves one level up
                    // to the Parent's ImageList, as with menu items.
                    propDescriptor = propDescriptors.Find("Parent", false); // for MenuItems

                    if (propDescriptor != null)
                    {
                        object parent = propDescriptor.GetValue(pe.Context.Instance);

                        PropertyDescriptorCollection parentPropDescriptors = System.ComponentModel.TypeDescriptor.GetProperties(parent);

                        PropertyDescriptor parentPropDescriptor = parentPropDescriptors.Find("ImageList", false);
                        if (parentPropDescriptor != null)
                        {
                            imageList = (ImageList)parentPropDescriptor.GetValue(parent);
                        }
                    }
                }

                // An index past the end of the list, such as 5 in a list of 3 images, leaves image
                // null, so the X is drawn.
                if (imageList != null && imageList.Images.Count > index)
                {
                    image = imageList.Images[index];
                }
            }

            // A negative index also lands here, because the block above is skipped for it. The two
            // lines run corner to corner, inset by one pixel.
            if (index < 0 || image == null)
            {
                //no image exists, paint an x
                pe.Graphics.DrawLine(System.Drawing.Pens.Black, pe.Bounds.X + 1, pe.Bounds.Y + 1, pe.Bounds.Right - 1, pe.Bounds.Bottom - 1);
                pe.Graphics.DrawLine(System.Drawing.Pens.Black, pe.Bounds.Right - 1, pe.Bounds.Y + 1, pe.Bounds.X + 1, pe.Bounds.Bottom - 1);
            }
            else
            {
                // The shorter side of the bounds sets a square anchored at the top-left corner.
                // For example, a 20x16 cell gets the image scaled into a 16x16 square.
                int dimension = Math.Min(pe.Bounds.Size.Height, pe.Bounds.Size.Width);
                Rectangle rect = new Rectangle(pe.Bounds.Location, new Size(dimension, dimension));
                pe.Graphics.DrawImage(image, rect);
            }
        }

    }

}
