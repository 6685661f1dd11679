using System;
using System.Globalization;
using System.Xml;

namespace Quest.Toad.QueryBuilder.ReverseEngineerSql
{
	/// <summary>
	/// Where a node of the parsed statement stands in the SQL text, from the node's offset, size,
	/// line, column and value attributes.
	/// </summary>
	internal sealed class NodePosition
	{
		public readonly int Offset = -1;
		public readonly int Size;
		public readonly int Line;
		public readonly int Column;
		public readonly string Value;

		public NodePosition(XmlNode node)
		{
			if (node == null || node.Attributes == null)
				return;
			Offset = Read(node, "offset", -1);
			Size = Read(node, "size", 0);
			Line = Read(node, "line", 0);
			Column = Read(node, "column", Read(node, "col", 0));
			XmlAttribute value = node.Attributes["value"];
			Value = value == null ? null : value.Value;
		}

		private static int Read(XmlNode node, string name, int missing)
		{
			XmlAttribute attribute = node.Attributes[name];
			int result;
			return attribute != null && int.TryParse(attribute.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : missing;
		}

		/// <summary>
		/// True when the node carries its place in the text.
		/// </summary>
		public bool HasPosition()
		{
			return Offset >= 0 && Size > 0;
		}
	}
}
