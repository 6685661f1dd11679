using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Quest.Toad.Controls
{
	/// <summary>
	/// This is editor for global ImageLists
	/// </summary>
	internal sealed class GlobalImageListEditor : UITypeEditor
	{
		//Standard overridding
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context != null && provider != null)
            {
                // Without a designer context, provider or editor service, the base editor returns
                // the value unchanged.
                IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

                if (editorService != null)
                {
                    // A current value that is not a string array is passed as null. The picker
                    // offers the ImageList property names of the edited instance.
                    GlobalImageListEditorControl imageNamePicker = new GlobalImageListEditorControl(ImageListProperties(context.Instance), value as string[]);
                    editorService.DropDownControl(imageNamePicker);
                    // DropDownControl blocks until the drop-down closes, so Selected holds the
                    // user's choice here.
                    return imageNamePicker.Selected;
                }
            }
            return base.EditValue(context, provider, value);
        }

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return false;
		}
		/// <summary>
		/// Standard statis method that returns property ImageList names of given object
		/// </summary>
		/// <param name="obj">
		/// Object to check
		/// </param>
		/// <returns>
		/// Array of property names that return ImageList
		/// </returns>
		public static string[] ImageListProperties(object obj)
		{
			List<string> res = new List<string>();

			// Only writable public properties count: those typed ImageList, and object-typed ones
			// declared on a type under the "DevExpress." namespace whose names end with Images or
			// ImageList.
			PropertyInfo[] pi = obj.GetType().GetProperties();
			foreach(PropertyInfo prop in pi)
				if(prop.CanWrite)
					if(prop.PropertyType == typeof(ImageList) || 
						(prop.PropertyType == typeof(object) && prop.DeclaringType.FullName.StartsWith("DevExpress.") && (prop.Name.EndsWith("Images") || prop.Name.EndsWith("ImageList")))
						)
						res.Add(prop.Name);


            // Returns null rather than an empty array when nothing matches. A null obj throws on
            // GetType.
            return (res.Count <= 0) ? null : res.ToArray();
		}
	} // class GlobalImageListEditor
} // namespace Quest.Toad.Controls
