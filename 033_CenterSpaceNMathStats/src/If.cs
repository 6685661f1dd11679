/*
 * Concrete comparison predicates, each holding one or two bounds fixed at construction. The double
 * family derives from FOdTob and is what FOdTob.GetInstance builds from filter text. Parallel int
 * and string families derive from FOiTob and FOsTob. All the Between variants use SetOpenType to
 * decide whether each endpoint is included. Any of these can be joined through their base's
 * CombineByAnd or CombineByOr.
 */
using System;

namespace CenterSpace.NMath.Stats
{
	internal class If
	{
		#region double classes
		[Serializable]
		internal class GT : FOdTob
		{
			private double d=0.0;
			internal GT(double d)
			{
				this.d = d;
			}
			internal override bool Predicate(double x)
			{
				return x>d;
			}
			/// <summary>
			/// The text uses the same prefix syntax that FOdTob.GetInstance parses.
			/// </summary>
			public override string ToString()
			{
				return ">"+d;
			}
		}

		[Serializable]
		internal class GTOrEq : FOdTob
		{
			private double d;
			internal GTOrEq(double d)
			{
				this.d = d;
			}
			internal override bool Predicate(double x)
			{
				return x>=d;
			}
			public override string ToString()
			{
				return ">="+d;
			}
		}

		[Serializable]
		internal class LT : FOdTob
		{
			private double d;
			internal LT(double d)
			{
				this.d = d;
			}
			internal override bool Predicate(double x)
			{
				return x<d;
			}
			public override string ToString()
			{
				return "<"+d;
			}
		}

		[Serializable]
		internal class LTOrEq : FOdTob
		{
			private double d;
			internal LTOrEq(double d)
			{
				this.d = d;
			}
			internal override bool Predicate(double x)
			{
				return x<=d;
			}
			public override string ToString()
			{
				return "<="+d;
			}
		}
		[Serializable]
		internal class Eq : FOdTob
		{
			private double d;
			internal Eq(double d)
			{
				this.d = d;
			}
			internal override bool Predicate(double x)
			{
				// This is exact == comparison, so a computed 0.1+0.2 does not match 0.3, and NaN
				// matches nothing.
				return x==d;
			}
			public override string ToString()
			{
				return "="+d;
			}
		}
		/// <summary>
		/// Sets endpoint inclusion for the Between predicates: Open excludes that bound and Close
		/// includes it.
		/// </summary>
		internal enum  SetOpenType
		{
			BothOpen,
			BothClose,
			FirstOpenLastClose,
			FirstCloseLastOpen
		}

		[Serializable]
		internal class Between : FOdTob
		{
			private double d1, d2;
			private SetOpenType type = SetOpenType.BothClose;

			internal Between(double d1, double d2, SetOpenType type)
			{
				this.d1 = d1;
				this.d2 = d2;
				this.type = type;
			}
			internal override bool Predicate(double x)
			{
				// For d1=2, d2=5: BothOpen accepts 3 but not 2 or 5, and BothClose accepts 2 and
				// 5. FirstCloseLastOpen accepts 2 but not 5, and FirstOpenLastClose does the
				// reverse. A value outside the enum matches nothing, and with d1 > d2 every case
				// rejects all x.
				switch(type)
				{
					case SetOpenType.BothOpen:
						return x>d1 && x<d2;
					case SetOpenType.BothClose:
						return x>=d1 && x<=d2;
					case SetOpenType.FirstCloseLastOpen:
						return x>=d1 && x<d2;
					case SetOpenType.FirstOpenLastClose:
						return x>d1 && x<=d2;
					default:
						return false;
				}
			}
			public override string ToString()
			{
				// Renders interval notation with square brackets for included endpoints, for
				// example "[2-5)". An undefined type gives null.
				switch(type)
				{
					case SetOpenType.BothOpen:
						return "("+d1+"-"+d2+")";
					case SetOpenType.BothClose:
						return "["+d1+"-"+d2+"]";
					case SetOpenType.FirstCloseLastOpen:
						return "["+d1+"-"+d2+")";
					case SetOpenType.FirstOpenLastClose:
						return "("+d1+"-"+d2+"]";
					default:
						return null;
				}
			}
		}

		#endregion
		#region int classes
		/// <summary>
		/// Integer counterparts of the double comparisons, without ToString overrides.
		/// </summary>
		[Serializable]
		internal class IntGT : FOiTob
		{
			private int d=0;
			internal IntGT(int d)
			{
				this.d = d;
			}
			internal override bool Predicate(int x)
			{
				return x>d;
			}
		}

		[Serializable]
		internal class IntGTOrEq : FOiTob
		{
			private int d;
			internal IntGTOrEq(int d)
			{
				this.d = d;
			}
			internal override bool Predicate(int x)
			{
				return x>=d;
			}
		}

		[Serializable]
		internal class IntLT : FOiTob
		{
			private int d;
			internal IntLT(int d)
			{
				this.d = d;
			}
			internal override bool Predicate(int x)
			{
				return x<d;
			}
		}

		[Serializable]
		internal class IntLTOrEq : FOiTob
		{
			private int d;
			internal IntLTOrEq(int d)
			{
				this.d = d;
			}
			internal override bool Predicate(int x)
			{
				return x<=d;
			}
		}
		[Serializable]
		internal class IntEq : FOiTob
		{
			private int d;
			internal IntEq(int d)
			{
				this.d = d;
			}
			internal override bool Predicate(int x)
			{
				return x==d;
			}
		}

		[Serializable]
		internal class IntBetween : FOiTob
		{
			private int d1, d2;
			private SetOpenType type = SetOpenType.BothClose;

			internal IntBetween(int d1, int d2, SetOpenType type)
			{
				this.d1 = d1;
				this.d2 = d2;
				this.type = type;
			}
			internal override bool Predicate(int x)
			{
				// Same endpoint rules as Between: with d1=2, d2=5 and FirstCloseLastOpen, 2
				// matches and 5 does not.
				switch(type)
				{
					case SetOpenType.BothOpen:
						return x>d1 && x<d2;
					case SetOpenType.BothClose:
						return x>=d1 && x<=d2;
					case SetOpenType.FirstCloseLastOpen:
						return x>=d1 && x<d2;
					case SetOpenType.FirstOpenLastClose:
						return x>d1 && x<=d2;
					default:
						return false;
				}
			}
		}

		#endregion
		#region string classes
		/// <summary>
		/// Ordering in this family uses String.CompareTo, which is culture-sensitive and throws a
		/// NullReferenceException when x is null.
		/// </summary>
		[Serializable]
		internal class StringGT : FOsTob
		{
			private string d="";
			internal StringGT(string d)
			{
				this.d = d;
			}
			internal override bool Predicate(string x)
			{
				return x.CompareTo(d)>0;
			}
		}

		[Serializable]
		internal class StringGTOrEq : FOsTob
		{
			private string d;
			internal StringGTOrEq(string d)
			{
				this.d = d;
			}
			internal override bool Predicate(string x)
			{
				return x.CompareTo(d)>=0;
			}
		}

		[Serializable]
		internal class StringLT : FOsTob
		{
			private string d;
			internal StringLT(string d)
			{
				this.d = d;
			}
			internal override bool Predicate(string x)
			{
				return x.CompareTo(d)<0;
			}
		}

		[Serializable]
		internal class StringLTOrEq : FOsTob
		{
			private string d;
			internal StringLTOrEq(string d)
			{
				this.d = d;
			}
			internal override bool Predicate(string x)
			{
				return x.CompareTo(d)<=0;
			}
		}
		[Serializable]
		internal class StringEq : FOsTob
		{
			private string d;
			internal StringEq(string d)
			{
				this.d = d;
			}
			internal override bool Predicate(string x)
			{
				// Equality uses ==, an ordinal comparison that also accepts null, unlike the
				// CompareTo-based predicates.
				return x==d;
			}
		}

		[Serializable]
		internal class StringBetween : FOsTob
		{
			private string d1, d2;
			private SetOpenType type = SetOpenType.BothClose;

			internal StringBetween(string d1, string d2, SetOpenType type)
			{
				this.d1 = d1;
				this.d2 = d2;
				this.type = type;
			}
			internal override bool Predicate(string x)
			{
				// Same inclusion rules as Between, under culture-sensitive order: with d1 "b", d2
				// "d" and BothClose, "c" matches and "e" does not.
				switch(type)
				{
					case SetOpenType.BothOpen:
						return x.CompareTo(d1)>0 && x.CompareTo(d2)<0;
					case SetOpenType.BothClose:
						return x.CompareTo(d1)>=0 && x.CompareTo(d2)<=0;
					case SetOpenType.FirstCloseLastOpen:
						return x.CompareTo(d1)>=0 && x.CompareTo(d2)<0;
					case SetOpenType.FirstOpenLastClose:
						return x.CompareTo(d1)>0 && x.CompareTo(d2)<=0;
					default:
						return false;
				}
			}
		}
		#endregion

	}
}
