using System;

namespace Quest.DataCompare.PL
{
    /// <summary>
    /// Represents the progress interval
    /// </summary>
    public class Interval : ICloneable
    {
        /// <summary>
        /// Begin index of interval
        /// </summary>
        public int Begin;

        /// <summary>
        /// Current index
        /// </summary>
        public int Current;

        /// <summary>
        /// End index
        /// </summary>
        public int End;
        /// <summary>
        /// Initializes a new instance of the <see cref="Interval"/> class.
        /// </summary>
        public Interval()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Interval"/> class with the specified indexes.
        /// </summary>
        /// <param name="nBegin">nBegin index</param>
        /// <param name="nEnd">nEnd index</param>
        /// <param name="nCurrent">nCurrent index</param>
        public Interval(int nBegin, int nEnd, int nCurrent)
        {
            // No ordering between Begin, Current and End is enforced.
            Begin = nBegin;
            End = nEnd;
            Current = nCurrent;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Interval"/> class with the specified begin and end indexes
        /// and sets the current index to 0.
        /// </summary>
        /// <param name="nBegin">nBegin index</param>
        /// <param name="nEnd">nEnd index</param>
        public Interval(int nBegin, int nEnd) : this(nBegin, nEnd, 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Interval"/> class using the values from another interval.
        /// </summary>
        /// <param name="interval">A sources interval for copying.</param>
        public Interval(Interval interval)
        {
            Begin = interval.Begin;
            End = interval.End;
            Current = interval.Current;
        }

        #region ICloneable Members

        /// <summary>
        /// Creates a copy of this interval.
        /// </summary>
        /// <returns>Deep copy of this interval.</returns>
        public object Clone()
        {
            // A copy is fully independent, because Interval holds only ints.
            return new Interval(this);
        }

        #endregion

    }
}
