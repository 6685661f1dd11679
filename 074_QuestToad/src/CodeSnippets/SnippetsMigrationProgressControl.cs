using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Quest.Toad.CodeSnippets
{
	/// <summary>
	/// Covers the snippets window while snippets are migrated or exported: a title, the progress
	/// and the item being copied.
	/// </summary>
	public class SnippetsMigrationProgressControl : Quest.Toad.Controls.BaseUserControl
	{
		private readonly LabelControl titleLabel = new LabelControl();
		private readonly ProgressBarControl progressBar = new ProgressBarControl();
		private readonly LabelControl statusLabel = new LabelControl();

		public SnippetsMigrationProgressControl()
		{
			titleLabel.Dock = DockStyle.Top;
			progressBar.Dock = DockStyle.Top;
			statusLabel.Dock = DockStyle.Top;
			Controls.Add(statusLabel);
			Controls.Add(progressBar);
			Controls.Add(titleLabel);
		}

		public string Title
		{
			get { return titleLabel.Text; }
			set { titleLabel.Text = value; }
		}

		public void UpdateProgress(int percent, string status)
		{
			progressBar.Position = percent;
			statusLabel.Text = status;
		}
	}
}
