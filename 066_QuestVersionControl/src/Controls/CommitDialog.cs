/*
 * Commit dialog on top of the base list dialog, adding a title and help topic. ShowDialog passes
 * the call through Util.Invoke when Util.InvokeRequired is set. It then shows the dialog modally
 * over Util.MainForm, throws OperationCanceledException on Cancel and otherwise returns the
 * collected options.
 */
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.Utils;

using Quest.VersionControl;
using Quest.VersionControl.Common;
using System.Collections.Generic;
using System;


// ReSharper disable ObjectCreationAsStatement

namespace Quest.VersionControl.Controls
{
    public partial class CommitDialog : BaseObjectListOperationDialog
    {
        #region CSTOR

        public CommitDialog()
        {
            InitializeComponent();
        }

		public CommitDialog(string caption, ICollection<ICommitItemInfo> items)
			: base(items)
        {
            // The base(items) constructor has already built and bound the shared controls. This
            // call applies CommitDialog's own resources to the header and the form.
            InitializeComponent();
            // The {0} argument is " - HR" for caption "HR", and it is empty for a null or empty
            // caption.
            Text = Util.GetString(typeof (CommitDialog),
                                  "Commit to Version Control{0}",
                                  string.IsNullOrEmpty(caption) ? "" : " - " + caption);

			Util.SetHelpTopic(this, "toad.chm", @"Version_Control\Check_Objects_Into_Version_Control.htm");
        }

		#endregion

		#region ShowDialog

		/// <summary>
		/// Matches the three-argument ShowDialog so that method can be passed to Util.Invoke.
		/// </summary>
		private delegate IActionOptions ShowDialogDelegate(string caption, ICollection<ICommitItemInfo> items, bool disableComments);

		internal static IActionOptions ShowDialog(string caption, ICollection<ICommitItemInfo> items)
		{
			return ShowDialog(caption, items, false);
		}

		internal static IActionOptions ShowDialog(string caption, ICollection<ICommitItemInfo> items, bool disableComments)
		{
			// The same method is re-entered through Util.Invoke with the same arguments, and its
			// object result is cast back.
			if (Util.InvokeRequired)
			{
				return (IActionOptions) Util.Invoke(new ShowDialogDelegate(ShowDialog), caption, items, disableComments);
			}
			else
			{ 
				using (CommitDialog dlg = new CommitDialog(caption, items))
				{
					if (disableComments)
					{
						dlg.DisableComments(); 
					}

					// Only Cancel throws. Any other result returns the options, which are read
					// inside the using block before the dialog is disposed.
					if (dlg.ShowDialog(Util.MainForm) == DialogResult.Cancel)
					{
						throw new System.OperationCanceledException();
					}
					
					return dlg.ActionOptions;
				}
			}
		}
	
		#endregion
    }
}
