using System;

namespace Quest.Toad.Util
{
    public static class StringExtensions
    {
        /// <summary>
        /// True when the value equals one of the values (ordinal comparison).
        /// </summary>
        public static bool In(this string value, string[] values)
        {
            return In(value, values, StringComparison.Ordinal);
        }

        public static bool In(this string value, string[] values, StringComparison comparison)
        {
            foreach (string candidate in values)
            {
                if (string.Equals(value, candidate, comparison))
                    return true;
            }
            return false;
        }
    }
}
