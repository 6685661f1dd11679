/*
 * Provides a drop-down property editor for string values with a single entry, "Request email
 * address". Choosing it replaces the value with the current user's SMTP address obtained through
 * MAPI. When MAPI is missing or the lookup throws, a warning is shown unless in batch mode, and an
 * empty string is returned. Otherwise the incoming value is returned unchanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;

using Quest.Toad.EMail.SMTP;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Util;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Popup;
using System.Windows.Forms.Design;

namespace Quest.Toad.Workflow.Activities
{
    public sealed class GetEmailAddressEditor : UITypeEditor
    {
        /// <summary>
        /// The editor service is kept in a field so the list's click handler can close the
        /// drop-down.
        /// </summary>
        private IWindowsFormsEditorService service;

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Values that are neither null nor strings are returned unchanged without a drop-down.
            if (value == null || value.GetType() == typeof(string))
            {
                service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

                if (service != null)
                {
                    ListBoxControl listBoxControl = new ListBoxControl();
                    listBoxControl.MouseClick += new MouseEventHandler(fileListControl_MouseClick);
                    listBoxControl.Items.Add("Request email address");

                    // Starting with no selection means closing the drop-down without picking the
                    // entry leaves the value unchanged.
                    listBoxControl.SelectedIndex = -1;

                    // Control returns here once the drop-down closes, for example after the click
                    // handler calls CloseDropDown. The selection is read only after that.
                    service.DropDownControl(listBoxControl);

                    if (listBoxControl.SelectedIndex == 0)
                    {
                        if (MapiUtils.IsMapiInstalled())
                        {
                            try
                            {
                                value = MapiUtils.GetCurrentUserSMTPAddress();
                            }
                            catch (Exception e)
                            {
                                if (!Global.BatchMode)
                                {
                                    ConfirmationForm.Show(Global.MainForm,
                                        ConfirmationButtons.OKButton,
                                        DialogResult.Cancel,
                                        SystemIcons.Warning,
                                        Global.ApplicationTitle,
                                        Global.GetString(this.GetType(), e.Message + "\nRequest for email address cannot be accomplished"));
                                }
                                // The previous value is discarded: a failed request returns an
                                // empty string, not the original value.
                                return string.Empty;
                            }
                        }
                        else
                        {
                            if (!Global.BatchMode)
                            {
                                ConfirmationForm.Show(Global.MainForm,
                                    ConfirmationButtons.OKButton,
                                    DialogResult.Cancel,
                                    SystemIcons.Warning,
                                    Global.ApplicationTitle,
                                    Global.GetString(this.GetType(), "MAPI is not installed.\nRequest for email address cannot be accomplished"));
                            }
                            return string.Empty;
                        }
                    }
                }
            }

            return value;
        }

        /// <summary>
        /// Any mouse click in the list closes the drop-down. Whether the entry ends up selected
        /// depends on where the click lands.
        /// </summary>
        private void fileListControl_MouseClick(object sender, MouseEventArgs e)
        {
            if (service != null)
            {
                service.CloseDropDown();
            }
        }
    }
}
