/*
 * Edits through a resizable drop-down, but a read-only property gets no edit button. A null
 * context also returns the drop-down style.
 */
#pragma warning disable 1591

using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace Quest.Toad.GlobalizedProperties
{
	public sealed class DropDownPropertyEditor : GenericPropertyEditor
	{
		public override bool IsDropDownResizable
		{
			get { return true; }
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context != null)
			{
				if (context.PropertyDescriptor.IsReadOnly)
				{
					return UITypeEditorEditStyle.None;
				}
			}
			return UITypeEditorEditStyle.DropDown;
		}
	}
}
