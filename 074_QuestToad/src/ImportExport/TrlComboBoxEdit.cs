using System;

namespace Quest.Toad.ImportExport
{
	public class TrlComboBoxEdit : DevExpress.XtraEditors.ComboBoxEdit
	{
	}
}
