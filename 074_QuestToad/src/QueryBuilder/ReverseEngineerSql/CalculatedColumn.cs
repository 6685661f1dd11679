using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using Quest.Toad.ModelerDrawing.DrawingControls;

namespace Quest.Toad.QueryBuilder.ReverseEngineerSql
{
	/// <summary>
	/// A select-list item read from SQL text that is not a plain column: an expression, a
	/// constant or a function call. Parameters hold the call's arguments, each ["QNAME", name
	/// parts...] or ["LITERAL", type, value].
	/// </summary>
	public sealed class CalculatedColumn
	{
		private readonly string name;
		private readonly string function;
		private readonly string functionName;
		private readonly string mode;
		private readonly List<List<string>> parameters;
		private readonly XmlNode node;
		private readonly int distinct;
		private readonly QueryBuilderControl model;
		private readonly List<string> objectName;

		public CalculatedColumn(string name, string alias, string function, string functionName, string mode, List<List<string>> parameters,
			XmlNode node, int distinct, QueryBuilderControl model, List<string> objectName)
		{
			this.name = name;
			Alias = alias;
			this.function = function;
			this.functionName = string.IsNullOrEmpty(functionName) ? function : functionName;
			this.mode = mode;
			this.parameters = parameters;
			this.node = node;
			this.distinct = distinct;
			this.model = model;
			this.objectName = objectName;
		}

		public string Name
		{
			get { return name; }
		}

		public string Alias { get; set; }

		public XmlNode Node
		{
			get { return node; }
		}

		public List<string> ObjectName
		{
			get { return objectName; }
		}

		public List<List<string>> Parameters
		{
			get { return parameters; }
		}

		public ColumnObject ColumnObject { get; set; }

		private string Prefix
		{
			get
			{
				if (!string.IsNullOrEmpty(mode))
					return mode.ToUpperInvariant() + " ";
				return distinct > 0 ? "DISTINCT " : string.Empty;
			}
		}

		/// <summary>
		/// The item's SQL text; a call read as a bare name is written out with its arguments.
		/// </summary>
		public string Function
		{
			get
			{
				if (parameters == null || function.Contains("("))
					return function;
				StringBuilder text = new StringBuilder();
				foreach (List<string> parameter in parameters)
				{
					if (text.Length > 0)
						text.Append(", ");
					if (parameter.Count > 0 && parameter[0] == "QNAME")
						text.Append(string.Join(".", parameter.GetRange(1, parameter.Count - 1).ToArray()));
					else if (parameter.Count > 2 && parameter[0] == "LITERAL")
						text.Append(parameter[2]);
				}
				return string.Format("{0}({1}{2})", functionName, Prefix, text);
			}
		}

		/// <summary>
		/// The aggregate as the criteria grid's aggregate row holds it, such as SUM or COUNT
		/// DISTINCT.
		/// </summary>
		public string FunctionSql
		{
			get { return (functionName.ToUpperInvariant() + " " + Prefix).Trim(); }
		}

		/// <summary>
		/// True when the function is one of the engine's aggregates for a column of this kind.
		/// </summary>
		public bool IsAggregate(bool quote)
		{
			if (model == null || model.Connection == null)
				return false;
			foreach (string aggregate in model.SqlEngine(model.Connection).AggregateFunctions(model.Connection, quote))
			{
				if (string.Compare(aggregate, functionName, true) == 0)
					return true;
			}
			return false;
		}
	}
}
