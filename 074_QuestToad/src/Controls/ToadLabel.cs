using System;

namespace Quest.Toad.Controls
{
	public class ToadLabel : DevExpress.XtraEditors.LabelControl
	{
	}
}
