/*
 * Defines the row types behind the Top SQL reports: a nullable staging record filled from parsed
 * grid text, and one record type for each ranking. Each ranking type takes the staging record and
 * works out its per-execution and percentage figures. Each ranking constructor casts the nullable
 * values it needs, so a row missing any of them throws InvalidOperationException and BuildDataset
 * drops it. Times arrive in milliseconds; ElapsedTime is reported in seconds by dividing by
 * TimeScale.MillisecondsPerSecond, while the other times and ratios stay in milliseconds.
 * TopSQLRecord holds the grid column names and BeautifySQL, which every ranking type uses to
 * shorten its SQL text.
 */
using System;
using System.Collections.Generic;

namespace Quest.SoX.Reporting
{
    /// <summary>
    /// Row for the CPU ranking; its constructor needs CPUTime, ElapsedTime and Execs to have
    /// values.
    /// </summary>
    public class TopSQLRecordCPU
    {
        /// <summary>
        /// Raw elapsed time in milliseconds, kept for the percentage below; ElapsedTime shows it in
        /// seconds, so 2500 becomes 2.5.
        /// </summary>
        private double ElapsedTimeMSec;

        public string ID
        {
            get;
            private set;
        }

        public double CPUPerExec //CPU/exe
        {
            get;
            private set;
        }

        public double CPUTime
        {
            get;
            private set;
        }

        public long Execs
        {
            get;
            private set;
        }

        public double ElapsedTime //in seconds
        {
            get
            {
                return ElapsedTimeMSec / TimeScale.MillisecondsPerSecond;
            }
        }

        public double PctCPUTime //CPU time
        {
            get;
            private set;
        }

        public string User
        {
            get;
            private set;
        }

        public string SQLStatement
        {
            get;
            private set;
        }

        public TopSQLRecordCPU(NullableTopSQLRecord input)
        {
            this.ID = input.ID;
            this.CPUTime = (double)input.CPUTime;
            this.ElapsedTimeMSec = (double)input.ElapsedTime;
            this.Execs = (long)input.Execs;
            this.User = input.User;
            this.SQLStatement = TopSQLRecord.BeautifySQL(input.SQLStatement);

            //REMEMBER, We are using MILISECONDS here
            if (Execs > 0)
            {
                // CPU milliseconds per execution: 500 ms over 4 executions gives 125. Zero
                // executions report 0 instead of dividing.
                this.CPUPerExec = ((double)input.CPUTime / (double)Execs);
            }
            else
            {
                this.CPUPerExec = 0;
            }
            if (ElapsedTimeMSec > 0)
            {
                // Both values are in milliseconds, so the ratio has no unit: 300 ms of CPU in 1200
                // ms elapsed gives 25.
                this.PctCPUTime = (this.CPUTime / this.ElapsedTimeMSec)*100;
            }
            else
            {
                this.PctCPUTime = 0;
            }
        }
    }

    /// <summary>
    /// Row for the buffer gets ranking, exposed as public fields; needs BufferGets, DiskReads,
    /// ElapsedTime and Execs.
    /// </summary>
    public class TopSQLRecordBufferGets
    {
        public string ID;
        public long BufferGets;
        public double BufGetsPerExec;
        public long DiskReads;
        public double ElapsedTime;
        public long Execs;
        public string User;
        public string SQLStatement;

        public TopSQLRecordBufferGets(NullableTopSQLRecord input)
        {
            this.ID = input.ID;
            this.BufferGets = (long)input.BufferGets;
            this.DiskReads = (long)input.DiskReads;
            // Converted to seconds here, so this field stores seconds directly: 4000 ms becomes 4.
            this.ElapsedTime = (double)input.ElapsedTime / TimeScale.MillisecondsPerSecond;
            this.Execs = (long)input.Execs;
            this.User = input.User;
            this.SQLStatement = TopSQLRecord.BeautifySQL(input.SQLStatement);
            // Zero executions divide by 1, so the figure equals BufferGets; 900 gets over 3
            // executions gives 300.
            this.BufGetsPerExec = (double)BufferGets / (Execs > 0 ? Execs : 1);
        }
    }

    /// <summary>
    /// Row for the disk reads ranking; needs DiskReads, DiskPerExe, ElapsedTime, Execs and IOTime.
    /// </summary>
    public class TopSQLRecordDiskReads
    {
        private double ElapsedTimeMSec;

        public string ID
        {
            get;
            private set;
        }

        public double DiskPerExe //Disk reads/exe
        {
            get;
            private set;
        }

        public long DiskReads
        {
            get;
            private set;
        }

        public double ElapsedTime //in seconds
        {
            get
            {
                return ElapsedTimeMSec / TimeScale.MillisecondsPerSecond;
            }
        }

        public long Execs
        {
            get;
            private set;
        }

        public double IOTime
        {
            get;
            private set;
        }

        public double PctIOTime
        {
            get;
            private set;
        }

        public string User
        {
            get;
            private set;
        }

        public string SQLStatement
        {
            get;
            private set;
        }

        public TopSQLRecordDiskReads(NullableTopSQLRecord input)
        {
            this.ID = input.ID;
            this.DiskReads = (long)input.DiskReads;
            // Taken straight from the grid's Disk/exe column, not computed from DiskReads and
            // Execs.
            this.DiskPerExe = (double)input.DiskPerExe;
            this.ElapsedTimeMSec = (double)input.ElapsedTime;
            this.Execs = (long)input.Execs;
            this.IOTime = (double)input.IOTime;
            this.User = input.User;
            this.SQLStatement = TopSQLRecord.BeautifySQL(input.SQLStatement);
            // IO share of elapsed time, with both values in milliseconds: 200 ms of IO in 800 ms
            // elapsed gives 25. A zero elapsed time divides by 1, which gives IOTime times 100.
            this.PctIOTime = (IOTime / (this.ElapsedTimeMSec > 0 ? this.ElapsedTimeMSec : 1)) * 100;
        }
    }

    /// <summary>
    /// Row for the elapsed time ranking; needs CPUTime, ElapsedTime, Execs and IOTime.
    /// </summary>
    public class TopSQLRecordElapsedTime
    {
        public string ID
        {
            get;
            private set;
        }

        public double CPUTime
        {
            get;
            private set;
        }

        private double ElapsedTimeMSec;

        public double ElapsedTime //in seconds
        {
            get
            {
                return ElapsedTimeMSec / TimeScale.MillisecondsPerSecond;
            }
        }

        public double ElapsedTimePerExec //elapsed time (ms/exe)
        {
            get;
            private set;
        }

        public long Execs//execs
        {
            get;
            private set;
        }

        public double IOTime//IO time
        {
            get;
            private set;
        }

        public string User
        {
            get;
            private set;
        }

        public string SQLStatement
        {
            get;
            private set;
        }

        /// <summary>
        /// ElapsedTimePerExec stays in milliseconds: 1500 ms over 3 executions gives 500. Zero
        /// executions divide by 1, which leaves the total.
        /// </summary>
        public TopSQLRecordElapsedTime(NullableTopSQLRecord input)
        {
            this.ID = input.ID;
            this.CPUTime = (double)input.CPUTime;// CPU time
            this.ElapsedTimeMSec = (double)input.ElapsedTime; //ElapsedTime
            this.Execs = (long)input.Execs;
            this.IOTime = (double)input.IOTime;
            this.User = input.User;
            this.SQLStatement = TopSQLRecord.BeautifySQL(input.SQLStatement);

            //REMEMBER, We are using MILISECONDS here
            this.ElapsedTimePerExec = ElapsedTimeMSec / (Execs > 0 ? Execs : 1);
        }
    }

    /// <summary>
    /// Staging record built by CreateDataListFromColumns; a numeric field is null when its grid
    /// text didn't parse.
    /// </summary>
    public class NullableTopSQLRecord
    {
        public string ID;
        public long? Execs;
        public long? Rows;
        public long? BufferGets;
        public double? PctOfGets;
        public long? DiskReads;

        public long? FlashCacheReads;
        public long? DirectWrites;

        public double? ElapsedTime;
        public double? CPUTime;

        public double? GetsPerExe;
        public double? DiskPerExe;
        public double? RowsPerExe;
        public string User;
        public DateTime FirstParsed;
        public double? BufGetsPerRow;
        public double? AppTime;
            public double? ConcurrencyTime;
        public double? IOTime;
        public double? ClusterTime;
        public double? PLSQLTime;
        public double? JavaTime;
        public double? OptimizerCost;
        public string SQLStatement;

        /// <summary>
        /// True when any of the nullable numeric fields has no value; ID, User, SQLStatement and
        /// FirstParsed aren't checked.
        /// </summary>
        internal bool HasNullFields()
        {
            return !Execs.HasValue ||
            !Rows.HasValue ||
            !BufferGets.HasValue ||
            !PctOfGets.HasValue ||
            !DiskReads.HasValue ||
            !FlashCacheReads.HasValue ||
            !DirectWrites.HasValue ||
            !ElapsedTime.HasValue ||
            !CPUTime.HasValue ||
            !GetsPerExe.HasValue ||
            !DiskPerExe.HasValue ||
            !RowsPerExe.HasValue ||
            !BufGetsPerRow.HasValue ||
            !AppTime.HasValue ||
            !ConcurrencyTime.HasValue ||
            !IOTime.HasValue ||
            !ClusterTime.HasValue ||
            !PLSQLTime.HasValue ||
            !JavaTime.HasValue ||
            !OptimizerCost.HasValue;
        }
    }

    public class TopSQLRecord
    {
        /// <summary>
        /// Each name must equal a Metric DisplayName in the input exactly, because GetColumnData
        /// compares names with ordinary string equality.
        /// </summary>
        public static string ColumnID = "ID";
        public static string ColumnExecs = "Execs";
        public static string ColumnRows = "Rows";
        public static string ColumnBufferGets = "Buffer gets";
        public static string ColumnPctOfTime = "% of total";
        public static string ColumnDiskReads = "Disk reads";

        public static string ColumnFlashCacheReads = "Flash cache reads";
        public static string ColumnDirectWrites = "Direct writes";

        public static string ColumnEleapsedTime = "Elapsed time (ms)";
        public static string ColumnCPUTime = "CPU time (ms)";
        public static string ColumnGetsPerExe = "Gets/exe";
        public static string ColumnDiskPerExe = "Disk/exe";
        public static string ColumnRowsPerExe = "Rows/exe";
        public static string ColumnUser = "User";
        public static string ColumnFirstParsed = "First parsed";
        public static string ColumnBufGetsPerRow = "Buf gets/row";
        public static string ColumnAppTime = "App time (ms)";
        public static string ColumnConcurrencyTime = "Concurrency time (ms)";
        public static string ColumnIOTime = "IO time (ms)";
        public static string ColumnClusterTime = "Cluster time (ms)";
        public static string ColumnPLSQLTime = "PLSQL time (ms)";
        public static string ColumnJavaTime = "Java time (ms)";
        public static string ColumnOptimizerCost = "Optimizer cost";
        public static string ColumnSQLStatement = "SQL statement";

        public string ID;
        public long Execs;
        public long Rows;
        public long BufferGets;
        public double PctOfTime;
        public long DiskReads;

        public long FlashCacheReads;
        public long DirectWrites;

        public double EleapsedTime;
        public double CPUTime;
        public double GetsPerExe;
        public double DiskPerExe;
        public double RowsPerExe;
        public string User;
        public DateTime FirstParsed;
        public double BufGetsPerRow;
        public double AppTime;
        public double ConcurrencyTime;
        public double IOTime;
        public double ClusterTime;
        public double PLSQLTime;
        public double JavaTime;
        public double OptimizerCost;
        public string SQLStatement;

        /// <summary>
        /// Longest text allowed between SELECT and FROM before BeautifySQL replaces it.
        /// </summary>
        private static int MaxSelectLength = 80;
        private static string SelectClause = "SELECT";
        private static string FromClause = "FROM";
        private static string Ellipses = " ... ";

        /// <summary>
        /// Casts every nullable field, so a source with any of them null throws
        /// InvalidOperationException. Unlike the ranking types, it copies SQLStatement without
        /// BeautifySQL.
        /// </summary>
        public TopSQLRecord(NullableTopSQLRecord source)
        {
            this.ID = source.ID;
            this.Execs = (long)source.Execs;
            this.Rows = (long)source.Rows;
            this.BufferGets = (long)source.BufferGets;
            this.PctOfTime = (double)source.PctOfGets;
            this.DiskReads = (long)source.DiskReads;
            this.FlashCacheReads = (long)source.FlashCacheReads;
            this.DirectWrites = (long)source.DirectWrites;
            this.EleapsedTime = (double)source.ElapsedTime;
            this.CPUTime = (double)source.CPUTime;
            this.GetsPerExe = (double)source.GetsPerExe;
            this.DiskPerExe = (double)source.DiskPerExe;
            this.RowsPerExe = (double)source.RowsPerExe;
            this.User = source.User;
            this.FirstParsed = source.FirstParsed;
            this.BufGetsPerRow = (double)source.BufGetsPerRow;
            this.AppTime = (double)source.AppTime;
            this.ConcurrencyTime = (double)source.ConcurrencyTime;
            this.IOTime = (double)source.IOTime;
            this.ClusterTime = (double)source.ClusterTime;
            this.PLSQLTime = (double)source.PLSQLTime;
            this.JavaTime = (double)source.JavaTime;
            this.OptimizerCost = (double)source.OptimizerCost;
            this.SQLStatement = source.SQLStatement;
        }

        /// <summary>
        /// Turns tabs into spaces, trims the text and collapses repeated spaces. When the SELECT
        /// list is long, it replaces that list with an ellipsis and keeps everything from FROM
        /// onward.
        /// </summary>
        public static string BeautifySQL(string SQLStatement)
        {
            string modifiedStatement = SQLStatement.Trim();
            modifiedStatement = modifiedStatement.Replace('\t', ' ');

            int indexOfDuplicateSpace;
            // Each pass removes one space from the first double space until none remain, so any
            // run shrinks to a single space; four spaces take three passes.
            do
            {
                indexOfDuplicateSpace = modifiedStatement.IndexOf("  ");
                if (indexOfDuplicateSpace >= 0)
                {
                    modifiedStatement = modifiedStatement.Remove(indexOfDuplicateSpace, 1);
                }
            }
            while (indexOfDuplicateSpace >= 0);

            // Finds the first SELECT and the first FROM, ignoring case. If FROM is missing or
            // comes before SELECT, lengthOfSelect is negative and the text is left as it is.
            int indexOfSelect = modifiedStatement.IndexOf(SelectClause, StringComparison.CurrentCultureIgnoreCase);
            int indexOfFrom = modifiedStatement.IndexOf(FromClause, StringComparison.CurrentCultureIgnoreCase);
            int lengthOfSelect = indexOfFrom - indexOfSelect - SelectClause.Length;
            // For example, SELECT followed by 120 characters of columns and then FROM t becomes
            // "SELECT ... FROM t". Eighty characters or fewer between the keywords are kept.
            if (indexOfSelect >= 0 && lengthOfSelect > MaxSelectLength)
            {
                modifiedStatement = modifiedStatement.Substring(0, indexOfSelect + SelectClause.Length) + Ellipses + modifiedStatement.Substring(indexOfFrom);
            }

            return modifiedStatement;
        }
    }
}
