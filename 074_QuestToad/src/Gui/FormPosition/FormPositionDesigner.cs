/*
 * Design-time helper for a FormPosition component: when the component is added to a designer whose
 * parent component is a Form, it sets the component's Form property to that form; any other parent
 * or component type is left untouched.
 */
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace Quest.Toad.Gui.FormPosition
{
	public class FormPositionDesigner : ComponentDesigner
	{
		public FormPositionDesigner()
		{
		}

		public override void InitializeNewComponent(System.Collections.IDictionary defaultValues)
		{
			base.InitializeNewComponent(defaultValues);
		}

		public override void Initialize(System.ComponentModel.IComponent component)
		{
			base.Initialize(component);
			Form f = ParentComponent as Form;
			if (f != null)
			{
				FormPosition formPosition = Component as FormPosition;
				if (formPosition != null)
				{
					formPosition.Form = f;
				}
			}
		}
	}
}
