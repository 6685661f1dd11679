using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Quest.Toad.Controls;

namespace Quest.Toad.ImportExport
{
	/// <summary>
	/// Picks, in order, the macros of an Excel workbook to run before or after an export.
	/// </summary>
	public class MacroListControl : BaseUserControl
	{
		private readonly CheckedListBoxControl macroList = new CheckedListBoxControl();

		public MacroListControl()
		{
			macroList.Dock = DockStyle.Fill;
			Controls.Add(macroList);
		}

		/// <summary>The checked macros, in list order.</summary>
		public List<string> MacrosToExecute
		{
			get
			{
				List<string> result = new List<string>();
				for (int i = 0; i < macroList.Items.Count; i++)
				{
					if (macroList.GetItemChecked(i))
						result.Add((string)macroList.Items[i].Value);
				}
				return result;
			}
		}

		/// <summary>Lists the workbook's macros, the selected ones checked; a selected macro the workbook lacks is kept.</summary>
		public void ResetLists(List<string> allMacros, List<string> selected)
		{
			macroList.Items.Clear();
			foreach (string macro in allMacros)
				macroList.Items.Add(macro, selected != null && selected.Contains(macro));
			if (selected == null)
				return;
			foreach (string macro in selected)
			{
				if (!allMacros.Contains(macro))
					macroList.Items.Add(macro, true);
			}
		}
	}
}
