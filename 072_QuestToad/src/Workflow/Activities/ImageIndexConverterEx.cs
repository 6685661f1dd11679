/*
 * A type converter for image-index properties in the property grid. It maps the text "(none)" and
 * the value -1 to each other, and it offers the indexes of an ImageList found on the edited object
 * or, failing that, on its Parent.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Quest.Toad.Workflow.Activities {
    internal class ImageIndexConverterEx : ImageIndexConverter {
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value) {
            // Empty text, "(none)" and text that is not a number all become -1; a value that is
            // not a string gives null.
            if (value is string) {
                if (((string)value) != "(none)" && (string)value != "") {
                    try {
                        // For example, "3" becomes 3 and "abc" fails to parse and becomes -1.
                        return int.Parse((string)value);
                    }
                    catch (Exception) {
                        return -1;
                    }
                }
                return -1;
            }
            return null;
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType) {
            // 0 becomes "0" and -5 becomes "(none)"; a value that is not an int gives null
            // whatever the destination type.
            if (value is int) {
                if ((int)value >= 0)
                    return ((int)value).ToString();
                else
                    return "(none)";
            }
            return null;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            System.Collections.ArrayList values = new System.Collections.ArrayList();

            ImageList imgList = null;
            // Without an instance the list is empty.
            if (context.Instance != null) {
                PropertyDescriptorCollection pds = TypeDescriptor.GetProperties(context.Instance);
                PropertyDescriptor pd = pds.Find("ImageList", false);
                // The Parent is searched only when the instance has no ImageList property at all,
                // not when that property is null.
                if (pd != null)
                {
                    imgList = (ImageList)pd.GetValue(context.Instance);
                }
                else {
                    // Try to look for a ImageList property on the Parent
                    pd = pds.Find("Parent", false);
                    if (pd != null)
                    {
                        object parent = pd.GetValue(context.Instance);
                        PropertyDescriptorCollection pdsParent = TypeDescriptor.GetProperties(parent);
                        PropertyDescriptor pdParent = pdsParent.Find("ImageList", false);
                        if (pdParent != null)
                        {
                            imgList = (ImageList)pdParent.GetValue(parent);
                        }
                    }
                }

                if (imgList != null) {
                    // An image list with 3 images offers 0, 1, 2 and then -1, which ConvertTo
                    // shows as "(none)".
                    for (int i = 0; i < imgList.Images.Count; i++)
                        values.Add(i);
                    values.Add(-1);
                }
            }
            return new StandardValuesCollection(values);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context) {
            // Standard values are offered whenever there is an instance, even if no image list was
            // found and the list is empty.
            if (context.Instance != null) {
                return true;
            }
            return false;
        }
    }

}
