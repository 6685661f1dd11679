/*
 * A modal property-grid editor for FTP operation options. EditValue gets the Windows Forms editor
 * service from the provider and refuses to open when the edited FtpActivity has no FTP connection
 * data. Otherwise it fills an FtpOperationForm with the activity, its loaded settings and the
 * current options, and returns the form's options only when the dialog ends with OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Util;


namespace Quest.Toad.Workflow.Activities
{
#region Property Editor (2) 

public sealed class FtpOperationEditor : UITypeEditor
{
#region Fields (1) 

/// <summary>
/// Set again on every EditValue call. It is null when the host offers no editor service, and
/// EditValue then returns the value unchanged.
/// </summary>
private IWindowsFormsEditorService service = null;

#endregion Fields 

#region Methods (2) 

// Public Methods (1) 

public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
{
return UITypeEditorEditStyle.Modal;
}

// Private Methods (1) 


public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
{
service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

if(service != null)
{
FtpActivity _current = context.Instance as FtpActivity;

if(string.IsNullOrEmpty(_current.FtpXmlData))
{
string check_message = Global.GetString(typeof(FtpOperationEditor), "An FTP connection must be set in order to access this property.");
ConfirmationForm.Show(
Confirmations.OK,
ConfirmationButtons.OKOnly,
SystemIcons.Exclamation,
Global.ApplicationTitle,
check_message,
null);
// The old value is kept when no connection exists.
return value;
}

FtpOperationForm _view = new FtpOperationForm();

_view.CurrentActivity = _current;
_view.LoadFTPSettings(_current.LoadSettings());

// A null value leaves the form's own Options in place, so editing can start from an empty
// property.
if(value != null)
_view.Options = (FtpOperationOptions)value;

// Cancelling or closing the dialog any other way keeps the incoming value, so the property does
// not change.
if(service.ShowDialog(_view).Equals(DialogResult.OK))
value = _view.Options;
}
return value;
}



#endregion Methods 
}
#endregion Property Editor

}
