using System;

namespace Quest.Toad.Controls
{
	public class ToadListBoxControl : DevExpress.XtraEditors.ImageListBoxControl
	{
	}
}
