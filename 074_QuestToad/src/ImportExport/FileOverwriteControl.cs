using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Quest.Toad.Controls;
using Quest.Toad.Util;

namespace Quest.Toad.ImportExport
{
	/// <summary>
	/// Chooses whether an export overwrites existing files or adds a time suffix to the new
	/// file's name.
	/// </summary>
	public class FileOverwriteControl : BaseUserControl
	{
		private readonly CheckEdit ceOverwrite = new CheckEdit();
		private readonly TextEdit teSuffix = new TextEdit();

		public FileOverwriteControl()
		{
			ceOverwrite.Text = Global.GetString(typeof(FileOverwriteControl), "Overwrite existing files");
			ceOverwrite.Dock = DockStyle.Top;
			teSuffix.Dock = DockStyle.Top;
			Controls.Add(teSuffix);
			Controls.Add(ceOverwrite);
			Height = 48;
			ceOverwrite.CheckedChanged += delegate { teSuffix.Enabled = !ceOverwrite.Checked; };
		}

		public FileOverwriteControl(FileOverwriteSettings settings) : this()
		{
			Settings = settings;
		}

		public FileOverwriteSettings Settings
		{
			get { return new FileOverwriteSettings(ceOverwrite.Checked, teSuffix.Text); }
			set
			{
				ceOverwrite.Checked = value.FileOverwrite;
				teSuffix.Text = value.FileSuffix;
				teSuffix.Enabled = !value.FileOverwrite;
			}
		}

		/// <summary>The overwrite choice can be changed.</summary>
		public bool EnabledFileOverwrite
		{
			get { return ceOverwrite.Enabled; }
			set { ceOverwrite.Enabled = value; }
		}

		/// <summary>The path names a file: not empty, and without characters a path cannot hold.</summary>
		public bool CheckIfFileNameOK(string fileName)
		{
			if (string.IsNullOrEmpty(fileName) || fileName.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
				return false;
			string name = Path.GetFileName(fileName);
			return name.Length > 0 && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
		}
	}
}
