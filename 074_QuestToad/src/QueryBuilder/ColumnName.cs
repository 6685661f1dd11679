using System.Xml;

namespace Quest.Toad.QueryBuilder
{
	/// <summary>
	/// A column named in a parsed statement: its qualifier (table or alias), name, alias, the parse
	/// node it comes from, and the categories of its path.
	/// </summary>
	public class ColumnName
	{
		public readonly string Qualifier;
		public readonly string Name;
		public readonly string Alias;
		public readonly XmlNode Node;
		public string[] Categories;

		public ColumnName(string qualifier, string name, string alias, XmlNode node)
		{
			Qualifier = qualifier;
			Name = name;
			Alias = alias;
			Node = node;
		}

		/// <summary>The table the column belongs to: its qualifier.</summary>
		public string TableName
		{
			get { return Qualifier; }
		}

		public override string ToString()
		{
			string text = string.IsNullOrEmpty(Qualifier) ? Name : Qualifier + "." + Name;
			return string.IsNullOrEmpty(Alias) ? text : text + " " + Alias;
		}
	}
}
