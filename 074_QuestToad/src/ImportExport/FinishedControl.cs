using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using Quest.Toad.Util;

namespace Quest.Toad.ImportExport
{
	/// <summary>
	/// The result of an import or export run: one line per object (description, state, rows
	/// done of rows tried, file) under the run's summary.
	/// </summary>
	public class FinishedControl : UserControl
	{
		private readonly XmlDocument template;

		public FinishedControl(IEnumerable<StatusObject> objects, XmlDocument template, string summary, bool hadWarning, bool hadError)
		{
			this.template = template;
			ListView list = new ListView();
			list.View = View.Details;
			list.Dock = DockStyle.Fill;
			foreach (string header in new[] { "Object", "State", "Rows", "Attempted", "File" })
				list.Columns.Add(Global.GetString(typeof(FinishedControl), header), 120);
			if (objects != null)
			{
				foreach (StatusObject status in objects)
					list.Items.Add(new ListViewItem(new[] { status.StatusDescription, status.StatusState, status.StatusSuccessCount, status.StatusAttemptedCount, status.StatusFileName }));
			}
			Label label = new Label();
			label.Dock = DockStyle.Top;
			label.Text = (hadError ? Global.GetString(typeof(FinishedControl), "Finished with errors.") + " " : hadWarning ? Global.GetString(typeof(FinishedControl), "Finished with warnings.") + " " : string.Empty) + summary;
			Controls.Add(list);
			Controls.Add(label);
			Height = 200;
		}

		/// <summary>The template the run came from, if any.</summary>
		public XmlDocument Template
		{
			get { return template; }
		}
	}
}
