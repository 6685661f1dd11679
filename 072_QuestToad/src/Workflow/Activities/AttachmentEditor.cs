/*
 * Supplies a modal editor for an activity's attachment property: EditValue gets the Windows Forms
 * editor service from the provider, builds an AutomationFileCollectionForm bound to the edited
 * activity, and shows it as a dialog. The caption depends on whether the activity is an
 * ArchiveActivity or a DeleteFilesActivity. The user's selected attachments replace the value only
 * when the dialog returns OK; otherwise the incoming value is handed back unchanged.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Workflow.ComponentModel;
using Quest.Toad.Automation;

namespace Quest.Toad.Workflow.Activities
{
	/// <summary>
	/// The attachment editor allows the user to select files to zip up into a zip
	/// file for either archiving or deleting.
	/// </summary>
	public sealed class AttachmentEditor : UITypeEditor
	{
		/// <summary>
		/// Holds the editor service from the most recent EditValue call; each call overwrites it.
		/// </summary>
		IWindowsFormsEditorService service = null;

		/// <summary>
		/// Gets the style of the UI Editor used.
		/// </summary>
		/// <param name="context">
		/// Describes the context from which the UI editor is invoked.
		/// </param>
		/// <returns>Looks like a button to invoke the editor.</returns>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// Modal makes the property grid show an ellipsis button that opens the dialog through
			// EditValue.
			return UITypeEditorEditStyle.Modal;
		} // function GetEditStyle

		/// <summary>
		/// When the user clicks on the button, invoked the attachment (file selection) editor.
		/// </summary>
		/// <param name="context">
		/// Describes the context from which this UI editor is invoked.
		/// </param>
		/// <param name="provider">
		/// Used to connect to the windows/winform service that allows us to show a dialog.
		/// </param>
		/// <param name="value">
		/// The paramter passed from the attachment property of the activity. It is returned
		/// unchanged unless the user confirms the dialog.
		/// </param>
		/// <returns>Attachnent selected by the user.</returns>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			// the service shouldn't be null because the invocation mode is defined by this class
			// (modal) and that is only supported for windows/wincontrol types.
			if (service != null)
			{
				// The object whose property is being edited; the "as" cast gives null for anything
				// that is not an Activity, and then neither caption branch applies.
				Activity activity = context.Instance as Activity;
                AutomationFileCollectionForm dialog = new AutomationFileCollectionForm();
                // Only these two activity types get a specific caption; any other type keeps the
                // form's default caption.
                if (activity is ArchiveActivity)
                    dialog.FileControl.AttachmentCaption = "Files to Archive";
                else if (activity is DeleteFilesActivity)
                    dialog.FileControl.AttachmentCaption = "Files to Delete";
                dialog.FileControl.Activity = activity;
				// ShowDialog blocks until the user closes the form.
				DialogResult result  = service.ShowDialog(dialog);
                if(result == DialogResult.OK)
                    value = dialog.FileControl.EmailAttachments;
			}
            // Reached with the original value when the service is missing or the dialog was
            // cancelled.
            return value;
		} // function EditValue
	} // class AttachmentEditor
} // namespace Quest.Toad.Workflow.Activities
