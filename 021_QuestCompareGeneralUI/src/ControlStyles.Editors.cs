/*
 * Styles DevExpress check and spin editors. Each SetStyleFor method returns true only when it has
 * styled the given control. Both hand the editor to SetStyleForDevEdit, which picks the look from
 * IsXP.
 */
using System.Windows.Forms;

using DevExpress.XtraEditors;

namespace Quest.Compare.General.UI
{
	public partial class ControlStyles
	{
		private bool SetStyleForDevCheck(Control container)
		{
			if (container is CheckEdit)
			{
				SetStyleForDevEdit(container as CheckEdit);
				return true;
			}
			return false;
		}

		private bool SetStyleForDevSpinEdit(Control container)
		{
			if (container is SpinEdit)
			{
				SetStyleForDevEdit(container as SpinEdit);
				return true;
			}
			return false;
		}

		/// <summary>
		/// The forms of these products hold no color editor, so no control is styled here.
		/// </summary>
		private bool SetStyleForDevColorEdit(Control container)
		{
			return false;
		}

		private void SetStyleForDevEdit(BaseEdit edit)
		{
			// Until the default look and feel is switched off, the editor keeps following the
			// shared default, and the Style set next would not apply.
			edit.LookAndFeel.UseDefaultLookAndFeel = false;
			edit.LookAndFeel.Style = IsXP ? DevExpress.LookAndFeel.LookAndFeelStyle.Office2003 : DevExpress.LookAndFeel.LookAndFeelStyle.Style3D;
		}
	}
}
