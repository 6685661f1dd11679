/*
 * Decides whether a FastTable row is part of a view by running a stored expression string through
 * an Evaluator for that row. Each RowIncluded call wraps the table and row in an EvaluateContext
 * and passes it as the evaluator's tag. The identifier handler registered in the constructor then
 * reads that tag to turn column names into the row's values.
 */
using System;
using System.Data;
using System.Collections.Generic;

using Quest.Toad.Expression;
using Quest.Toad.Util;

using Quest.FastData;

namespace Quest.Toad.Db
{
	public sealed class FastViewExpression : IFastViewSelection
	{
		private Evaluator evaluator;
		private string expression;

		/// <summary>
		/// Carries the current table and row into EvaluateIdentifier, so a single Evaluator can
		/// serve every row without holding per-row state.
		/// </summary>
		private sealed class EvaluateContext
		{
			public FastTable Table;
			public object[] Row;

			public EvaluateContext(FastTable table, object[] row)
			{
				Table = table;
				Row = row;
			}
		}

		/// <summary>
		/// Resolves a name by finding its column position in the table and returning the value at
		/// that position in the row, so the row array must follow the table's column order. An
		/// unknown name throws EvaluateException.
		/// </summary>
		private object EvaluateIdentifier(object tag, string identifier)
		{
			EvaluateContext context = tag as EvaluateContext;

			int index = context.Table.Columns.IndexOf(identifier);
			if (index < 0)
			{
				throw new System.Data.EvaluateException(Global.GetString(typeof(FastViewExpression), "Couldn't find identifier {0}", identifier));
			}

			return context.Row[index];
		}

		public FastViewExpression(string expression)
		{
			evaluator = new Evaluator();
			evaluator.SetIdentifierEvaluationHandler(new Evaluator.IdentifierEvaluationHandler(EvaluateIdentifier));
			this.expression = expression;
		}

		/// <summary>
		/// Any result that is not a bool, including null, throws EvaluationException rather than
		/// excluding the row.
		/// </summary>
		public bool RowIncluded(FastTable table, object[] row)
		{
			object result = evaluator.Evaluate(new EvaluateContext(table, row), expression);

			if (result is bool)
			{
				return (bool)result;
			}
			else
			{
				throw new EvaluationException(Global.GetString(typeof(FastViewExpression),"View expression didn't evaluate to boolean"));
			}
		}

		List<object[]> IFastViewSelection.RowsIncluded(FastTable table)
		{
			return null;
		}
	}
}
