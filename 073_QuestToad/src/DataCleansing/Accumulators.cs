/*
 * Holds the shared state for the profile-mode accumulator functions in one lazily created
 * instance. Callers use only the static members, and each one reaches its field through Instance.
 * Two ListDictionary tables hold the accumulators and the distinct columns. Three strings record
 * the current function, the current column and the source column. Clear empties the two tables but
 * leaves the three strings as they were.
 */
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Quest.Toad.DataCleansing
{
    // Singleton class to maintain a list of the column names used in the Accumulator (profile mode)
    // functions, so that only the column data for those columns needs to be loaded into the
    // data table. 
    
    public class Accumulators
    {
        private static Accumulators instance;

        private Accumulators()
        {
        }

        public static Accumulators Instance
        {
            get
            {
                // The instance is created on the first use of any static member. No separate init
                // call is needed before the dictionaries or strings are read.
                if (instance == null)
                {
                    instance = new Accumulators();
                }
                return instance;
            }
        }

        // clear method for the lists of accumulators and distinct columns
        // called from ClearDataCleansingExpressionTables()
        public static void Clear()
        {
            // Only the two dictionaries are emptied. Function, CurrentColumn and SourceColumn keep
            // their last values until they are set again.
            Instance.accumulatorDictionary.Clear();
            Instance.distinctDictionary.Clear();
        }
        private ListDictionary accumulatorDictionary = new ListDictionary();
        public static ListDictionary AccumulatorDictionary
        {
            get { return Instance.accumulatorDictionary; }
        }

        private ListDictionary distinctDictionary = new ListDictionary();
        public static ListDictionary DistinctDictionary
        {
            get { return Instance.distinctDictionary; }
        }

        private string currentColumn = string.Empty;

        private string function = string.Empty;
        public static string Function
        {
            get { return Instance.function; }
            set { Instance.function = value; }
        }

        public static string CurrentColumn
        {
            get { return Instance.currentColumn; }
            set { Instance.currentColumn = value; }
        }

        private string sourceColumn = string.Empty;
        public static string SourceColumn
        {
            get { return Instance.sourceColumn; }
            set { Instance.sourceColumn = value; }
        }

        /// <summary>
        /// This is a struct, so a default(Accumulator) has a null valueList and a percentileVal of
        /// 0. Only the constructor below sets valueList to an empty list and percentileVal to 1.
        /// </summary>
        public struct Accumulator
        {
            public string Column;
            public string BreakColumn;
            public string BreakValue;
            public double Total;
            public long Count;
            public string Function;
            public List<double> valueList;
            public double percentileVal;
 
            /// <summary>
            /// The long total is stored widened to a double. Count starts at 0, Function starts
            /// empty, and valueList starts as a new empty list for collecting values.
            /// </summary>
            public Accumulator(string column, string breakColumn, string breakValue, long total)
            {
                Column = column;
                BreakColumn = breakColumn;
                BreakValue = breakValue;
                Total = total;
                Count = 0;
                Function = string.Empty;
                valueList = new List<double>();
                percentileVal = 1;
            }
        }
    }
}
