using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using Quest.Toad.Util;
using Quest.Toad.Gui;
using Quest.Toad.ProjectManager;

namespace Quest.Toad.ImportExport
{
    public sealed partial class ExportWizard : BaseDialogForm
    {
        /// <summary>Name of a generated XML data file; {0} is the object.</summary>
        public const string XmlFileNameFormat = "XmlFile_{0}";

        /// <summary>The SQL held in a query file.</summary>
        public static string GetSql(string fileName)
        {
            return File.ReadAllText(fileName);
        }

        /// <summary>The encoding shown under the given name; the system default for an unknown name.</summary>
        public static Encoding GetEncodingFromText(string text)
        {
            foreach (EncodingInfo info in Encoding.GetEncodings())
            {
                Encoding encoding = info.GetEncoding();
                if (encoding.EncodingName == text || info.Name == text)
                    return encoding;
            }
            return Encoding.Default;
        }

        /// <summary>Shows the current export in the pages: its format, then its file and script fields.</summary>
        private void InitializePages()
        {
            SetControlValuesForCurrentExport();
            UpdateButtons();
        }

        /// <summary>Puts the current export's format and format options into the controls.</summary>
        private void SetControlValuesForCurrentExport()
        {
            if (currentExport == null)
                return;
            updating = true;
            try
            {
                // The formats under the captions GetSelectedFileFormatType reads back.
                if (cbFileFormat.Properties.Items.Count == 0)
                    foreach (string format in new[] { "Comma Separated Values", "Fixed Column Width", "Tab Delimited Text", "Delimited Text", "Xml Data", "Html Table", "SQL Script", "Access Database File", "Excel", "SharePoint List" })
                        cbFileFormat.Properties.Items.Add(Global.GetString(typeof(ExportWizard), format));
                for (int i = 0; i < cbFileFormat.Properties.Items.Count; i++)
                {
                    cbFileFormat.SelectedIndex = i;
                    if (GetSelectedFileFormatType() == currentExport.FormatSettings.FormatType)
                        break;
                }
                teDelimiter.Text = currentExport.FormatSettings.Delimiter;
                teQuoteChar.Text = currentExport.FormatSettings.QuoteChar;
                spinEditFixed.Value = currentExport.FormatSettings.ColumnWidth;
                checkBoxTableScript.Checked = currentExport.FormatSettings.TableScript;
            }
            finally
            {
                updating = false;
            }
            UpdateFileAndScriptInformation();
        }

        /// <summary>The format chosen becomes the current export's, with its file extension.</summary>
        private void UpdateFileFormat()
        {
            FileFormatType formatType = GetSelectedFileFormatType();
            if (formatType != FileFormatType.Undefined && formatType != currentExport.FormatSettings.FormatType)
                currentExport.FormatSettings = settings.GetFormatSettings(formatType);
            fileExtension = currentExport.FormatSettings.FileExtension;
            fileFilter = currentExport.FormatSettings.FileFilter;
            currentExport.FileExtension = fileExtension;
            UpdateFileInformation();
            UpdateOverwrite(true);
        }

        private void UpdateFileAndScriptInformation()
        {
            UpdateFileInformation();
            UpdateScriptFields();
        }

        /// <summary>
        /// The output in the file box: the folder for several objects, else folder and file,
        /// the file named after the object unless the user named it.
        /// </summary>
        private void UpdateFileInformation()
        {
            if (currentExport.IsManyItems)
            {
                UpdateButtonFilename(currentExport.Settings.FileFolder);
            }
            else
            {
                if (string.IsNullOrEmpty(currentExport.FileName))
                    currentExport.FileName = GetFileNameForExport(currentExport.FormatSettings.FormatType);
                UpdateButtonFilename(Path.Combine(currentExport.Settings.FileFolder ?? string.Empty, currentExport.FileName + "." + currentExport.FileExtension));
            }
            BuildExampleFileName();
        }

        private void UpdateButtonFilename(string path)
        {
            beFolderFileName.Text = path;
        }

        /// <summary>The file name (without extension) of a single object's export: the object's name.</summary>
        private string GetFileNameForExport(FileFormatType formatType)
        {
            string name = currentExport.TrlList != null && currentExport.TrlList.Count == 1 && !(currentExport.TrlList[0] is QueryTrl)
                ? ReplaceInvalidChar(currentExport.TrlList[0].Name)
                : Global.GetString(typeof(ExportWizard), "Export");
            return formatType == FileFormatType.XmlData ? string.Format(XmlFileNameFormat, name) : name;
        }

        /// <summary>The table name and script options apply to SQL script exports only.</summary>
        private void UpdateScriptFields()
        {
            bool script = currentExport.FormatSettings.FormatType == FileFormatType.InsertStatements;
            groupBoxScriptOptions.Enabled = script;
            teTableName.Enabled = script && !currentExport.IsManyItems;
            if (teTableName.Enabled && string.IsNullOrEmpty(teTableName.Text) && currentExport.TrlList != null && currentExport.TrlList.Count == 1)
                teTableName.Text = currentExport.TrlList[0] is QueryTrl ? "QueryTable" : currentExport.TrlList[0].Name;
        }

        /// <summary>
        /// Overwrite or suffix applies to file outputs; a database or open workbook is added
        /// to instead. The choice is shown with the export's settings when asked.
        /// </summary>
        private void UpdateOverwrite(bool fromSettings)
        {
            FileFormatType formatType = currentExport.FormatSettings.FormatType;
            outputControl.EnabledFileOverwrite = formatType != FileFormatType.AccessDatabase && formatType != FileFormatType.AccessDatabase2007
                && !formatType.ToString().StartsWith(FileFormatType.ExcelInstance.ToString());
            if (fromSettings)
                outputControl.Settings = new FileOverwriteSettings(currentExport.Settings.FileOverwrite, currentExport.Settings.FileSuffix);
        }

        /// <summary>Writes the template to the automation file.</summary>
        private void SaveTemplateFile()
        {
            if (!string.IsNullOrEmpty(automationOutputFile))
                File.WriteAllText(automationOutputFile, GenerateXml(true));
        }

        /// <summary>Empty for the "(Default)" entry of a drop-down, else the text.</summary>
        private string TrimDefault(string text)
        {
            return text == defaultStr ? string.Empty : text;
        }

        /// <summary>The name with each character a file name cannot hold turned into '_'.</summary>
        private static string ReplaceInvalidChar(string name)
        {
            StringBuilder result = new StringBuilder(name);
            foreach (char invalidChar in Path.GetInvalidFileNameChars())
                result.Replace(invalidChar, '_');
            return result.ToString();
        }

        /// <summary>Lists a saved template under the project's export templates, once.</summary>
        internal void AddTemplateToProjectManager(string filename)
        {
            if (string.IsNullOrEmpty(filename))
                return;
            foreach (string file in ProjectManagerControl.GetProjectFileList(new[] { ".txp" }))
            {
                if (file.Equals(filename, StringComparison.CurrentCultureIgnoreCase))
                    return;
            }
            ProjectManagerControl.Add(filename, "Export Templates");
        }

        /// <summary>The template of all the exports: an ExportList of engine elements.</summary>
        private string GenerateXml(bool forAutomation)
        {
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateElement("ExportList"));
            foreach (ExportData export in exportList)
                export.GenerateXML(doc, forAutomation);
            return doc.OuterXml;
        }

        /// <summary>Loads the exports of a template file; the first becomes the current one.</summary>
        private void LoadXml(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(fileName);
            XmlNodeList nodes = doc.SelectNodes("/ExportList/" + typeof(ExportEngine).FullName);
            if (nodes.Count == 0)
                nodes = doc.SelectNodes("/" + typeof(ExportEngine).FullName);
            exportList = new List<ExportData>();
            foreach (XmlNode node in nodes)
            {
                ExportData export = new ExportData(settings.GetFormatSettings(settings.LastFormatType));
                export.LoadXML(node);
                exportList.Add(export);
            }
            currentExport = exportList.Count > 0 ? exportList[0] : null;
            loadedFromXml = true;
        }
    }
}
