/*
 * Holds a growable list of values that the expression evaluator treats as an array. Items are
 * appended with Add, read by position through Index, and exposed either as an object array or as a
 * comma-joined string; evaluating the array directly throws.
 */
using System;
using System.Collections;
using System.Text;

using Quest.Toad.Exceptions;

using Quest.Toad.Util;

namespace Quest.Toad.Expression
{
	public sealed class SimpleArrayValue : IEvaluatorValue
	{
		private ArrayList array = new ArrayList();
		public SimpleArrayValue() 
		{
		} 

		public void Add(object val)
		{
			array.Add(val);
		}

		public ArrayList Array
		{
			get { return array; }
		}

		public object Evaluate(params object[] values)
		{
			throw new InformationException(Global.GetString(typeof(SimpleArrayValue), "Can't evaluate an array"));
		}

		public object Index(object item)
		{
			// The index can be any object: it is parsed through its string form as a double and
			// then cast to int. So "2" and "2.0" both read element 2, and "2.7" truncates to 2.
			return array[(int)double.Parse(item.ToString())];
		}

		public object Value
		{
			get { return array.ToArray(typeof(object)); }
		}

		public IdentifierType Type
		{
			get { return IdentifierType.Array; }
		}

		public override string ToString() 
		{
			StringBuilder sb = new StringBuilder();
			bool first = true;
			foreach(object o in array)
			{
				if (first)
				{
					first = false;
				}
				else
				{
					sb.Append(", ");
				}
				sb.Append(o);
			}
			return sb.ToString();
		}
	}
}
