/*
 * Base XtraForm for the version-control dialogs, with shared window settings.
 */
using DevExpress.XtraEditors;

namespace Quest.VersionControl.Controls
{
	public partial class VersionControlDialogForm : XtraForm
	{
		public VersionControlDialogForm()
		{			
			InitializeComponent();
		}		
	}
}
