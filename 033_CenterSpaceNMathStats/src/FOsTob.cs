/*
 * Base for predicates on strings, with combinators that join several by AND or OR. Members are
 * tested in order and evaluation stops as soon as the outcome is decided.
 */
using System;

namespace CenterSpace.NMath.Stats
{
	#region Abstract Class

	[Serializable]
	internal abstract class FOsTob
	{
		#region Two methods for combine many Predicates into one
		internal static FOsTob CombineByAnd(params FOsTob[] array)
		{
			return new PrivatePredicateAnd(array);
		}

		internal static FOsTob CombineByOr(params FOsTob[] array)
		{
			return new PrivatePredicateOr(array);
		}
		private class PrivatePredicateAnd : FOsTob
		{
			private FOsTob [] array = null;
			internal PrivatePredicateAnd(params FOsTob[] array)
			{
				this.array = array;
			}
			internal override bool Predicate(String x)
			{
				// Stops at the first false; with no members the result is true.
				bool result = false;
				foreach(FOsTob p in array)
				{
					result = p.Predicate(x);
					if(!result)
						return false;
				}
				return true;
			}
		}
		private class PrivatePredicateOr : FOsTob
		{
			private FOsTob [] array = null;
			internal PrivatePredicateOr(params FOsTob[] array)
			{
				this.array = array;
			}
			internal override bool Predicate(String x)
			{
				// Stops at the first true; with no members the result is false.
				bool result = true;
				foreach(FOsTob p in array)
				{
					result = p.Predicate(x);
					if(result)
						return true;
				}
				return false;
			}
		}
		#endregion
		internal abstract bool Predicate(String x);
	}
	#endregion
}
