/*
 * Describes how a report list is filtered: by a style, an optional detail list, and a top-N count.
 */
using System;
using System.Collections.Generic;

namespace Quest.SoX.Reporting
{
    public enum FilterStyle
    {
        None,
        TopNValues,
        TopNCustom,
        Selected

    }

    public class FilterSettings
    {
        /// <summary>
        /// Starts as no filtering with a count of 0; Details stays null until set.
        /// </summary>
        public FilterSettings()
        {
            this.Type = FilterStyle.None;
            this.TopNCount = 0;
        }

        public FilterStyle Type { get; set; }
        public IEnumerable<string> Details { get; set; }
        public decimal TopNCount { get; set; }
    }
}
