using System;
namespace CenterSpace.NMath.Stats {
   /// <summary>
   /// A pair of <see cref="double"/>s..
   /// </summary>
   //============================================================
   [Serializable()]
   internal struct DoublePair : IComparable { 
     /// <summary>The <c>NaN</c> value.</summary>
      internal static readonly DoublePair NaN = new DoublePair(Double.NaN, 
         Double.NaN);

      /// <summary>The first element of the pair</summary>
      internal double First;

      /// <summary>The second element of the pair</summary>
      internal double Second;

      /// <summary>
      /// Constructs a <see cref="DoublePair"/> from the given
      /// <see cref="double"/>s.
      /// </summary>
      /// <param name="f">The first element of the pair.</param>
      /// <param name="s">The second element of the pair.</param>
      /// <seealso cref="First"/>
      /// <seealso cref="Second"/>
      internal DoublePair(double f, double s) {
         First = f;
         Second = s;
      }

      /// <summary>
      /// Whether this <see cref="DoublePair"/> is NaN.
      /// </summary>
      internal bool IsNaN {
         get {
            // The pair counts as NaN only when both parts are NaN. A pair with one NaN is not NaN.
            return Double.IsNaN(First) && Double.IsNaN(Second);
         }
      }

      /// <summary>
      /// Compares this <see cref="DoublePair"/> to another.
      /// </summary>
      /// <param name="obj">The other DoublePair.</param>
      /// <returns>0 if this <see cref="DoublePair"/> equals
      /// <paramref name="obj"/>; 1 if this <see cref="DoublePair"/> is
      /// greater than <paramref name="obj"/>; 
      /// -1 if this <see cref="DoublePair"/> is less than
      /// <paramref name="obj"/>.
      /// </returns>
      public int CompareTo(object obj) {
         // Pairs are ordered by First, with ties broken by Second. Any argument that is not a
         // DoublePair makes the cast throw.
         DoublePair other = (DoublePair)obj;
         int c = First.CompareTo(other.First);
         if (c != 0) return c;
         return Second.CompareTo(other.Second);
      }

      /// <inheritdoc/>
      public override string ToString() {
         // The values are formatted with the current culture, so the decimal separator can be a
         // comma and blur the comma between the two values.
         return "[" + First + "," + Second + "]";
      }
   }
}
