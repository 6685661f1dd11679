using System.Collections.Generic;
using System.Xml;

namespace Quest.Toad.CodeInsight
{
	/// <summary>
	/// A rule that opens on one of its Start tokens and closes on one of its End tokens.
	/// </summary>
	public class BaseInsight
	{
		private readonly List<TokenInsight> start = new List<TokenInsight>();
		private readonly List<TokenInsight> end = new List<TokenInsight>();

		protected BaseInsight()
		{
		}

		internal BaseInsight(XmlElement root)
		{
			ReadTokens(root, "Start", start);
			ReadTokens(root, "End", end);
		}

		internal static void ReadTokens(XmlElement root, string name, List<TokenInsight> list)
		{
			foreach (XmlElement elem in root.SelectNodes(name))
			{
				list.Add(new TokenInsight(elem));
			}
		}

		internal static bool IsYes(XmlElement root, string attribute)
		{
			return root.GetAttribute(attribute) == "Yes";
		}

		public List<TokenInsight> Start
		{
			get { return start; }
		}

		public List<TokenInsight> End
		{
			get { return end; }
		}
	}
}
