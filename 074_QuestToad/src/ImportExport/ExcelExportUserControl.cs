using System;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Registry = Microsoft.Win32.Registry;
using RegistryKey = Microsoft.Win32.RegistryKey;
using Quest.Toad.Controls;
using Quest.Toad.Util;

namespace Quest.Toad.ImportExport
{
	/// <summary>
	/// The Excel page of the export wizard: export to a workbook file (one per object when
	/// there are several, so then only a folder) or into a running Excel, on a given worksheet.
	/// fileNameChanged reports the output path as it is typed.
	/// </summary>
	public class ExcelExportUserControl : BaseUserControl
	{
		private readonly RadioGroup target = new RadioGroup();
		private readonly ButtonEdit fileEdit = new ButtonEdit();
		private readonly TextEdit worksheetEdit = new TextEdit();
		private ExcelExportInstanceOptions options = new ExcelExportInstanceOptions();
		private bool isManyItems;

		public event Action<string> fileNameChanged;

		public ExcelExportUserControl()
		{
			target.Properties.Items.Add(new RadioGroupItem(FileFormatType.ExcelFile, Global.GetString(typeof(ExcelExportUserControl), "Excel file")));
			target.Properties.Items.Add(new RadioGroupItem(FileFormatType.ExcelInstance, Global.GetString(typeof(ExcelExportUserControl), "Running Excel instance")));
			target.SelectedIndex = 0;
			target.Height = 50;
			Control[] rows = { target, fileEdit, worksheetEdit };
			for (int i = rows.Length - 1; i >= 0; i--)
			{
				rows[i].Dock = DockStyle.Top;
				Controls.Add(rows[i]);
			}
			target.SelectedIndexChanged += delegate { fileEdit.Enabled = IsFileTarget; };
			fileEdit.EditValueChanged += delegate
			{
				Action<string> handler = fileNameChanged;
				if (handler != null)
					handler(fileEdit.Text);
			};
			fileEdit.ButtonClick += delegate { BrowseFile(); };
		}

		/// <summary>The installed Excel's version from the registry; 0.0 without Excel.</summary>
		public static Version ExcelVersionFromRegistry()
		{
			using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(@"Excel.Application\CurVer"))
			{
				string current = key != null ? key.GetValue(null) as string : null;
				int major;
				if (current != null && int.TryParse(current.Substring(current.LastIndexOf('.') + 1), out major))
					return new Version(major, 0);
			}
			return new Version(0, 0);
		}

		/// <summary>The version of the installed Excel interop assembly; 0.0 without it.</summary>
		public static Version ExcelPiaVersionInstalled()
		{
			System.Reflection.Assembly pia = null;
			Version version = null;
			Writers.ExcelInstanceEngine.LoadExcelAssemblies(ref pia, ref version);
			return version ?? new Version(0, 0);
		}

		public bool EnableExcelInstance
		{
			get { return target.Properties.Items[1].Enabled; }
			set
			{
				target.Properties.Items[1].Enabled = value;
				if (!value)
					target.SelectedIndex = 0;
			}
		}

		public bool HideExcelInstance
		{
			get { return !target.Visible; }
			set { target.Visible = !value; }
		}

		/// <summary>Several objects go out, each to its own workbook in the folder chosen.</summary>
		public bool IsManyItems
		{
			get { return isManyItems; }
			set { isManyItems = value; }
		}

		public bool IsUsedByAutomation { get; set; }

		/// <summary>The options shown; reading them takes what the user chose.</summary>
		public ExcelExportInstanceOptions ExcelInstanceOptions
		{
			get
			{
				options.FormatSettings.FormatType = IsFileTarget ? FileFormatType.ExcelFile : FileFormatType.ExcelInstance;
				options.FormatSettings.WorksheetName = worksheetEdit.Text;
				if (IsFileTarget && !string.IsNullOrEmpty(fileEdit.Text))
				{
					options.FileDirctory = isManyItems ? fileEdit.Text : Path.GetDirectoryName(fileEdit.Text);
					if (!isManyItems)
						options.FileName = Path.GetFileNameWithoutExtension(fileEdit.Text);
				}
				return options;
			}
			set
			{
				options = value ?? new ExcelExportInstanceOptions();
				target.SelectedIndex = options.FormatSettings.FormatType == FileFormatType.ExcelInstance ? 1 : 0;
				worksheetEdit.Text = options.FormatSettings.WorksheetName;
				fileEdit.Text = isManyItems || string.IsNullOrEmpty(options.FileName) ? options.FileDirctory : options.FileFullName;
			}
		}

		private bool IsFileTarget
		{
			get { return target.SelectedIndex != 1; }
		}

		private void BrowseFile()
		{
			using (SaveFileDialog dialog = new SaveFileDialog())
			{
				dialog.Filter = options.FormatSettings.FileFilter;
				dialog.FileName = fileEdit.Text;
				if (dialog.ShowDialog(this) == DialogResult.OK)
					fileEdit.Text = isManyItems ? Path.GetDirectoryName(dialog.FileName) : dialog.FileName;
			}
		}
	}
}
