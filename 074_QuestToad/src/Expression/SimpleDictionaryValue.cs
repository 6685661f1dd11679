using System.Collections;
using System.Collections.Specialized;
using System.Text;
using Quest.Toad.Exceptions;
using Quest.Toad.Util;

namespace Quest.Toad.Expression
{
	/// <summary>
	/// Map value for the expression evaluator (a row of named values, in the order added); it can
	/// be indexed by name and listed but never evaluated.
	/// </summary>
	public sealed class SimpleDictionaryValue : IEvaluatorValue
	{
		private readonly OrderedDictionary dictionary = new OrderedDictionary();

		public void Add(string name, object val)
		{
			dictionary.Add(name, val);
		}

		public IDictionary Dictionary
		{
			get { return dictionary; }
		}

		public object Evaluate(params object[] values)
		{
			throw new InformationException(Global.GetString(typeof(SimpleDictionaryValue), "Can't evaluate a map"));
		}

		public object Index(object item)
		{
			return dictionary[item.ToString()];
		}

		public object Value
		{
			get { return dictionary; }
		}

		public IdentifierType Type
		{
			get { return IdentifierType.Map; }
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			foreach (DictionaryEntry entry in dictionary)
			{
				if (sb.Length > 0)
				{
					sb.Append(", ");
				}
				sb.Append(entry.Key).Append('=').Append(entry.Value);
			}
			return sb.ToString();
		}
	}
}
