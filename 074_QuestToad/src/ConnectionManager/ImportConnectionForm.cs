using System;
using System.Drawing;
using System.Windows.Forms;

using Quest.Toad.Gui;
using Quest.Toad.Util;

namespace Quest.Toad.ConnectionManager
{
	/// <summary>
	/// Asks for an exported connection file on creation, adds the connections it holds that are
	/// not stored yet, and lists what was added.
	/// </summary>
	public sealed class ImportConnectionForm : BaseDialogForm
	{
		private readonly ListBox resultList = new ListBox();
		private readonly Button closeButton = new Button();
		private readonly bool userCanceled;

		public ImportConnectionForm()
		{
			Text = Global.GetString(typeof(ImportConnectionForm), "Import Connections");
			ClientSize = new Size(400, 300);
			resultList.SetBounds(12, 12, 376, 240);
			resultList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			closeButton.SetBounds(313, 265, 75, 23);
			closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			closeButton.Text = Global.GetString(typeof(ImportConnectionForm), "Close");
			closeButton.Click += delegate { Close(); };
			Controls.AddRange(new Control[] { resultList, closeButton });
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Filter = Global.GetString(typeof(ImportConnectionForm), "XML files (*.xml)|*.xml");
				userCanceled = dialog.ShowDialog() != DialogResult.OK;
				if (!userCanceled)
					resultList.Items.AddRange(ConnectionHierarchyStorage.Instance.Load(Global.ConnHierarchy, dialog.FileName, true, false));
			}
		}

		/// <summary>True when no file was chosen.</summary>
		public bool UserCanceled
		{
			get { return userCanceled; }
		}
	}
}
