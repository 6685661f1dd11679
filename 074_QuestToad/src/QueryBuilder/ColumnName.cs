using System.Xml;

namespace Quest.Toad.QueryBuilder
{
	/// <summary>
	/// A column named in a parsed statement: its qualifier (table or alias), name, alias, the parse
	/// node it comes from, the categories of its path and, once resolved, the statement's table it
	/// belongs to.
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

		public ColumnName(string qualifier, string name, string alias, string[] categories, XmlNode node, TableName tableName)
			: this(qualifier, name, alias, node)
		{
			Categories = categories;
			TableName = tableName;
		}

		/// <summary>The statement's table the column belongs to; null until resolved.</summary>
		public TableName TableName { get; private set; }

		public override string ToString()
		{
			string text = string.IsNullOrEmpty(Qualifier) ? Name : Qualifier + "." + Name;
			return string.IsNullOrEmpty(Alias) ? text : text + " " + Alias;
		}
	}
}
