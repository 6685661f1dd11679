using System;
using System.Collections.Generic;
using System.Xml;

namespace Quest.Toad.CodeInsight
{
	/// <summary>
	/// Where a chunk names database objects: the definition opens on a Start token, each Break token
	/// starts the next object, an End token closes it. Types are the object types looked up;
	/// OnlyKeywords limit the definition to those active keywords, ForceKeyword becomes active with it.
	/// </summary>
	public class ObjectInsight : BaseInsight
	{
		private readonly List<TokenInsight> breakTokens = new List<TokenInsight>();
		private readonly List<string> types = new List<string>();
		private readonly List<KeywordInsight> onlyKeywords = new List<KeywordInsight>();
		private readonly KeywordInsight forceKeyword;

		public ObjectInsight()
		{
		}

		internal ObjectInsight(XmlElement root, List<KeywordInsight> keywords)
			: base(root)
		{
			ReadTokens(root, "Break", breakTokens);
			foreach (XmlElement elem in root.SelectNodes("Type"))
			{
				types.Add(elem.InnerText);
			}
			foreach (XmlElement elem in root.SelectNodes("OnlyKeyword"))
			{
				KeywordInsight keyword = FindKeyword(keywords, elem.InnerText);
				if (keyword != null)
				{
					onlyKeywords.Add(keyword);
				}
			}
			if (root.HasAttribute("ForceKeyword"))
			{
				forceKeyword = FindKeyword(keywords, root.GetAttribute("ForceKeyword"));
			}
		}

		private static KeywordInsight FindKeyword(List<KeywordInsight> keywords, string text)
		{
			foreach (KeywordInsight keyword in keywords)
			{
				foreach (TokenInsight token in keyword.Start)
				{
					if (String.Compare(token.Text, text, true) == 0)
					{
						return keyword;
					}
				}
			}
			return null;
		}

		public List<TokenInsight> Break
		{
			get { return breakTokens; }
		}

		public List<string> Types
		{
			get { return types; }
		}

		public List<KeywordInsight> OnlyKeywords
		{
			get { return onlyKeywords; }
		}

		public KeywordInsight ForceKeyword
		{
			get { return forceKeyword; }
		}
	}
}
