using System.Drawing;
using System.Windows.Forms;
using Quest.Toad.Gui;
using Quest.Toad.Util;

namespace Quest.Toad.ImportExport
{
	/// <summary>
	/// Asks what to do with an object whose rows do not fit on one worksheet: add worksheets
	/// as needed or skip the object, for it or for all that follow, or cancel the export.
	/// </summary>
	public class ExcelLimitDialogForm : BaseModalForm
	{
		public ExcelLimitDialogForm(string caption)
		{
			Text = caption;
			ExcelLimitDialogResult = ExcelLimitDialogResult.CancelExport;
			ClientSize = new Size(380, 190);
			StartPosition = FormStartPosition.CenterParent;
			Controls.Add(new Label { Text = Global.GetString(typeof(ExcelLimitDialogForm), "The data does not fit on one worksheet."), Bounds = new Rectangle(12, 12, 356, 20) });
			int top = 40;
			foreach (object[] choice in new[]
			{
				new object[] { ExcelLimitDialogResult.AddAsNeeded, "Add worksheets as needed" },
				new object[] { ExcelLimitDialogResult.AddAsNeededAll, "Add worksheets as needed for all objects" },
				new object[] { ExcelLimitDialogResult.SkipObject, "Skip this object" },
				new object[] { ExcelLimitDialogResult.SkipObjectAll, "Skip all objects that do not fit" },
				new object[] { ExcelLimitDialogResult.CancelExport, "Cancel the export" }
			})
			{
				ExcelLimitDialogResult result = (ExcelLimitDialogResult)choice[0];
				Button button = new Button { Text = Global.GetString(typeof(ExcelLimitDialogForm), (string)choice[1]), Bounds = new Rectangle(12, top, 356, 25), DialogResult = DialogResult.OK };
				button.Click += delegate { ExcelLimitDialogResult = result; };
				Controls.Add(button);
				top += 29;
			}
		}

		public ExcelLimitDialogResult ExcelLimitDialogResult { get; private set; }
	}
}
