using System;
using System.Collections.Generic;
using System.Xml;
using Quest.QP5;

namespace Quest.Toad.CodeInsight
{
	/// <summary>
	/// A token that opens code insight by itself as it is typed, in the chunk types it is valid in.
	/// </summary>
	public class HotTokenInsight
	{
		public readonly string Text;
		public readonly List<ChunkTypes> ValidChunks;
		public readonly bool AfterDigit;
		public readonly bool AfterIdentifier;
		public readonly bool NeedSpaceBefore;
		public readonly bool NeedSpaceAfter;

		internal HotTokenInsight(XmlElement root)
		{
			Text = root.GetAttribute("Text");
			AfterDigit = BaseInsight.IsYes(root, "AfterDigit");
			AfterIdentifier = BaseInsight.IsYes(root, "AfterIdentifier");
			NeedSpaceBefore = BaseInsight.IsYes(root, "NeedSpaceBefore");
			NeedSpaceAfter = BaseInsight.IsYes(root, "NeedSpaceAfter");
			XmlNodeList chunks = root.SelectNodes("ValidChunk");
			if (chunks.Count > 0)
			{
				ValidChunks = new List<ChunkTypes>();
				foreach (XmlElement elem in chunks)
				{
					ValidChunks.Add((ChunkTypes)Enum.Parse(typeof(ChunkTypes), elem.InnerText));
				}
			}
		}
	}
}
