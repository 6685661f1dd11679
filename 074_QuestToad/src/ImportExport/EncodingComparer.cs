/*
 * Sorts wrapped encodings by the name the drop-down shows, using the current culture's string
 * rules.
 */
using System;
using System.Collections.Generic;

namespace Quest.Toad.ImportExport
{
    /// <summary>Orders encodings in a drop-down by name.</summary>
    public sealed class EncodingComparer : IComparer<ComboBoxEncoding>
    {
        public int Compare(ComboBoxEncoding x, ComboBoxEncoding y)
        {
            return string.Compare(x.ToString(), y.ToString(), StringComparison.CurrentCulture);
        }
    }
}
