using System;
using System.Windows.Forms;

namespace Quest.Toad.GlobalizedProperties
{
	/// <summary>
	/// The property grid of the object editors and setup dialogs; a property can be selected by
	/// its name.
	/// </summary>
	public class LivePropertyGrid : System.Windows.Forms.PropertyGrid
	{
		/// <summary>
		/// The drop dialog's designer gives the grid a transparent background, which Mono's
		/// PropertyGrid refuses without this style.
		/// </summary>
		public LivePropertyGrid()
		{
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		}

		/// <summary>
		/// Selects the row of the property with this name (nothing happens when there is none).
		/// </summary>
		public string SelectedProperty
		{
			set
			{
				GridItem root = SelectedGridItem;
				while (root != null && root.Parent != null)
				{
					root = root.Parent;
				}
				GridItem item = root == null ? null : Find(root, value);
				if (item != null)
				{
					SelectedGridItem = item;
				}
			}
		}

		/// <summary>Shows the selected objects' properties again (their values or filters changed).</summary>
		public void UpdateObjects()
		{
			Refresh();
		}

		private static GridItem Find(GridItem parent, string name)
		{
			foreach (GridItem item in parent.GridItems)
			{
				if (item.PropertyDescriptor != null && string.Equals(item.PropertyDescriptor.Name, name, StringComparison.Ordinal))
				{
					return item;
				}
				GridItem found = Find(item, name);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}
	}
}
