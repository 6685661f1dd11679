/*
 * Read-only holder for statistics gathered about one column: its distinct values as strings plus
 * numeric and date ranges, all supplied to the constructor and only read afterwards. The
 * distinct-value set is stored by reference, so changes the caller makes to that set later show
 * through DistinctValues.
 */
using System;
using System.Collections.Generic;
using Quest.Toad.Util;

namespace Quest.Toad.Visualization
{
    /// <summary>
    /// Stores info about a SQL-column, such as distinct values in it, min & max etc.
    /// </summary>
    public class VisualizedColumnInfo
    {
        private HashSet<String> distinctValues;
        private double minimumValue;
        private double maximumValue;
        private DateTime minimumDate;
        private DateTime maximumDate;
        private ColumnObject column;

        public HashSet<String> DistinctValues
        {
            get { return this.distinctValues; }
        }
        public ColumnObject Column
        {
            get { return this.column; }
        }
        public double MinimumValue
        {
            get { return this.minimumValue; }
        }

        public double MaximumValue
        {
            get { return this.maximumValue; }
        }
        public DateTime MinimumDate
        {
            get { return this.minimumDate; }
        }

        public DateTime MaximumDate
        {
            get { return this.maximumDate; }
        }

        /// <summary>
        /// Values are kept exactly as given; no check is made that each minimum is at most its
        /// maximum.
        /// </summary>
        public VisualizedColumnInfo(ColumnObject column, HashSet<string> distinctValues, double minimumValue, double maximumValue, DateTime minimumDate, DateTime maximumDate)
        {
            this.distinctValues = distinctValues;
            this.column = column;
            this.minimumValue = minimumValue;
            this.maximumValue = maximumValue;
            this.minimumDate = minimumDate;
            this.maximumDate = maximumDate;
        }

    }
}
