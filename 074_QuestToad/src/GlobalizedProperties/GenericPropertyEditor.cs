/*
 * Edits a property value with the control named by the property's PropertyEditorTypeAttribute. If
 * there is no forms editor service, or that type is not a Control implementing IPropertyEditor,
 * the value comes back unchanged.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Windows.Forms;

namespace Quest.Toad.GlobalizedProperties
{
	public abstract class GenericPropertyEditor : UITypeEditor
	{
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService edSvc = null;

			if (provider != null)
			{
				edSvc = provider.GetService(typeof (IWindowsFormsEditorService)) as IWindowsFormsEditorService;
			}

			if (edSvc != null)
			{
				PropertyEditorTypeAttribute metadata = (PropertyEditorTypeAttribute) context.PropertyDescriptor.Attributes[typeof (PropertyEditorTypeAttribute)];
				if (metadata != null && (metadata.EditorType != null && metadata.EditorType.IsSubclassOf(typeof (Control))) && typeof (IPropertyEditor).IsAssignableFrom(metadata.EditorType))
				{
					IPropertyEditor editor = (IPropertyEditor) Activator.CreateInstance(metadata.EditorType);
					editor.Instance = context.Instance;
					editor.PropertyValue = value;

					// The parameterless GetEditStyle passes a null context, so
					// DropDownPropertyEditor always takes the drop-down branch here.
					switch (GetEditStyle())
					{
						case UITypeEditorEditStyle.DropDown:
							edSvc.DropDownControl(editor as Control);
							// Drop-down edits are saved whenever the drop-down closes, whereas the
							// modal path saves only when the dialog returns OK.
							editor.SaveChanges();
							break;

						case UITypeEditorEditStyle.Modal:
							using (PropertyEditorDialog dlg = new PropertyEditorDialog(editor))
							{
								dlg.Text = editor.Caption;
								if (edSvc.ShowDialog(dlg) == DialogResult.OK)
								{
									editor.SaveChanges();
								}
							}
							break;
					}
					// The result is read back from the editor in every case, including edit styles
					// that match neither branch.
					value = editor.PropertyValue;
				}
			}
			return value;
		}
	}
}
