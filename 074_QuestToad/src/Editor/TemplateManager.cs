using System.IO;
using System.Xml;

namespace Quest.Toad.Editor
{
	/// <summary>
	/// The code templates of one language key (EditorTemplates.Manager): the shipped file, and the
	/// user's file in the data folder (CodeTemplate.{key}.merge.xml) that SaveMergeDocument writes.
	/// </summary>
	public sealed class TemplateManager
	{
		private readonly string shippedFile;
		private readonly string mergeFile;
		private XmlDocument document;
		private TemplateManagerMode mode = TemplateManagerMode.Merge;

		internal TemplateManager(string shippedFile, string mergeFile)
		{
			this.shippedFile = shippedFile;
			this.mergeFile = mergeFile;
		}

		/// <summary>
		/// The templates as the editor uses them: the user's file when it holds the whole set,
		/// else the shipped templates with the user's categories added.
		/// </summary>
		public XmlDocument Document
		{
			get
			{
				if (document == null)
				{
					document = new XmlDocument();
					document.XmlResolver = null;
					XmlDocument merge = null;
					if (File.Exists(mergeFile))
					{
						merge = new XmlDocument();
						merge.XmlResolver = null;
						merge.Load(mergeFile);
						if (merge.DocumentElement.GetAttribute("Mode") == TemplateManagerMode.Copy.ToString())
							mode = TemplateManagerMode.Copy;
					}
					if (mode == TemplateManagerMode.Copy)
						document.LoadXml(merge.OuterXml);
					else
					{
						if (File.Exists(shippedFile))
							document.Load(shippedFile);
						else
							document.LoadXml("<CodeTemplate />");
						if (merge != null)
							foreach (XmlNode templates in merge.DocumentElement.SelectNodes("Templates"))
								document.DocumentElement.AppendChild(document.ImportNode(templates, true));
					}
				}
				return document;
			}
		}

		public TemplateManagerMode Mode
		{
			get { return mode; }
			set { mode = value; }
		}

		/// <summary>Writes the templates to the user's file (in Copy mode, the whole set).</summary>
		public void SaveMergeDocument()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(mergeFile));
			XmlDocument save = (XmlDocument)Document.Clone();
			XmlElement root = save.DocumentElement;
			if (mode == TemplateManagerMode.Copy)
				root.SetAttribute("Mode", mode.ToString());
			else if (File.Exists(shippedFile))
			{
				// Only the categories the shipped file doesn't have are the user's.
				XmlDocument shipped = new XmlDocument();
				shipped.XmlResolver = null;
				shipped.Load(shippedFile);
				foreach (XmlElement templates in shipped.DocumentElement.SelectNodes("Templates"))
					foreach (XmlNode same in root.SelectNodes("Templates[@Category='" + templates.GetAttribute("Category") + "']"))
						root.RemoveChild(same);
			}
			save.Save(mergeFile);
		}
	}
}
