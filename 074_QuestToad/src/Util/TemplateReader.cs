/*
 * Indexes template files by category and loads the templates of a category on demand. The
 * constructor scans the default template directory and then an application-data directory of the
 * same relative name, recording each file under the Category attribute of its root element. A
 * culture-specific variant of a file is recorded in place of the plain file when the variant
 * exists. GetTemplates loads every file of a category, in recorded order, into one sorted
 * title-to-text list, so a later file overrides or removes templates of an earlier one. A file may
 * also pull in templates from a legacy text file.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;

namespace Quest.Toad.Util
{
	public sealed class TemplateReader
	{

		public TemplateReader(string directory)
		{
			this.templateDirectory = directory;
			FindTemplates();
		}

		const string templateExtension = ".xml";

		DirectoryInfo DefaultDirectory
		{
			get
			{
				DirectoryInfo result;
				// A path containing a colon is taken as absolute; otherwise it is appended to the
				// application directory. Either way the directory is created if it is missing.
				if (templateDirectory.IndexOf(':') >= 0)
				{
					result = new DirectoryInfo(this.templateDirectory);
				}
				else
				{
					result = new DirectoryInfo(Global.ApplicationDirectory + this.templateDirectory);
				}
				if (!result.Exists)
				{
					result.Create();
				}
				return result;
			}
		}

		DirectoryInfo CustomDirectory
		{
			get
			{
				DirectoryInfo result;
				// An absolute template directory has no custom counterpart, and ScanTemplates
				// ignores the null.
				if (templateDirectory.IndexOf(':') >= 0)
				{
					result = null;
				}
				else
				{
					result = new DirectoryInfo(Global.ApplicationDataDirectory + templateDirectory);
					if (!result.Exists)
					{
						result.Create();
					}
				}
				return result;
			}
		}
		/// <summary>
		/// Maps each category name to the file paths recorded for it, kept sorted by category name.
		/// </summary>
		SortedList categories = new SortedList();
		string templateDirectory;
		
		public ICollection Categories
		{
			get
			{
				return categories.Keys;
			}
		}

		/// <summary>
		/// Records the file under the Category attribute of its root Templates element. It returns
		/// true for any file that exists and could be read.
		/// </summary>
		bool FileCategory(FileInfo info)
		{
			bool result;
			if (info.Exists == false)
			{
				result = false;
			}
			else
			{
				FileStream fileStream = info.OpenRead();
				try
				{
					XmlTextReader xmlTextReader = new XmlTextReader(new StreamReader(fileStream));
					xmlTextReader.XmlResolver = null;
					// Advances past the declaration and any comments to the root element.
					do
					{
					}
					while (xmlTextReader.Read() && xmlTextReader.NodeType != XmlNodeType.Element);
					if (xmlTextReader.Name == "Templates")
					{
						string category = xmlTextReader.GetAttribute("Category");
						if (category != null)
						{
							string exclusive = xmlTextReader.GetAttribute("Exclusive");
							// A file marked Exclusive="Yes" drops the files recorded so far for
							// its category, so a custom file can replace the default ones.
							if (categories.Contains(category) == false || (exclusive != null && exclusive == "Yes"))
							{
								categories[category] = new ArrayList();
							}
							(categories[category] as ArrayList).Add(info.FullName);
						}
					}
					result = true;
				}
				finally
				{
					fileStream.Close();
				}
			}
			return result;
		}

		void FindTemplates()
		{
			// Default files are recorded before custom ones, so custom templates load later and
			// win on equal titles.
			ScanTemplates(DefaultDirectory);
			ScanTemplates(CustomDirectory);
		}

		void ScanTemplates(DirectoryInfo info)
		{
			if (info != null)
			{
				string cultureName = Thread.CurrentThread.CurrentUICulture.Name;
				string neutralCultureName = null;
				if (cultureName != null && cultureName.IndexOf('-') >= 0)
				{
					neutralCultureName = cultureName.Substring(0, cultureName.IndexOf('-'));
				}
				foreach (FileInfo fileInfo in info.GetFiles())
				{
					// Culture variants, whose names contain ".template.", are skipped here and are
					// reached only through the probing below.
					if (fileInfo.FullName.ToLower().EndsWith(templateExtension) && fileInfo.Name.ToLower().IndexOf(".template.") < 0)
					{
						string basePath = fileInfo.FullName.Substring(0, fileInfo.FullName.Length - templateExtension.Length);
						// For "Foo.xml" this probes "Foo.template.de-AT.xml", then
						// "Foo.template.de.xml", then "Foo.xml". Probing stops at the first file
						// that exists.
						string templatePath = basePath + ".template." + cultureName + templateExtension;
						bool found = false;
						if (cultureName != null)
						{
							found = FileCategory(new FileInfo(templatePath));
						}
						if (neutralCultureName != null && found == false)
						{
							templatePath = basePath + ".template." + neutralCultureName + templateExtension;
							found = FileCategory(new FileInfo(templatePath));
						}
						if (found == false)
						{
							templatePath = fileInfo.FullName;
							found = FileCategory(fileInfo);
						}
					}
				}
			}
		}

		public SortedList GetTemplates(string category)
		{
			SortedList result;
			if (category == null)
			{
				result = null;
			}
			else
			{
				// An unknown category yields null, as does a null category.
				ArrayList arrayList = (ArrayList)categories[category];
				if (arrayList != null)
				{
					SortedList sortedList = new SortedList();
					IEnumerator enumerator = arrayList.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							string fileName = (string)enumerator.Current;
							LoadFile(new FileInfo(fileName), sortedList);
						}
					}
					finally
					{
						IDisposable disposable = enumerator as IDisposable;
						if (disposable != null)
						{
							disposable.Dispose();
						}
					}
					result = sortedList;
				}
				else
				{
					result = null;
				}
			}
			return result;
		}

		static void LoadFile(FileInfo file, SortedList templates)
		{
			// Captures the text between leading and trailing white space, across lines; text that
			// is empty or all white space does not match and is stored as it is.
			Regex regex = new Regex("^\\s*(.*\\S)\\s*$", RegexOptions.Singleline);
			XmlDocument xmlDocument = new XmlDocument();
			FileStream fileStream = file.OpenRead();
			try
			{
				XmlTextReader reader = new XmlTextReader(new StreamReader(fileStream));
				reader.XmlResolver = null;
				xmlDocument.Load(reader);
				if (xmlDocument.DocumentElement.Name != "Templates")
				{
					throw new Exception(Global.GetString(typeof(TemplateReader), "Invalid tag {1} expected {0}", new object[]
					{
						"Templates",
						xmlDocument.DocumentElement.Name
					}));
				}
				if (xmlDocument.DocumentElement.HasAttribute("Legacy"))
				{
					string legacyPath = xmlDocument.DocumentElement.GetAttribute("Legacy");
					// A Legacy path without a colon is resolved against the directory of the
					// template file.
					if (legacyPath.IndexOf(':') < 0)
					{
						legacyPath = file.DirectoryName + "\\" + legacyPath;
					}
					FileInfo fileInfo = new FileInfo(legacyPath);
					StreamReader streamReader = new StreamReader(fileInfo.OpenRead());
					string key = null;
					StringBuilder stringBuilder = new StringBuilder();
					string line = streamReader.ReadLine();
					while (line != null)
					{
						// In the legacy format, a line starting with '*' names the next template
						// and the lines after it, joined by newlines, form its text; lines before
						// the first such line are ignored.
						if (line.StartsWith("*"))
						{
							if (key != null)
							{
								templates[key] = stringBuilder.ToString();
								key = null;
							}
							key = line.Substring(1);
							stringBuilder = new StringBuilder();
						}
						else
						{
							if (stringBuilder.Length > 0)
							{
								stringBuilder.Append("\n");
							}
							stringBuilder.Append(line);
						}
						line = streamReader.ReadLine();
					}
					if (key != null)
					{
						templates[key] = stringBuilder.ToString();
					}
					streamReader.Close();
				}
				// Legacy templates are loaded first, so XML Template elements with the same title
				// override them.
				foreach (XmlNode xmlNode in xmlDocument.DocumentElement.ChildNodes)
				{
					if (xmlNode.NodeType == XmlNodeType.Element)
					{
						XmlElement xmlElement = (XmlElement)xmlNode;
						if (xmlElement.Name != "Template")
						{
							throw new Exception(Global.GetString(typeof(TemplateReader), "InvalidTag", new object[]
							{
								"Snippet",
								xmlElement.Name
							}));
						}
						// Exclude="Yes" removes a template of that title loaded from an earlier
						// file or from the legacy file.
						if (xmlElement.GetAttribute("Exclude") == "Yes")
						{
							templates.Remove(xmlElement.GetAttribute("Title"));
						}
						else
						{
							Match match = regex.Match(xmlElement.InnerText);
							if (match == null || !match.Success)
							{
								templates[xmlElement.GetAttribute("Title")] = xmlElement.InnerText;
							}
							else
							{
								templates[xmlElement.GetAttribute("Title")] = match.Groups[1].Value;
							}
						}
					}
				}
				reader.Close();
			}
			finally
			{
				fileStream.Close();
			}
		}
	}
}
