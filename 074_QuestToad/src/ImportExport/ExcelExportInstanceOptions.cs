using System.IO;

namespace Quest.Toad.ImportExport
{
	/// <summary>Where an Excel export goes: a workbook file or a running Excel, and how it is written there.</summary>
	public class ExcelExportInstanceOptions
	{
		public ExcelExportInstanceOptions()
		{
			FormatSettings = new FormatSettings(FileFormatType.ExcelFile);
		}

		public FormatSettings FormatSettings { get; set; }

		public string FileDirctory { get; set; }

		/// <summary>The workbook's name without extension.</summary>
		public string FileName { get; set; }

		public string FileSuffix { get; set; }

		public bool FileOverwrite { get; set; }

		/// <summary>The running Excel to export into.</summary>
		public string InstanceName { get; set; }

		public bool ClearWorksheet { get; set; }

		public bool AppendTimeStampToNamedWorksheet { get; set; }

		/// <summary>The workbook's path: folder, name and the format's extension.</summary>
		public string FileFullName
		{
			get { return Path.Combine(FileDirctory ?? string.Empty, FileName + "." + FormatSettings.FileExtension); }
		}
	}
}
