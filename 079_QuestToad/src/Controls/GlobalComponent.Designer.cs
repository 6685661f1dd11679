namespace Quest.Toad.Controls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;
    using System.Reflection;

	public sealed class GlobalComponent : System.ComponentModel.Component
	{
		private System.ComponentModel.IContainer components;

		public static GlobalComponent Instance
		{
			get
			{
				if (instance == null)
				{
					lock (instanceLock)
					{
						if (instance == null)
						{
							instance = new GlobalComponent();
							iconSize = Instance.ImageList.ImageSize;
						}
					}
				}
				return instance;
			}
		}

		public System.Windows.Forms.ImageList ImageList
		{
			get
			{
				if (imageList == null )
				{
					this.imageList = new System.Windows.Forms.ImageList();
					this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;

					Dictionary<string, Image> icons = GetImages();

					foreach( KeyValuePair<string, Image> currentPair in icons )
					{
						this.imageList.Images.Add( currentPair.Key, currentPair.Value );
					}
				}
				return imageList;
			}
		}

		public static Size IconSize
		{
			get
			{
				if (iconSize.Width == 0)
				{
					GlobalComponent comp = GlobalComponent.Instance;
				}
				return iconSize;
			}
		}

		public Dictionary<string, Image> GetImages()
		{
			Dictionary<string, Image> result = new Dictionary<string, Image>();
			PropertyInfo[] properties = typeof(GlobalToolbarImages).GetProperties(BindingFlags.Static | BindingFlags.NonPublic );

			// sort properties by name
			Array.Sort<PropertyInfo>(properties, delegate(PropertyInfo propertyInfo1, PropertyInfo propertyInfo2)
			{
				return propertyInfo1.Name.CompareTo(propertyInfo2.Name);
			});

			Regex parse = new Regex("^_([0-9]{4})_([a-zA-Z]\\w+)$", RegexOptions.Compiled );
			foreach( PropertyInfo propertyInfo in properties )
			{
				if (propertyInfo.PropertyType.IsAssignableFrom(typeof(Bitmap)))
				{						
					Match nameMatch = parse.Match(propertyInfo.Name);
					Bitmap value = (Bitmap)GlobalToolbarImages.ResourceManager.GetObject(propertyInfo.Name);
					// An image missing from the resources keeps its number's place (blank), so that
					// each image's index is its number, as the Icons constants expect.
					for (int number = int.Parse(nameMatch.Groups[1].Value); result.Count < number; )
						result.Add("_" + result.Count, new Bitmap(16, 16));

					result.Add(nameMatch.Groups[2].Value, value);
				}
			}
			
			return result;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if ( components != null )
				{
					components.Dispose();
				}
				imageList.Dispose();
			}
			base.Dispose( disposing );
		}

		private GlobalComponent()
		{
			InitializeComponent();
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
		}

		#endregion

		private static GlobalComponent instance;
		private static object instanceLock = new object();
		private ImageList imageList;
		private static Size iconSize;
	}

}
