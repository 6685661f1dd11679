using System.Collections.Generic;
using System.Windows.Forms;
using Quest.FastData;
using Quest.Toad.DataCleansing.CleansingControls.Duplicates;
using Quest.Toad.Gui;

namespace Quest.Toad.DataCleansing
{
	/// <summary>
	/// Dialog to select the options of a find duplicates action: the duplicates control with OK,
	/// Cancel and Delete (Abort) buttons, as the find and replace dialog.
	/// </summary>
	public class DuplicateForm : BaseDialogForm
	{
		private CleansingDuplicates cleansingDuplicates1;

		public DuplicateForm()
		{
			cleansingDuplicates1 = new CleansingDuplicates();
			cleansingDuplicates1.Dock = DockStyle.Fill;
			Panel buttons = new Panel();
			buttons.Dock = DockStyle.Bottom;
			buttons.Height = 30;
			foreach (KeyValuePair<string, DialogResult> b in new Dictionary<string, DialogResult> { { "OK", DialogResult.OK }, { "Cancel", DialogResult.Cancel }, { "Delete", DialogResult.Abort } })
			{
				Button button = new Button();
				button.Text = b.Key;
				button.DialogResult = b.Value;
				button.Dock = DockStyle.Right;
				buttons.Controls.Add(button);
			}
			Controls.Add(cleansingDuplicates1);
			Controls.Add(buttons);
			ClientSize = new System.Drawing.Size(560, 380);
			Text = "Find Duplicates";
		}

		/// <summary>
		/// Gets or sets the cleansing action; null when no key column is chosen.
		/// </summary>
		public CleansingAction Option
		{
			get { return cleansingDuplicates1.GetCleansingAction(); }
			set
			{
				DuplicateOptions options = value == null ? null : value.Options as DuplicateOptions;
				if (options == null)
					return;
				cleansingDuplicates1.KeyColumns = options.KeyColumns;
				cleansingDuplicates1.DupOption = options.DupAction;
				cleansingDuplicates1.ExportFilename = options.ExportFileName;
			}
		}

		/// <summary>
		/// Gets or sets the columns to choose the key columns from.
		/// </summary>
		public List<string> Columns
		{
			get { return cleansingDuplicates1.Columns; }
			set { cleansingDuplicates1.Columns = value; }
		}

		/// <summary>
		/// The duplicates the last run found, shown under the options.
		/// </summary>
		public FastTable DupRows
		{
			set { cleansingDuplicates1.DuplicateSource = value; }
		}
	}
}
