using System.Collections.Generic;
using System.Xml;

namespace Quest.Toad.CodeInsight
{
	/// <summary>
	/// A keyword of a chunk (Start tokens) and the insight lists offered after it until an End token.
	/// </summary>
	public class KeywordInsight : BaseInsight
	{
		private readonly List<IncludeInsight> include = new List<IncludeInsight>();

		internal KeywordInsight(XmlElement root)
			: base(root)
		{
			foreach (XmlElement inc in root.SelectNodes("Include"))
			{
				include.Add(new IncludeInsight(inc));
			}
		}

		public List<IncludeInsight> Include
		{
			get { return include; }
		}
	}
}
