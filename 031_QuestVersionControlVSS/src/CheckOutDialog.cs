/*
 * Shows a modal check-out form and converts between IActionOptions and its controls, mainly
 * mapping a four-item combo box to VSSFlags bits for writable local copies. The static ShowDialog
 * re-enters itself through Util.Invoke when Util.InvokeRequired is true, creates options when none
 * are passed, returns options marked PersistAction without showing the form, and throws
 * VersionControlCancelException on Cancel. The ActionOptions setter picks a combo index from Data,
 * and the getter rebuilds Data from the selected index, so a round trip keeps the choice.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Quest.VersionControl.Common;
using Quest.VersionControl.Controls;
using Quest.Toad.Interop.SSAPI;

namespace Quest.VersionControl.VSS
{
    sealed partial class CheckOutDialog : VersionControlDialogForm
    {
        /// <summary>
        /// Assigned before the incoming options are loaded, since setting the comment text fires
        /// meComment_TextChanged, which reads it.
        /// </summary>
        private bool requireComment;

        public CheckOutDialog(string caption, string localPath, bool requireComment, IActionOptions options)
        {
            //
            // Required for Windows Form Designer support
            //
            this.InitializeComponent();

            Util.SetHelpTopic(this, @"toad.chm", @"Version_Control\Check_Objects_Out_of_Version_Control.htm");
            this.pictureEdit.EditValue = Resources.CheckOutDialogTrans;

            this.requireComment = requireComment;

            this.Text = Util.GetString(typeof(CheckOutDialog), "Check Out From Version Control - {0}", (String.IsNullOrEmpty(caption)) ? Util.GetString(typeof(CheckOutDialog), "Unknown object") : caption);
            this.tlLocalPath.Text = localPath;

            if (options != null)
                ActionOptions = options;

            // Called directly so the button state is set even when no text change event fired
            // during construction.
            this.meComment_TextChanged(null, null);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IActionOptions ActionOptions
        {
            get
            {
                return GetActionOptions();
            }
            set
            {
                ParseActionData(value);
            }
        }

        private void ParseActionData(IActionOptions value)
        {
            // Null Data means no bits, which falls through to index 0.
            VSSFlags flags = (value.Data == null) ? 0 : (VSSFlags)value.Data;

            // UP_YES_TO_ALL is tested first because index 3 writes UP_RO_OVERWRITE together with
            // it; testing UP_RO_OVERWRITE first would map that value to index 1 instead of 3.
            if ((flags & VSSFlags.UP_YES_TO_ALL) == VSSFlags.UP_YES_TO_ALL)
            {
                cbeReplaceWriteable.SelectedIndex = 3;
            }
            else if ((flags & VSSFlags.UP_RO_REPLACE) == VSSFlags.UP_RO_REPLACE)
            {
                cbeReplaceWriteable.SelectedIndex = 0;
            }
            else if ((flags & VSSFlags.UP_RO_OVERWRITE) == VSSFlags.UP_RO_OVERWRITE)
            {
                cbeReplaceWriteable.SelectedIndex = 1;
            }
            else if ((flags & VSSFlags.UP_RO_SKIP) == VSSFlags.UP_RO_SKIP)
            {
                cbeReplaceWriteable.SelectedIndex = 2;
            }
            else
            {
                // No known bit selects index 0, which GetFlags turns into UP_RO_REPLACE, so
                // options with null Data come back as UP_RO_REPLACE after OK.
                cbeReplaceWriteable.SelectedIndex = 0;
            }

            ceIndividual.Checked = !value.PersistAction;
            this.meComment.Text = value.Comment;
        }

        /// <summary>
        /// KeepCheckedOut is not set here, so it keeps whatever value a new ActionOptions has.
        /// </summary>
        private IActionOptions GetActionOptions()
        {
            ActionOptions opt = new ActionOptions();
            opt.Data = this.GetFlags();
            opt.Comment = this.meComment.Text;
            opt.PersistAction = !ceIndividual.Checked;

            return opt;
        }

        private object GetFlags()
        {
            VSSFlags flags = 0;

            // If no item is selected (index -1) or the index is outside 0 to 3, no case matches
            // and 0 is returned.
            switch (cbeReplaceWriteable.SelectedIndex)
            {
                case 0: // Replace Writeable
                    flags |= VSSFlags.UP_RO_REPLACE;
                    break;
                case 1:
                    flags |= VSSFlags.UP_RO_OVERWRITE;
                    break;
                case 2:
                    flags |= VSSFlags.UP_RO_SKIP;
                    break;
                case 3:
                    flags |= (VSSFlags.UP_RO_OVERWRITE | VSSFlags.UP_YES_TO_ALL);
                    break;
            }

            return flags;
        }

        internal delegate IActionOptions ShowDialogDelegate(string caption, string localPath, string comment, bool requireComment, IActionOptions options);

        internal static IActionOptions ShowDialog(string caption, string localPath, string comment, bool requireComment, IActionOptions options)
        {
            if (Util.InvokeRequired)
            {
                ShowDialogDelegate handler = new ShowDialogDelegate(CheckOutDialog.ShowDialog);
                return (IActionOptions)Util.Invoke(handler, new object[] { caption, localPath, comment, requireComment, options });
            }
            else
            {
                // Only the comment seeds new options; Data is left as a new ActionOptions has it,
                // so a null Data puts the combo on index 0.
                if (options == null)
                {
                    options = new ActionOptions();
                    options.Comment = comment;
                }
                else if (options.PersistAction)
                    return options;

                using (CheckOutDialog dlg = new CheckOutDialog(caption, localPath, requireComment, options))
                {
                    // Cancel is reported by throwing VersionControlCancelException; any other
                    // result returns options freshly built from the controls.
                    if (dlg.ShowDialog(Util.MainForm) == DialogResult.Cancel)
                        throw new VersionControlCancelException();

                    return dlg.ActionOptions;
                }
            }
        }

        private void meComment_TextChanged(object sender, EventArgs e)
        {
            // The count check avoids indexing an empty collection; the first button stays disabled
            // while a comment is required and the text is null or empty.
            if (this.buttonPanelControl1.Buttons.Count > 0)
                this.buttonPanelControl1.Buttons[0].Enabled = !this.requireComment || !String.IsNullOrEmpty(this.meComment.Text);
        }
    }
}
