/*
 * Holds Begin, End and Current as public ints. Clone builds a new Interval through the copy
 * constructor, so the copy is independent.
 */
using System;


namespace Quest.Compare.General.SysInterfaces
{
	public class Interval : ICloneable
	{
        public int Begin;
        public int Current;
        public int End;

		public Interval()
		{
		}

		public Interval(int nBegin, int nEnd, int nCurrent)
		{
		  Begin = nBegin;
		  End = nEnd;
		  Current = nCurrent;
		}

		/// <summary>
		/// Current starts at 0, not at Begin: Interval(5, 10) gives Begin 5, End 10 and Current 0.
		/// </summary>
		public Interval(int nBegin, int nEnd) : this (nBegin, nEnd, 0)
		{
		}

        /// <summary>
        /// A null interval throws NullReferenceException here.
        /// </summary>
        public Interval (Interval interval)
        {
            Begin = interval.Begin;
            End = interval.End;
            Current = interval.Current;
        }

        public object Clone ()
        {
            return new Interval (this);
        }
	}
}
