/*
 * Provides a property-grid drop-down editor that lists choices supplied by a subclass. EditValue
 * gets the editor service and fills a list box from GetItems, preselecting the entry that
 * CompareItem matches to the current value, then shows the list as a drop-down. A click closes the
 * drop-down through the stored service, and ApplyItem turns the selected entry back into the
 * property value. Subclasses implement only the three abstract methods, and ListItem pairs a
 * display name with a value for such lists.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Security.Permissions;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using DevExpress.XtraEditors;


namespace Quest.Toad.GlobalizedProperties
{
	public abstract class BaseListEditor : UITypeEditor
	{
		IWindowsFormsEditorService edSvc;
		
		public BaseListEditor()
		{
		}

		protected abstract ArrayList GetItems(ITypeDescriptorContext context, object value);

		protected abstract bool CompareItem(object value, object item);

		protected abstract object ApplyItem(ITypeDescriptorContext context, object item);

		[PermissionSet(SecurityAction.Demand, Name="FullTrust")]
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// Read-only properties get no edit button at all. A null context falls through to the
			// drop-down style.
			if (context != null && context.PropertyDescriptor.IsReadOnly)
			{
				return UITypeEditorEditStyle.None;
			}
			return UITypeEditorEditStyle.DropDown;
		}

		[PermissionSet(SecurityAction.Demand, Name="FullTrust")]
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// Kept in a field so that control_Click can close the drop-down this call opens.
			edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			Control editControl = edSvc as Control;

			if (edSvc != null)
			{
				ListBoxControl lb = new ListBoxControl();
				try
				{
					foreach (object item in GetItems(context, value))
					{
						lb.Items.Add(item);
						if (CompareItem(value, item)) lb.SelectedItem = item;
					}

					// With nothing to choose from, the drop-down is skipped and the value is
					// returned unchanged.
					if (lb.Items.Count == 0)
					{
						return value;
					}				

					lb.Click += new EventHandler(control_Click);

					if (editControl != null)
					{
						lb.Font = editControl.Font;
					}

					if(lb.ItemHeight == 0)
					{
						lb.ItemHeight = 18;
					}

					// Shows at most eight rows plus a small margin. With 18-pixel items and 12
					// entries, the height is 18*8+4 = 148.
					lb.Height = (lb.ItemHeight * Math.Min(8, lb.ItemCount)) + 4;

					// Returns once the drop-down closes, whether from a click on an item or from
					// the user dismissing it.
					edSvc.DropDownControl(lb);

					object selected = lb.SelectedItem;
					// If nothing ended up selected, the original value is returned by the final
					// statement.
					if (selected != null)
					{
						return ApplyItem(context, selected);
					}				
				}
				finally
				{
					// The list box is disposed on every path, including the early return for an
					// empty list.
					lb.Dispose();
				}
			}

			return value;
		}

		public sealed class ListItem
		{
			private string name;
			private object value;

			public ListItem(string name, object value)
			{
				this.name = name;
				this.value = value;
			}

			public string Name
			{
				get
				{
					return name;
				}
			}

			public object Value
			{
				get
				{
					return value;
				}
			}

			public override string ToString() {
				return Name;
			}
		}

		private void control_Click(object sender, EventArgs e)
		{
			if (edSvc != null)
			{
				edSvc.CloseDropDown();
			}
		}
	}
}
