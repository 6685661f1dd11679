/*
 * Asks for the name and value of a column that is added to every imported row. OK stays disabled
 * until the name, once trimmed, is non-empty and appears neither in usedNames nor among the keys
 * of import.Reader.StaticColumns. After OK, the caller reads ColumnName and ColumnValue.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Quest.Toad.Gui;
using Quest.Toad.Util;

namespace Quest.Toad.ImportExport
{
	/// <summary>Asks the name and value of a column every imported row gets; the name must be new.</summary>
	public class StaticColumnDialog : BaseModalForm
	{
		private readonly TextBox nameBox = new TextBox();
		private readonly TextBox valueBox = new TextBox();

		public StaticColumnDialog(ImportData import, List<string> usedNames)
		{
			Text = Global.GetString(typeof(StaticColumnDialog), "Add Column");
			ClientSize = new Size(320, 110);
			StartPosition = FormStartPosition.CenterParent;
			Controls.Add(new Label { Text = Global.GetString(typeof(StaticColumnDialog), "Name"), Bounds = new Rectangle(12, 15, 80, 20) });
			Controls.Add(new Label { Text = Global.GetString(typeof(StaticColumnDialog), "Value"), Bounds = new Rectangle(12, 45, 80, 20) });
			nameBox.Bounds = new Rectangle(100, 12, 208, 20);
			valueBox.Bounds = new Rectangle(100, 42, 208, 20);
			Controls.Add(nameBox);
			Controls.Add(valueBox);
			Button ok = new Button { Text = Global.GetString(typeof(StaticColumnDialog), "OK"), Bounds = new Rectangle(152, 76, 75, 23), DialogResult = DialogResult.OK };
			Button cancel = new Button { Text = Global.GetString(typeof(StaticColumnDialog), "Cancel"), Bounds = new Rectangle(233, 76, 75, 23), DialogResult = DialogResult.Cancel };
			Controls.Add(ok);
			Controls.Add(cancel);
			AcceptButton = ok;
			CancelButton = cancel;
			// The name box starts empty, so OK starts disabled, and TextChanged re-checks it on
			// every edit.
			ok.Enabled = false;
			nameBox.TextChanged += delegate
			{
				string name = nameBox.Text.Trim();
				// For example, " Region " trims to "Region", and if usedNames holds "Region", OK
				// stays disabled.
				ok.Enabled = name.Length > 0 && !usedNames.Contains(name) && !import.Reader.StaticColumns.ContainsKey(name);
			};
		}

		public string ColumnName
		{
			// The name is trimmed the same way as in the check, so the returned name is the one
			// that was validated.
			get { return nameBox.Text.Trim(); }
		}

		public string ColumnValue
		{
			// The value is returned as typed, without trimming, and may be empty.
			get { return valueBox.Text; }
		}
	}
}
