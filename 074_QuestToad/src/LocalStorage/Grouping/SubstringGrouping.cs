/*
 * Groups text values by a fixed slice of each string, set by Start and Length when the grouping is
 * created. RoundObject cuts that slice safely from short strings, and values that are not strings
 * pass through unchanged. Equals and GetHashCode compare both settings, so groupings with the same
 * slice are interchangeable. CanGroupBy tells whether another substring grouping's results can be
 * rolled up into this one.
 */
using System;
using Quest.FastData;

namespace Quest.Toad.LocalStorage.Grouping
{
    /// <summary>Groups text by the part of Length characters from Start.</summary>
    [Serializable]
    public sealed class SubstringGrouping : IDimensionGrouping
    {
        public SubstringGrouping(int start, int length)
        {
            Start = start;
            Length = length;
        }

        public int Start { get; private set; }

        public int Length { get; private set; }

        public bool SupportColumn(FastColumn column)
        {
            return column.DataType == typeof(string);
        }

        public object RoundObject(object value)
        {
            string text = value as string;
            if (text == null)
                return value;
            // With Start 2 and Length 3, "abcdef" gives "cde" and "abc" gives "c". "ab" gives an
            // empty string, because the start lies past its end.
            return Start >= text.Length ? string.Empty : text.Substring(Start, Math.Min(Length, text.Length - Start));
        }

        /// <summary>A shorter part from the same start can be built on this one.</summary>
        public bool CanGroupBy(IDimensionGrouping dimensionGrouping)
        {
            SubstringGrouping other = dimensionGrouping as SubstringGrouping;
            // For example, a Start 0, Length 2 grouping can build on a Start 0, Length 5 one,
            // because each 2-character prefix is a prefix of the 5-character one.
            return other != null && other.Start == Start && other.Length >= Length;
        }

        public override bool Equals(object obj)
        {
            SubstringGrouping other = obj as SubstringGrouping;
            return other != null && other.Start == Start && other.Length == Length;
        }

        public override int GetHashCode()
        {
            // Multiplying Start by a prime before the XOR makes (1, 2) and (2, 1) hash
            // differently.
            return Start * 397 ^ Length;
        }
    }
}
