/*
 * Reads one block rule from an XML element into fixed settings: four flags from attributes, a list
 * of include rules from Include children, optional excluded chunk types from ExcludeChunk
 * children, and a default chunk type. Values are set once in the constructor and then only read,
 * although callers can still change the returned Include list.
 */
using System.Xml;
using System.Collections.Generic;
using Quest.QP5;

namespace Quest.Toad.CodeInsight {
	public class BlockInsight : BaseInsight {
		private readonly bool includeStart;
		private readonly bool includeEnd;
		private readonly bool tryRechunk;
		private readonly bool ownContext;
		/// <summary>
		/// Stays null, not an empty array, when the element has no ExcludeChunk children.
		/// </summary>
		private readonly ChunkTypes[] excludeChunks;	
		private readonly ChunkTypes defaultChunkType;
		private readonly List<IncludeInsight> include = new List<IncludeInsight>();

		internal BlockInsight(XmlElement root)
			: base(root) {
			// Only the exact string "Yes" counts as true; "yes", "True" or a missing attribute all
			// give false.
			includeStart = root.GetAttribute("IncludeStart") == "Yes";
			includeEnd = root.GetAttribute("IncludeEnd") == "Yes";
			tryRechunk = root.GetAttribute("ReChunk") == "Yes";
			ownContext = root.GetAttribute("OwnContext") == "Yes";
			foreach (XmlElement inc in root.SelectNodes("Include")) {
				include.Add(new IncludeInsight(inc));
			}
			XmlNodeList excNodes = root.SelectNodes("ExcludeChunk");
			if (excNodes.Count > 0) {
				excludeChunks = new ChunkTypes[excNodes.Count];
				for (int i = 0; i < excNodes.Count; i++) {
					// Enum.Parse is case-sensitive here and throws on an unknown name, so one bad
					// ExcludeChunk stops the whole constructor.
					excludeChunks[i] = (ChunkTypes) System.Enum.Parse(typeof(ChunkTypes), ((XmlElement) excNodes[i]).InnerText);
				}
			}
			if (root.HasAttribute("DefaultChunk")) {
				defaultChunkType = (ChunkTypes)System.Enum.Parse(typeof(ChunkTypes), root.GetAttribute("DefaultChunk"));
			} else {
				// Without a DefaultChunk attribute the block falls back to Part.
				defaultChunkType = ChunkTypes.Part;
			}
		}

		public List<IncludeInsight> Include {
			get {
				return include;
			}
		}

		public bool IncludeStart {
			get {
				return includeStart;
			}
		}

		public ChunkTypes DefaultChunkType
		{
			get
			{
				return defaultChunkType;
			}
		}

		public bool IncludeEnd {
			get {
				return includeEnd;
			}
		}

		public bool TryRechunk {
			get {
				return tryRechunk;
			}
		}

		public bool OwnContext {
			get {
				return ownContext;
			}
		}

		public ChunkTypes[] ExcludeChunks {
			get {
				return excludeChunks;
			}
		}
	}
}
