/*
 * Base for predicates on doubles. It has a parser that turns filter text into one of the If
 * comparisons, and two combinators that join predicates by AND or OR. Subclasses supply only
 * Predicate. Combined predicates keep the array they were given and test its members in order,
 * stopping at the first result that decides the outcome.
 */
using System;

namespace CenterSpace.NMath.Stats
{
	#region Abstract Class

	[Serializable]
	internal abstract class FOdTob
	{
		internal static FOdTob GetInstance(string filter) // filter is a string of double
		{
			try
			{
				// Prefixes are tested two-character first, so ">=5" becomes GTOrEq(5) rather than
				// GT applied to "=5". Text without a prefix is either a single value (Eq) or a
				// closed range split at the first hyphen: "2-5" becomes Between(2, 5, BothClose),
				// which accepts both 2 and 5.
				if(filter.StartsWith(">="))
				{
					string temp = filter.Substring(2);
					return new If.GTOrEq(Double.Parse(temp));
				}
				else if(filter.StartsWith("<="))
				{
					string temp = filter.Substring(2);
					return new If.LTOrEq(Double.Parse(temp));
				}
				else if(filter.StartsWith(">"))
				{
					string temp = filter.Substring(1);
					return new If.GT(Double.Parse(temp));
				}
				else if(filter.StartsWith("<"))
				{
					string temp = filter.Substring(1);
					return new If.LT(Double.Parse(temp));
				}
				else if(filter.StartsWith("="))
				{
					string temp = filter.Substring(1);
					return new If.Eq(Double.Parse(temp));
				}
				else
				{
					int index = filter.IndexOf("-");
					if(index<0)
						return new If.Eq(Double.Parse(filter));

					string d1 = filter.Substring(0, index);
					string d2 = filter.Substring(index+1);
					return new If.Between(Double.Parse(d1), Double.Parse(d2), Stats.If.SetOpenType.BothClose);
				}
			}
			catch(Exception)
			{
				// Any failure above, such as a Double.Parse error, is replaced by a general
				// Exception that quotes the filter text, so the original exception type is lost.
				throw new Exception("\"" + filter + "\" is not a valid numeric filter.");
			}
		}
		
		#region Two methods for combine many Predicates into one
		internal static FOdTob CombineByAnd(params FOdTob[] array)
		{
			return new PrivatePredicateAnd(array);
		}

		internal static FOdTob CombineByOr(params FOdTob[] array)
		{
			return new PrivatePredicateOr(array);
		}
		private class PrivatePredicateAnd : FOdTob
		{
			private FOdTob [] array = null;
			internal PrivatePredicateAnd(params FOdTob[] array)
			{
				// The array is stored as passed, so later changes to its elements change this
				// predicate.
				this.array = array;
			}

			internal override bool Predicate(double x)
			{
				// Returns false at the first member that rejects x. An empty array returns true.
				bool result = false;
				foreach(FOdTob p in array)
				{
					result = p.Predicate(x);
					if(!result)
						return false;
				}
				return true;
			}
		}
		private class PrivatePredicateOr : FOdTob
		{
			private FOdTob [] array = null;
			internal PrivatePredicateOr(params FOdTob[] array)
			{
				this.array = array;
			}
			internal override bool Predicate(double x)
			{
				// Returns true at the first member that accepts x. An empty array returns false.
				bool result = true;
				foreach(FOdTob p in array)
				{
					result = p.Predicate(x);
					if(result)
						return true;
				}
				return false;
			}
		}
		#endregion
		internal abstract bool Predicate(double x);
	}
	#endregion
}
