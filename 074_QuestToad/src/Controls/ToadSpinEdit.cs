using System;

namespace Quest.Toad.Controls
{
	public class ToadSpinEdit : DevExpress.XtraEditors.SpinEdit
	{
	}
}
