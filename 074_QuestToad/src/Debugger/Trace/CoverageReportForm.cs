using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using Quest.FastData;
using Quest.Toad.Gui;
using Quest.Toad.Util;

namespace Quest.Toad.Debugger.Trace
{
	/// <summary>
	/// Document showing the code coverage of a debug trace: a row a source line (procedure,
	/// line, hits, breakable, text); the HTML report can be saved.
	/// </summary>
	public class CoverageReportForm : DocumentForm
	{
		private readonly string html;

		public CoverageReportForm(string html, FastTable table)
		{
			this.html = html;
			Caption = Global.GetString(typeof(CoverageReportForm), "Code Coverage");
			GridControl grid = new GridControl();
			grid.Dock = DockStyle.Fill;
			grid.DataSource = table;
			SimpleButton save = new SimpleButton();
			save.Text = Global.GetString(typeof(CoverageReportForm), "Save Report...");
			save.Dock = DockStyle.Top;
			save.Click += delegate { SaveReport(); };
			Controls.Add(grid);
			Controls.Add(save);
		}

		/// <summary>The report as an HTML page.</summary>
		public string Html
		{
			get { return html; }
		}

		private void SaveReport()
		{
			using (SaveFileDialog dialog = new SaveFileDialog())
			{
				dialog.Filter = "HTML (*.html)|*.html";
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					File.WriteAllText(dialog.FileName, html);
				}
			}
		}
	}
}
