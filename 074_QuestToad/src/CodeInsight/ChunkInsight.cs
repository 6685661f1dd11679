using System;
using System.Collections.Generic;
using System.Xml;
using Quest.QP5;

namespace Quest.Toad.CodeInsight
{
	/// <summary>
	/// The insight rules of one kind of statement (the chunk types it applies to): its blocks,
	/// keywords, object definitions and the lists offered when no keyword is active.
	/// </summary>
	public class ChunkInsight
	{
		private readonly List<ChunkTypes> chunkTypes = new List<ChunkTypes>();
		private readonly List<BlockInsight> blocks = new List<BlockInsight>();
		private readonly List<KeywordInsight> keywords = new List<KeywordInsight>();
		private readonly List<ObjectInsight> startObjectDefinition = new List<ObjectInsight>();
		private readonly List<IncludeInsight> defaultInclude = new List<IncludeInsight>();

		/// <summary>
		/// Reads the rules of a Chunk element: Type attribute (ChunkTypes names, comma separated),
		/// Block, Keyword, Object and Include children.
		/// </summary>
		internal ChunkInsight(XmlElement root)
		{
			foreach (string type in root.GetAttribute("Type").Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries))
			{
				chunkTypes.Add((ChunkTypes)Enum.Parse(typeof(ChunkTypes), type));
			}
			foreach (XmlElement elem in root.SelectNodes("Block"))
			{
				blocks.Add(new BlockInsight(elem));
			}
			foreach (XmlElement elem in root.SelectNodes("Keyword"))
			{
				keywords.Add(new KeywordInsight(elem));
			}
			foreach (XmlElement elem in root.SelectNodes("Object"))
			{
				startObjectDefinition.Add(new ObjectInsight(elem, keywords));
			}
			foreach (XmlElement elem in root.SelectNodes("Include"))
			{
				defaultInclude.Add(new IncludeInsight(elem));
			}
		}

		public List<ChunkTypes> ChunkTypes
		{
			get { return chunkTypes; }
		}

		public List<BlockInsight> Blocks
		{
			get { return blocks; }
		}

		public List<KeywordInsight> Keywords
		{
			get { return keywords; }
		}

		public List<ObjectInsight> StartObjectDefinition
		{
			get { return startObjectDefinition; }
		}

		public List<IncludeInsight> DefaultInclude
		{
			get { return defaultInclude; }
		}

		/// <summary>Adds the rules of another definition of the same chunk types.</summary>
		public void Merge(ChunkInsight other)
		{
			blocks.AddRange(other.blocks);
			keywords.AddRange(other.keywords);
			startObjectDefinition.AddRange(other.startObjectDefinition);
			defaultInclude.AddRange(other.defaultInclude);
		}
	}
}
