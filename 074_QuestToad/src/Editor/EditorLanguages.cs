using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor.Addons.Dynamic;
using Quest.Toad.Db;
using Quest.Toad.Util;

namespace Quest.Toad.Editor
{
	/// <summary>
	/// The editor's syntax languages by key ("SQL.&lt;connection type&gt;", "SQL", "XML", "HTML",
	/// "PHP", "PERL", "PYTHON"). A language is read once from Languages\Language.&lt;key&gt;.xml
	/// (an "SQL.x" key falls back to "SQL"); each carries its LanguageKey in Tag with its code
	/// snippet folder (the snippets directory's folder named after the key's first part) and the
	/// words of its lexical patterns.
	/// </summary>
	public static class EditorLanguages
	{
		public sealed class LanguageKey
		{
			private readonly string key;
			private readonly Dictionary<string, List<string>> patterns = new Dictionary<string, List<string>>();
			private readonly Dictionary<string, string> autoReplace = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			private CodeSnippetFolder codeSnippetFolder;
			private bool snippetsRead;

			internal LanguageKey(string key)
			{
				this.key = key;
			}

			public string Key
			{
				get { return key; }
			}

			/// <summary>The name of the snippet folder: the key up to its first dot.</summary>
			public string CodeLanguage
			{
				get { return key.Split('.')[0]; }
			}

			/// <summary>
			/// The language's snippet folder, made when missing (a first start has none), so the
			/// snippets window offers it to add snippets and folders to.
			/// </summary>
			public CodeSnippetFolder CodeSnippetFolder
			{
				get
				{
					if (!snippetsRead)
					{
						snippetsRead = true;
						string path = Path.Combine(EditorSettings.Instance.SnippetsDirectory, CodeLanguage);
						Directory.CreateDirectory(path);
						codeSnippetFolder = new CodeSnippetFolder(CodeLanguage, path);
					}
					return codeSnippetFolder;
				}
			}

			internal void ResetCodeSnippetFolder()
			{
				snippetsRead = false;
				codeSnippetFolder = null;
			}

			/// <summary>The words replaced as they are typed, with their replacements (RefreshAutoReplace).</summary>
			public Dictionary<string, string> AutoReplace
			{
				get { return autoReplace; }
			}

			internal List<string> Patterns(string tokenKey)
			{
				List<string> list;
				if (!patterns.TryGetValue(tokenKey, out list))
				{
					list = new List<string>();
					patterns[tokenKey] = list;
				}
				return list;
			}
		}

		public const string DefaultKey = "SQL";

		private static readonly Dictionary<string, SyntaxLanguage> languages = new Dictionary<string, SyntaxLanguage>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// The default language, the languages read so far and those the languages folder holds
		/// (the snippets window, made at start before any editor, listed no language otherwise).
		/// </summary>
		public static SyntaxLanguage[] GetLanguages()
		{
			GetDefaultLanguage();
			if (Directory.Exists(Global.LanguagesDirectory))
			{
				foreach (string file in Directory.GetFiles(Global.LanguagesDirectory, "Language.*.xml"))
				{
					string name = Path.GetFileNameWithoutExtension(file);
					LanguageForKey(name.Substring("Language.".Length));
				}
			}
			lock (languages)
			{
				return new List<SyntaxLanguage>(languages.Values).ToArray();
			}
		}

		public static SyntaxLanguage GetDefaultLanguage()
		{
			return LanguageForKey(DefaultKey);
		}

		/// <summary>
		/// Reads the language's auto-replace words again: the "Auto-replace" templates of its key
		/// (EditorTemplates), after Options > Editor > Templates saved them.
		/// </summary>
		public static void RefreshAutoReplace(string key)
		{
			LanguageKey languageKey = (LanguageKey)LanguageForKey(key).Tag;
			languageKey.AutoReplace.Clear();
			foreach (XmlElement template in EditorTemplates.Manager(key).Document.SelectNodes("CodeTemplate/Templates[@Category='Auto-replace']/Template"))
				languageKey.AutoReplace[template.GetAttribute("Title")] = template.InnerText;
		}

		public static SyntaxLanguage LanguageForKey(string key)
		{
			if (string.IsNullOrEmpty(key))
			{
				key = DefaultKey;
			}
			lock (languages)
			{
				SyntaxLanguage language;
				if (!languages.TryGetValue(key, out language))
				{
					language = Load(key);
					languages[key] = language;
				}
				return language;
			}
		}

		private static SyntaxLanguage Load(string key)
		{
			string file = LanguageFile(key);
			if (file == null && key.Contains("."))
			{
				file = LanguageFile(key.Split('.')[0]);
			}
			SyntaxLanguage language;
			LanguageKey languageKey = new LanguageKey(key);
			if (file != null)
			{
				language = DynamicSyntaxLanguage.LoadFromXml(file, 0);
				ReadPatterns(file, languageKey);
			}
			else
			{
				language = new DynamicSyntaxLanguage(key);
			}
			language.Key = key;
			language.Tag = languageKey;
			return language;
		}

		private static string LanguageFile(string key)
		{
			string file = Path.Combine(Global.LanguagesDirectory, "Language." + key + ".xml");
			return File.Exists(file) ? file : null;
		}

		/// <summary>The words of each element with a TokenKey attribute (its text and Patterns attributes).</summary>
		private static void ReadPatterns(string file, LanguageKey languageKey)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(file);
			foreach (XmlElement e in doc.GetElementsByTagName("*"))
			{
				string tokenKey = e.GetAttribute("TokenKey");
				if (tokenKey.Length == 0)
				{
					continue;
				}
				List<string> list = languageKey.Patterns(tokenKey);
				list.AddRange(e.InnerText.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
				foreach (XmlElement p in e.GetElementsByTagName("*"))
				{
					list.AddRange(p.GetAttribute("Patterns").Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
				}
			}
		}

		/// <summary>The key for a file (by its extension) or else for the connection's SQL.</summary>
		public static string KeyForPath(IConnection connection, string file)
		{
			if (!string.IsNullOrEmpty(file))
			{
				switch (Path.GetExtension(file).ToLowerInvariant())
				{
					case ".xml":
					case ".xsd":
					case ".xsl":
						return "XML";
					case ".htm":
					case ".html":
						return "HTML";
					case ".php":
						return "PHP";
					case ".pl":
						return "PERL";
					case ".py":
						return "PYTHON";
				}
			}
			return connection != null ? DefaultKey + "." + connection.Type : DefaultKey;
		}

		public static SyntaxLanguage LanguageForPath(IConnection connection, string file)
		{
			return LanguageForKey(KeyForPath(connection, file));
		}

		/// <summary>The key of a language this class gave out, else null.</summary>
		public static string KeyForLanguge(SyntaxLanguage language)
		{
			LanguageKey key = language != null ? language.Tag as LanguageKey : null;
			return key != null ? key.Key : null;
		}

		/// <summary>The text that starts a line comment, or null when the language has none.</summary>
		public static string CommentTextForLanguage(SyntaxLanguage language)
		{
			return language != null && !string.IsNullOrEmpty(language.LineCommentDelimiter) ? language.LineCommentDelimiter : null;
		}

		public static CodeSnippetFolder CodeSnippetFolderForLanguage(SyntaxLanguage language)
		{
			LanguageKey key = language != null ? language.Tag as LanguageKey : null;
			return key != null ? key.CodeSnippetFolder : null;
		}

		public static CodeSnippetFolder CodeSnippetFolderForKey(string key)
		{
			return key == null ? null : CodeSnippetFolderForLanguage(LanguageForKey(key));
		}

		/// <summary>The favorites folder (EditorSettings.SnippetsQuickFolder) of the key's snippets, or null.</summary>
		public static CodeSnippetFolder CodeSnippetQuickFolderForKey(string key)
		{
			CodeSnippetFolder folder = CodeSnippetFolderForKey(key);
			if (folder == null)
			{
				return null;
			}
			string path = Path.Combine(folder.Path, EditorSettings.Instance.SnippetsQuickFolder);
			return Directory.Exists(path) ? new CodeSnippetFolder(EditorSettings.Instance.SnippetsQuickFolder, path) : null;
		}

		/// <summary>Rereads the snippet folders of every language.</summary>
		public static void RefreshCodeSnippetFolders()
		{
			RefreshCodeSnippetFolders(null);
		}

		/// <summary>Rereads the snippet folders of the languages whose folder is codeLanguage (all when null).</summary>
		public static void RefreshCodeSnippetFolders(string codeLanguage)
		{
			foreach (SyntaxLanguage language in GetLanguages())
			{
				LanguageKey key = language.Tag as LanguageKey;
				if (key != null && key.CodeSnippetFolder != null && (codeLanguage == null || string.Equals(key.CodeLanguage, codeLanguage, StringComparison.OrdinalIgnoreCase)))
				{
					key.CodeSnippetFolder.Refresh();
				}
			}
		}

		/// <summary>Forgets the snippet folders, so they are looked up again (the snippets directory changed).</summary>
		public static void ResetCodeSnippetsFolder()
		{
			foreach (SyntaxLanguage language in GetLanguages())
			{
				LanguageKey key = language.Tag as LanguageKey;
				if (key != null)
				{
					key.ResetCodeSnippetFolder();
				}
			}
		}

		/// <summary>The words of a token kind (e.g. ReservedWordToken) in the connection's language.</summary>
		public static string[] GetLexicalPatterns(IConnection connection, string tokenKey)
		{
			LanguageKey key = LanguageForPath(connection, null).Tag as LanguageKey;
			return key != null ? key.Patterns(tokenKey).ToArray() : new string[0];
		}

		public static void AddLexicalPatterns(SyntaxLanguage language, string tokenKey, string[] words)
		{
			LanguageKey key = language != null ? language.Tag as LanguageKey : null;
			if (key != null)
			{
				List<string> list = key.Patterns(tokenKey);
				foreach (string word in words)
				{
					if (!list.Contains(word))
					{
						list.Add(word);
					}
				}
			}
		}

		public static void RemoveLexicalPatterns(SyntaxLanguage language, string tokenKey, string[] words)
		{
			LanguageKey key = language != null ? language.Tag as LanguageKey : null;
			if (key != null)
			{
				List<string> list = key.Patterns(tokenKey);
				foreach (string word in words)
				{
					list.Remove(word);
				}
			}
		}
	}
}
