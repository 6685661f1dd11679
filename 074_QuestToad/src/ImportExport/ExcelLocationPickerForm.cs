using Quest.Toad.Gui.Dialogs;
using Quest.Toad.Util;

namespace Quest.Toad.ImportExport
{
	/// <summary>Asks where in a workbook an export goes, as "Sheet!Cell".</summary>
	internal static class ExcelLocationPickerForm
	{
		/// <summary>The location entered, starting from the format's worksheet and cell; null when cancelled.</summary>
		public static string ShowForm(ImportExportSettings settings, FormatSettings formatSettings, string filename)
		{
			string current = string.IsNullOrEmpty(formatSettings.WorksheetName) ? formatSettings.ExcelAtLocation : formatSettings.WorksheetName + "!" + formatSettings.Column + formatSettings.Row;
			return LineInputForm.Show(Global.GetString(typeof(ExcelLocationPickerForm), "Location in {0}", filename),
				Global.GetString(typeof(ExcelLocationPickerForm), "Worksheet and cell (Sheet1!A1):"), current);
		}
	}
}
