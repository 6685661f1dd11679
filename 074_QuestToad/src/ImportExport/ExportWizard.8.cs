using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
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
