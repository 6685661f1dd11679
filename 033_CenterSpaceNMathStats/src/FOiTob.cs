/*
 * Base for predicates on ints, with combinators that join several by AND or OR. Members are tested
 * in order and evaluation stops as soon as the outcome is decided.
 */
using System;

namespace CenterSpace.NMath.Stats
{
	#region Abstract Class

	[Serializable]
	internal abstract class FOiTob
	{
		#region Two methods for combine many Predicates into one
		internal static FOiTob CombineByAnd(params FOiTob[] array)
		{
			return new PrivatePredicateAnd(array);
		}

		internal static FOiTob CombineByOr(params FOiTob[] array)
		{
			return new PrivatePredicateOr(array);
		}
		private class PrivatePredicateAnd : FOiTob
		{
			private FOiTob [] array = null;
			internal PrivatePredicateAnd(params FOiTob[] array)
			{
				this.array = array;
			}
			internal override bool Predicate(int x)
			{
				// Stops at the first false; with no members the result is true.
				bool result = false;
				foreach(FOiTob p in array)
				{
					result = p.Predicate(x);
					if(!result)
						return false;
				}
				return true;
			}
		}
		private class PrivatePredicateOr : FOiTob
		{
			private FOiTob [] array = null;
			internal PrivatePredicateOr(params FOiTob[] array)
			{
				this.array = array;
			}
			internal override bool Predicate(int x)
			{
				// Stops at the first true; with no members the result is false.
				bool result = true;
				foreach(FOiTob p in array)
				{
					result = p.Predicate(x);
					if(result)
						return true;
				}
				return false;
			}
		}
		#endregion
		internal abstract bool Predicate(int x);
	}
	#endregion
}
