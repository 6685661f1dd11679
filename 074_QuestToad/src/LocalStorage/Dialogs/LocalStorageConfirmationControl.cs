using System.Windows.Forms;
using Quest.Toad.DatabaseBrowser;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.LocalStorage.Dialogs
{
	/// <summary>
	/// Goes in the export-finished message: a link that opens the local storage object the data
	/// went to.
	/// </summary>
	public class LocalStorageConfirmationControl : UserControl
	{
		private readonly LinkLabel link = new LinkLabel();
		private ITrl trl;

		public LocalStorageConfirmationControl()
		{
			link.Dock = DockStyle.Fill;
			link.LinkClicked += delegate { if (trl != null) ObjectViewerForm.ShowTrl(trl); };
			Controls.Add(link);
			Height = 24;
		}

		/// <summary>The object to open.</summary>
		public ITrl Trl
		{
			get { return trl; }
			set
			{
				trl = value;
				link.Text = value == null ? string.Empty : Global.GetString(typeof(LocalStorageConfirmationControl), "Open {0}", value.Name);
			}
		}
	}
}
