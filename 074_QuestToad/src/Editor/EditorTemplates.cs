using System.Collections;
using System.IO;
using Quest.Toad.Util;

namespace Quest.Toad.Editor
{
	/// <summary>
	/// The editor's code templates, one set per language key: the files
	/// Templates\CodeTemplates\CodeTemplate.{key}.xml of the application folder, each kept (with
	/// the user's changes) by its TemplateManager. Their "Auto-replace" category holds the words
	/// the editor replaces as they are typed (Options > Editor > Templates).
	/// </summary>
	public static class EditorTemplates
	{
		/// <summary>A language key that has templates; shown by its key.</summary>
		public sealed class TemplateKey
		{
			private readonly string key;

			internal TemplateKey(string key)
			{
				this.key = key;
			}

			public string Key
			{
				get { return key; }
			}

			public override string ToString()
			{
				return key;
			}
		}

		private const string Prefix = "CodeTemplate.";
		private static Hashtable templates;
		private static readonly Hashtable managers = new Hashtable();

		/// <summary>The folder of the templates that ship with the program.</summary>
		internal static string Directory
		{
			get { return Path.Combine(Global.TemplatesDirectory, "CodeTemplates"); }
		}

		/// <summary>The language keys that have templates (key to TemplateKey).</summary>
		public static Hashtable Templates
		{
			get
			{
				if (templates == null)
				{
					Hashtable keys = new Hashtable();
					if (System.IO.Directory.Exists(Directory))
					{
						foreach (string file in System.IO.Directory.GetFiles(Directory, Prefix + "*.xml"))
						{
							string name = Path.GetFileNameWithoutExtension(file);
							string key = name.Substring(Prefix.Length);
							if (!key.EndsWith(".merge"))
								keys[key] = new TemplateKey(key);
						}
					}
					templates = keys;
				}
				return templates;
			}
		}

		/// <summary>The templates of the language key.</summary>
		public static TemplateManager Manager(string key)
		{
			lock (managers)
			{
				TemplateManager manager = (TemplateManager)managers[key];
				if (manager == null)
				{
					manager = new TemplateManager(Path.Combine(Directory, Prefix + key + ".xml"),
						Path.Combine(Path.Combine(Global.ApplicationDataDirectory, @"Templates\CodeTemplates"), Prefix + key + ".merge.xml"));
					managers[key] = manager;
				}
				return manager;
			}
		}
	}
}
