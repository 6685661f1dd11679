/*
 * Shows a modal check-in form and converts between IActionOptions and its controls. The static
 * ShowDialog re-enters itself through Util.Invoke when Util.InvokeRequired is true, builds default
 * options when none are passed, skips the form for options marked PersistAction, and otherwise
 * shows it over Util.MainForm. The ActionOptions setter loads options into the controls, and the
 * getter reads them back, packing the two check boxes into VSSFlags bits in Data.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

using Quest.VersionControl.Controls;
using Quest.VersionControl.Common;
using Quest.Toad.Interop.SSAPI;

namespace Quest.VersionControl.VSS
{
    sealed partial class CheckInDialog : VersionControlDialogForm
    {
        /// <summary>
        /// Assigned before any comment text is loaded, because setting meComment.Text fires
        /// meComment_TextChanged, which reads this field.
        /// </summary>
        private bool requireComment;

        public CheckInDialog(string caption, string localPath, bool requireComment, IActionOptions options)
        {
            //
            // Required for Windows Form Designer support
            //
            this.InitializeComponent();
            this.requireComment = requireComment;

            Util.SetHelpTopic(this, @"toad.chm", @"Version_Control\Check_Objects_Into_Version_Control.htm");
            this.pictureEdit.EditValue = Resources.CheckInDialogTrans;

            this.Text = Util.GetString(typeof(CheckInDialog), "Check In To Version Control - {0}", (String.IsNullOrEmpty(caption)) ? Util.GetString(typeof(CheckInDialog), "Unknown object") : caption);
            this.tlLocalPath.Text = localPath;

            if (options != null)
                ActionOptions = options;

            // Called directly so the button state is right even when no options were given or
            // loading them left the text unchanged, in which case no change event fired.
            this.meComment_TextChanged(null, null);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public IActionOptions ActionOptions
        {
            get
            {
                return GetActionOptions();
            }
            set
            {
                ParseActionOptions(value);
            }
        }

        private void ParseActionOptions(IActionOptions value)
        {
            // A null Data counts as no bits set, so only the KeepCheckedOut property can then
            // check the keep box.
            VSSFlags flags = (value.Data == null) ? 0 : (VSSFlags)value.Data;

            // Either source checks the box; e.g. KeepCheckedOut false with Data LOCK_OBJECT |
            // RM_LOCAL_COPY still checks both boxes.
            this.cbKeepCheckedOut.Checked = value.KeepCheckedOut || ((flags & VSSFlags.LOCK_OBJECT) == VSSFlags.LOCK_OBJECT);
            this.cbDeleteLocalCopy.Checked = (flags & VSSFlags.RM_LOCAL_COPY) == VSSFlags.RM_LOCAL_COPY;
            this.meComment.Text = value.Comment;
            this.ceIndividual.Checked = !value.PersistAction;
        }

        /// <summary>
        /// Builds a new object on every read, and the keep choice is stored twice: as
        /// KeepCheckedOut and as the LOCK_OBJECT bit in Data.
        /// </summary>
        private IActionOptions GetActionOptions()
        {
            ActionOptions opt = new ActionOptions();
            opt.Data = this.GetFlags();
            opt.Comment = this.meComment.Text;
            opt.KeepCheckedOut = this.cbKeepCheckedOut.Checked;
            opt.PersistAction = !ceIndividual.Checked;

            return opt;
        }

        private object GetFlags()
        {
            VSSFlags flags = 0;

            if (this.cbKeepCheckedOut.Checked)
                flags |= VSSFlags.LOCK_OBJECT;

            if (this.cbDeleteLocalCopy.Checked)
                flags |= VSSFlags.RM_LOCAL_COPY;

            return flags;
        }


        internal delegate IActionOptions ShowDialogDelegate(string caption, string localPath, string comment, bool keepOut, bool requireComment, IActionOptions options);

        internal static IActionOptions ShowDialog(string caption, string localPath, string comment, bool keepOut, bool requireComment, IActionOptions options)
        {
            if (Util.InvokeRequired)
            {
                ShowDialogDelegate handler = new ShowDialogDelegate(CheckInDialog.ShowDialog);
                return (IActionOptions)Util.Invoke(handler, new object[] { caption, localPath, comment, keepOut, requireComment, options });
            }
            else
            {
                // The comment and keepOut arguments are used only when no options are passed;
                // options with PersistAction set skip the form and are returned unchanged.
                if (options == null)
                {
                    options = new ActionOptions();
                    options.Comment = comment;
                    options.Data = keepOut ? VSSFlags.LOCK_OBJECT : 0;
                }
                else if (options.PersistAction)
                    return options;

                using (CheckInDialog dlg = new CheckInDialog(caption, localPath, requireComment, options))
                {
                    // Cancel is reported by throwing VersionControlCancelException; any other
                    // result returns options read from the controls.
                    if (dlg.ShowDialog(Util.MainForm) == DialogResult.Cancel)
                        throw new VersionControlCancelException();

                    return dlg.ActionOptions;
                }
            }
        }

        private void meComment_TextChanged(object sender, EventArgs e)
        {
            // The count check avoids indexing an empty collection; the first button is disabled
            // only while a comment is required and the text is null or empty.
            if(this.buttonPanelControl1.Buttons.Count > 0)
                this.buttonPanelControl1.Buttons[0].Enabled = !this.requireComment || !String.IsNullOrEmpty(this.meComment.Text);
        }
    }
}
