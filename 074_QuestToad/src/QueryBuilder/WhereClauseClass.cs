using System;
using System.Runtime.Serialization;
using Quest.Toad.Db;
using Quest.Toad.ModelerDrawing.DrawingControls;

namespace Quest.Toad.QueryBuilder
{
	/// <summary>
	/// One filter on a query column: the column (from its grid column), an operator and one or
	/// two operands, each a constant (SQL text as entered) or another diagram column. Saved with
	/// the query through the SOAP formatter; the columns are saved by table and column name and
	/// linked again on load.
	/// </summary>
	[Serializable]
	public sealed class WhereClauseClass
	{
		public enum OperandType
		{
			Constant,
			Column
		}

		/// <summary>
		/// Where LIKE puts the wildcard: Left matches values starting with the constant, Right
		/// values ending with it, AroundLike values containing it.
		/// </summary>
		public enum LikeEnum
		{
			None,
			Left,
			Right,
			AroundLike
		}

		[NonSerialized]
		private GridColumnWithTagClass gridColumn;
		[NonSerialized]
		private ColumnObject column1;
		[NonSerialized]
		private ColumnObject column2;
		[NonSerialized]
		private IConnection connectionHeterogeneous;

		private string condition = "=";
		private OperandType operandType1 = OperandType.Constant;
		private OperandType operandType2 = OperandType.Constant;
		private string constant1 = string.Empty;
		private string constant2 = string.Empty;
		private string column1TableName;
		private string column1ColumnName;
		private string column2TableName;
		private string column2ColumnName;
		private LikeEnum likeType;
		private bool caseInsensitive;
		private SqlEngine sqlEngine;

		/// <summary>
		/// The grid column of the filtered column.
		/// </summary>
		public GridColumnWithTagClass GridColumn
		{
			get { return gridColumn; }
			set { gridColumn = value; }
		}

		/// <summary>
		/// The filtered column.
		/// </summary>
		public ColumnObject ColumnObj
		{
			get { return gridColumn == null ? null : gridColumn.ColumnObject; }
		}

		/// <summary>
		/// The operator as SQL text: =, &lt;&gt;, &gt;, &lt;, &lt;=, &gt;=, LIKE, NOT LIKE, IN,
		/// NOT IN, BETWEEN, NOT BETWEEN, IS NULL, IS NOT NULL.
		/// </summary>
		public string Condition
		{
			get { return condition; }
			set { condition = value; }
		}

		public OperandType OperandType1
		{
			get { return operandType1; }
			set { operandType1 = value; }
		}

		public OperandType OperandType2
		{
			get { return operandType2; }
			set { operandType2 = value; }
		}

		public string Constant1
		{
			get { return constant1; }
			set { constant1 = value ?? string.Empty; }
		}

		public string Constant2
		{
			get { return constant2; }
			set { constant2 = value ?? string.Empty; }
		}

		public ColumnObject Column1
		{
			get { return column1; }
			set
			{
				column1 = value;
				column1TableName = value == null || value.Table == null ? null : value.Table.Name;
				column1ColumnName = value == null ? null : value.Name;
			}
		}

		public ColumnObject Column2
		{
			get { return column2; }
			set
			{
				column2 = value;
				column2TableName = value == null || value.Table == null ? null : value.Table.Name;
				column2ColumnName = value == null ? null : value.Name;
			}
		}

		public string Column1TableName
		{
			get { return column1TableName; }
		}

		public string Column1ColumnName
		{
			get { return column1ColumnName; }
		}

		public string Column2TableName
		{
			get { return column2TableName; }
		}

		public string Column2ColumnName
		{
			get { return column2ColumnName; }
		}

		public LikeEnum LikeType
		{
			get { return likeType; }
			set { likeType = value; }
		}

		/// <summary>
		/// Compares upper-cased column and constant.
		/// </summary>
		public bool CaseInsensitive
		{
			get { return caseInsensitive; }
			set { caseInsensitive = value; }
		}

		public SqlEngine SqlEngine
		{
			get { return sqlEngine; }
			set { sqlEngine = value; }
		}

		/// <summary>
		/// Set while the filter is used in a query across connections: names are then quoted for
		/// this connection.
		/// </summary>
		public IConnection ConnectionHeterogeneous
		{
			get { return connectionHeterogeneous; }
			set { connectionHeterogeneous = value; }
		}

		/// <summary>
		/// The whole condition: the column, the operator and the operands.
		/// </summary>
		public string WhereClause
		{
			get
			{
				string column = SqlEngine.GetQualifiedColumnName(ColumnObj, connectionHeterogeneous);
				if (caseInsensitive)
					column = string.Format("UPPER({0})", column);
				return string.Format("{0} {1}", column, this);
			}
		}

		/// <summary>
		/// The operator and its operands, as they follow the column.
		/// </summary>
		public override string ToString()
		{
			string op = (condition ?? string.Empty).Trim().ToUpperInvariant();
			switch (op)
			{
				case "IS NULL":
				case "IS NOT NULL":
					return op;
				case "BETWEEN":
				case "NOT BETWEEN":
					return string.Format("{0} {1} AND {2}", op, Operand(operandType1, column1, constant1), Operand(operandType2, column2, constant2));
				case "IN":
				case "NOT IN":
					return string.Format("{0} ({1})", op, Operand(operandType1, column1, constant1));
				case "LIKE":
				case "NOT LIKE":
					if (operandType1 == OperandType.Constant && likeType != LikeEnum.None)
						return string.Format("{0} {1}", op, LikeConstant());
					break;
			}
			return string.Format("{0} {1}", condition, Operand(operandType1, column1, constant1));
		}

		private string Operand(OperandType type, ColumnObject column, string constant)
		{
			string text = type == OperandType.Column && column != null
				? SqlEngine.GetQualifiedColumnName(column, connectionHeterogeneous)
				: constant;
			return caseInsensitive ? string.Format("UPPER({0})", text) : text;
		}

		/// <summary>
		/// The constant as a quoted pattern with the wildcard on the side LikeType asks for.
		/// </summary>
		private string LikeConstant()
		{
			string text = constant1.Trim();
			if (text.Length >= 2 && text.StartsWith("'") && text.EndsWith("'"))
				text = text.Substring(1, text.Length - 2);
			text = text.Trim('%');
			if (likeType == LikeEnum.Left)
				text = text + "%";
			else if (likeType == LikeEnum.Right)
				text = "%" + text;
			else
				text = "%" + text + "%";
			text = "'" + text + "'";
			return caseInsensitive ? string.Format("UPPER({0})", text) : text;
		}
	}
}
