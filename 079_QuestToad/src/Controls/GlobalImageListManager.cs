using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace Quest.Toad.Controls
{
	/// <summary>
	/// Designer component that points ImageList properties of controls at the shared image list
	/// (GlobalComponent.Instance.ImageList). A form's InitializeComponent names, per control, the
	/// properties to set.
	/// </summary>
	public sealed class GlobalImageListManager : Component
	{
		public GlobalImageListManager()
		{
		}

		public GlobalImageListManager(IContainer container)
		{
			if (container != null)
				container.Add(this);
		}

		/// <summary>
		/// The shared image list.
		/// </summary>
		public static ImageList ImageList
		{
			get { return GlobalComponent.Instance.ImageList; }
		}

		/// <summary>
		/// Sets each named ImageList property of target to the shared image list; null names none.
		/// </summary>
		[Editor(typeof(GlobalImageListEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public void SetGlobalImages(object target, params string[] properties)
		{
			if (target == null || properties == null)
				return;
			foreach (string name in properties)
			{
				PropertyInfo pi = target.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
				if (pi != null && pi.CanWrite && pi.PropertyType.IsAssignableFrom(typeof(ImageList)))
					pi.SetValue(target, ImageList, null);
			}
		}

		/// <summary>
		/// As SetGlobalImages, with the names in a StringCollection (the form stored in .resx files).
		/// </summary>
		public void SetGlobalImageList(object target, StringCollection properties)
		{
			if (properties == null)
				return;
			string[] names = new string[properties.Count];
			properties.CopyTo(names, 0);
			SetGlobalImages(target, names);
		}
	}
}
