/*
 * Stores the rows of a data comparison on disk and reads them back for display, sorting and
 * selection for sync. Rows are appended between BeginAddingRows and EndAddingRows into one binary
 * data file, and strings and byte arrays over a size threshold go to a separate large-value file.
 * A DataOrderInfo keeps pointer files of row offsets, one per defined status value, and these set
 * the order in which rows are walked. GetRow serves rows from two static cache pages shared by all
 * instances, filling a page of about 256 KB at a time by following the active order under a lock.
 * BeginSort builds a new order on a pool thread by sorting chunks of the chosen column into temp
 * files and merging them, then swaps that order in under the same lock. Per-status counters and
 * exception sets record which rows are checked for synchronization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Data.SqlClient;
using System.Threading;

namespace Quest.DataCompare.PL
{
    public class ComparisonKeeper
    {
        // data types inside data file
        enum DataType : byte
        {
            /// <summary>
            /// Each stored value starts with one of these codes as a single byte, and ReadValue
            /// switches on it to know what payload follows, so WriteValue and ReadValue must agree
            /// on every number here.
            /// </summary>
            DBNull = 0,
            Bool = 1,
            Byte = 2,
            Int16 = 3,
            Int32 = 4,
            Int64 = 5,
            Decimal = 6,
            Single = 7,
            Double = 8,
            DateTime = 9,
            TimeSpan = 10,
            DateTimeOffset = 11,
            String = 12,
            /// <summary>
            /// Marks a string kept in the large-value file; the data file holds only its char count
            /// and its offset there.
            /// </summary>
            LargeString = 13,
            /// <summary>
            /// Used for byte arrays of any size; the length that follows decides whether the
            /// payload is inline or an offset into the large-value file.
            /// </summary>
            Binary = 14,
            GUID = 15
        }

        /// <summary>
        /// Each pointer file entry is one 8-byte row offset, so entry n starts at byte n * 8.
        /// </summary>
        private const int ROW_POINTER_SIZE = sizeof(long);
        /// <summary>
        /// ReadRows stops filling a cache page once the bytes of the records it read reach this,
        /// e.g. about 256 rows of 1 KB each.
        /// </summary>
        private const int CASH_PAGE_SIZE = 0x00040000; // 256 KB
        /// <summary>
        /// Strings are measured as Length * 2, so a 10000-char string (20000 &gt; 16384) goes out
        /// of line while an 8192-char one (exactly 16384) stays inline; byte arrays compare their
        /// Length directly.
        /// </summary>
        private const int LARGE_VALUE_THRESHOLD = 0x00004000; // byte count of a string longer than this value will be stored using OS file instead of data file
        /// <summary>
        /// SortEnumerable ends a chunk once the estimated size of the values it read reaches this,
        /// so each temp sort file covers about 10 MB of values.
        /// </summary>
        private const int SORTING_BUFFER_SIZE = 0x00A00000; // 10 MB

        /// <summary>
        /// Two cache pages shared by every instance and keyed by row index in the current view;
        /// they only hold rows of s_activeKeeper, and GetRow moves page 1 into page 2 on a miss.
        /// </summary>
        private static Dictionary<int, Row> s_rowCashPage1 = new Dictionary<int, Row>();
        private static Dictionary<int, Row> s_rowCashPage2 = new Dictionary<int, Row>();
        /// <summary>
        /// Owner of the cache pages; ClearRowCash sets it to null, so the next GetRow discards both
        /// pages.
        /// </summary>
        private static ComparisonKeeper s_activeKeeper = null;
        private static Guid s_currentSessionId = Guid.Empty;

        private string m_storageFolder;
        private string m_storageFilePath;
        /// <summary>
        /// The file is created on the first large value only, so it may not exist; ReadLargeValue
        /// and DeleteStorage go by this path.
        /// </summary>
        private string m_largeDataFilePath;
        private Guid m_sessionId;
        /// <summary>
        /// Counter behind the _P_ suffix of pointer file names; every DataOrderInfo of this keeper
        /// creates several pointer files, so the names stay distinct across orders.
        /// </summary>
        private int m_pointerFileId;
        private Column m_sortColumn;
        /// <summary>
        /// The order built while adding rows; ClearSortingAndFiltering returns to it and a sort
        /// never disposes it.
        /// </summary>
        private DataOrderInfo m_initialDataOrder;
        /// <summary>
        /// The order GetRow and sorting read through; it equals m_initialDataOrder until a sort
        /// replaces it, and the sort swaps it only under m_orderLock.
        /// </summary>
        private DataOrderInfo m_activeDataOrder;
        private OverflowSafeStream m_dataStream;
        private BinaryWriter m_dataWriter;
        private OverflowSafeStream m_largeDataStream;
        private BinaryWriter m_largeDataWriter;
        private ConfirmRetryHandler confirmRetry;
        /// <summary>
        /// Callback giving a length for a value in a column; OnRowAdded feeds it into the
        /// per-column maximums, and when it is null that step is skipped.
        /// </summary>
        private Func<object, Column, int> m_setValueLength;
        
        /// <summary>
        /// Rows added per status, with duplicated rows inside the source-only and target-only
        /// counts; RowCount sums these four and the row index written with each record is taken
        /// from that sum.
        /// </summary>
        private int m_sourceOnlyRowCount;
        private int m_targetOnlyRowCount;
        private int m_differentRowCount;
        private int m_equalRowCount;
        /// <summary>
        /// How many rows of each status are checked for sync at present, kept up to date by
        /// CheckRow and CheckRows.
        /// </summary>
        private int m_sourceOnlyRowCountSync = 0;
        private int m_targetOnlyRowCountSync = 0;
        private int m_differentRowCountSync = 0;

        /// <summary>
        /// The statuses in view, treated as bit flags; it picks the pointer file rows are read from
        /// and which counts RowCountCurrent adds up.
        /// </summary>
        private Quest.DataCompare.PL.Enumerators.ComparisonStatus m_statusFilter = Enumerators.ComparisonStatus.All;
        /// <summary>
        /// When set, rows are read status by status in pointer file index order instead of from the
        /// filter's own file.
        /// </summary>
        private SortOrder m_sortByStatus = SortOrder.Unspecified;
        /// <summary>
        /// Direction applied by CompareSortValues; Sort sets it before any chunk is compared.
        /// </summary>
        private SortOrder m_sortByColumn = SortOrder.Unspecified;
        private long m_fileLength;

        // used to check if the same large value is being read multiple times
        private long m_lastReadLargeValuePos = -1;
        /// <summary>
        /// Along with the position and the requested size, this lets ReadLargeValue answer repeated
        /// or shorter requests without opening the file; the position starts at -1, which no file
        /// offset equals.
        /// </summary>
        private object m_lastReadLargeValue;
        private int m_lastReadLargeValueSize;

        // used to track rows that should be synchronized
        private bool m_checkedForSyncSourceOnly;
        private bool m_checkedForSyncTargetOnly;
        private bool m_checkedForSyncDifferent;
        /// <summary>
        /// Exceptions to the matching flag, keyed by the row index callers pass; CheckRows replaces
        /// the set whenever all rows of a status are checked or cleared.
        /// </summary>
        private HashSet<int> m_contraCheckedRowsDicSourceOnly = new HashSet<int>();
        private HashSet<int> m_contraCheckedRowsDicTargetOnly = new HashSet<int>();
        private HashSet<int> m_contraCheckedRowsDicDifferent = new HashSet<int>();

        // used while sorting is in progress
        private int m_tempSortFileId = 0;
        /// <summary>
        /// One reader per temp sort file written by the current sort; MergeTempSortFiles removes
        /// each reader as it runs out, so the list ends empty.
        /// </summary>
        private List<MergeReader> m_tempSortFiles;
        /// <summary>
        /// Guards the read cursor of the active order and the swap to a new order, since a sort
        /// reads rows on a pool thread while GetRow may read on another.
        /// </summary>
        private readonly object m_orderLock = new object();

        /// <summary>
        /// Only sets paths and allocates empty column arrays; no file is made until
        /// BeginAddingRows. The column slots must be filled with distinct objects before then,
        /// because the DataOrderInfo built there adds each column as a dictionary key.
        /// </summary>
        public ComparisonKeeper(string storagePath, Guid sessionId, int keyColumnCount, int columnCount, ConfirmRetryHandler confirmRetryHandler, Func<object, Column, int> setValueLength)
        {
            m_storageFolder = Path.GetDirectoryName(storagePath);
            m_storageFilePath = storagePath;
            m_largeDataFilePath = storagePath + "_L";
            m_sessionId = sessionId;
            KeyColumnCount = keyColumnCount;
            SourceColumns = new Column[columnCount];
            TargetColumns = new Column[columnCount];
            this.confirmRetry = confirmRetryHandler;
            m_setValueLength = setValueLength;
        }

        public int KeyColumnCount { get; private set; }
        public Column[] SourceColumns { get; private set; }
        public Column[] TargetColumns { get; private set; }
        /// <summary>
        /// Creates the data file afresh (FileMode.Create truncates an earlier one) and a new order
        /// whose pointer files are created at once; rows can be added only after this.
        /// </summary>
        public void BeginAddingRows()
        {
            if (!Directory.Exists(m_storageFolder))
                Directory.CreateDirectory(m_storageFolder);
            
            m_dataStream = new OverflowSafeStream(m_storageFilePath, FileMode.Create, confirmRetry);
            m_dataWriter = new BinaryWriter(m_dataStream);
            // The same order is both initial and active, so the positions written while adding end
            // up in the order that ClearSortingAndFiltering later restores.
            m_activeDataOrder = m_initialDataOrder = new DataOrderInfo(this);
        }
        /// <summary>
        /// Must follow the last added row and come before any read: it completes the column
        /// statistics, closes both write streams and switches every pointer file to read mode.
        /// </summary>
        public void EndAddingRows()
        {
            // Source-only and target-only rows carry no per-cell equality, so a single such row
            // marks every column, source and target, as holding differing data for that status.
            if (m_sourceOnlyRowCount > 0)
            {
                foreach (Column col in SourceColumns)
                    m_activeDataOrder.SetContainsDifferentData(col, Enumerators.ComparisonStatus.SourceOnly);
                foreach (Column col in TargetColumns)
                    m_activeDataOrder.SetContainsDifferentData(col, Enumerators.ComparisonStatus.SourceOnly);
            }
            if (m_targetOnlyRowCount > 0)
            {
                foreach (Column col in SourceColumns)
                    m_activeDataOrder.SetContainsDifferentData(col, Enumerators.ComparisonStatus.TargetOnly);
                foreach (Column col in TargetColumns)
                    m_activeDataOrder.SetContainsDifferentData(col, Enumerators.ComparisonStatus.TargetOnly);
            }
            // The large-value stream is null when no value passed the threshold, and closeStream
            // skips a null stream.
            closeStream(m_dataStream, out m_fileLength);
            closeStream(m_largeDataStream);
            this.ActiveDataOrder.SwitchToReadMode();
        }

        private static void closeStream(Stream stream)
        {
            long fileLength;
            closeStream(stream, out fileLength);
        }
        /// <summary>
        /// Reports the length read just before closing; an IOException is swallowed, so the length
        /// stays 0 if Length itself threw, and keeps its value if only Close threw.
        /// </summary>
        private static void closeStream(Stream stream, out long fileLength)
        {
            fileLength = 0;
            try
            {
                if (stream != null)
                {
                    fileLength = stream.Length;
                    stream.Close();
                }
            }
            catch (IOException)
            {
            }
        }

        /// <summary>
        /// The public Add methods only choose the status, the counter to bump and the duplicated
        /// flag; target-only rows pass their target values as the first array, and ReadRow and
        /// OnRowAdded put them back on the target side.
        /// </summary>
        public void AddSourceOnlyRow(object[] sourceValues)
        {
            AddRow(Enumerators.ComparisonStatus.SourceOnly, ref m_sourceOnlyRowCount, sourceValues, null, null, false);
        }
        public void AddTargetOnlyRow(object[] targetValues)
        {
            AddRow(Enumerators.ComparisonStatus.TargetOnly, ref m_targetOnlyRowCount, targetValues, null, null, false);
        }
        public void AddDiffRow(object[] sourceValues, object[] targetValues, bool[] cellEquality)
        {
            AddRow(Enumerators.ComparisonStatus.Different, ref m_differentRowCount, sourceValues, targetValues, cellEquality, false);
        }
        public void AddEqualRow(object[] sourceValues, object[] targetValues)
        {
            AddRow(Enumerators.ComparisonStatus.Equal, ref m_equalRowCount, sourceValues, targetValues, null, false);
        }
        /// <summary>
        /// Duplicated rows share the source-only status and counter; only the high bit of the
        /// stored status byte tells them apart.
        /// </summary>
        public void AddSourceDuplicatedRow(object[] sourceValues)
        {
            AddRow(Enumerators.ComparisonStatus.SourceOnly, ref m_sourceOnlyRowCount, sourceValues, null, null, true);
        }
        public void AddTargetDuplicatedRow(object[] targetValues)
        {
            AddRow(Enumerators.ComparisonStatus.TargetOnly, ref m_targetOnlyRowCount, targetValues, null, null, true);
        }
        /// <summary>
        /// Appends one row record: its offset goes to the pointer files first, then the row index
        /// and the status byte, then for each column an optional equality flag followed by one or
        /// two values.
        /// </summary>
        private void AddRow(Quest.DataCompare.PL.Enumerators.ComparisonStatus status, ref int rowCount, object[] valuesA, object[] valuesB, bool[] cellEquality, bool duplicated)
        {
            // Written before the record so the pointer holds the row's first byte, and so each
            // pointer file's RowCount already includes this row when OnRowAdded records max-length
            // row indexes.
            ActiveDataOrder.WritePosition(m_dataStream.Position, status);
            // The counter is bumped only after the record is written, so the first row stored gets
            // 0 and the second gets 1, counted across all statuses.
            m_dataWriter.Write(this.RowCount); // incremental row index used by the GetRow method
            byte statusToSave = (byte)status;
            // The status must fit in the low 7 bits; the top bit flags a duplicated row, and
            // ReadRow masks it off with 0x7f.
            if (duplicated)
                statusToSave = (byte)(statusToSave | 0x80);
            m_dataWriter.Write((byte)statusToSave);

            for (int i = 0; i < valuesA.Length; i++)
            {
                // Only different rows get a per-cell flag, and only for compared non-key columns;
                // GetCellEquality reads it back under the same conditions, so the two tests must
                // stay in step.
                if (status == Enumerators.ComparisonStatus.Different && !SourceColumns[i].IsComparisonKeyColumn && !SourceColumns[i].IgnoredByComparison)
                {
                    // cellEquality starts after the key columns: with KeyColumnCount 2, column 5
                    // uses cellEquality[3]. This lines up only when the key columns come first in
                    // the arrays.
                    bool equal = cellEquality[i - this.KeyColumnCount];
                    m_dataWriter.Write(equal);
                    if (!equal)
                    {
                        // One unequal cell is enough to mark the column pair as holding differing
                        // data for the different status.
                        this.m_activeDataOrder.SetContainsDifferentData(SourceColumns[i], status);
                        this.m_activeDataOrder.SetContainsDifferentData(TargetColumns[i], status);
                    }
                }

                WriteValue(valuesA[i], m_dataWriter, false);
                // Source-only and target-only rows carry one value per column; equal rows store a
                // second value only where the two sides may differ.
                if (NeedStoreBothSourceAndTargetValues(status, i))
                    WriteValue(valuesB[i], m_dataWriter, false);
            }
            rowCount++;
            OnRowAdded(status, valuesA, valuesB);
        }
        /// <summary>
        /// Feeds the length that m_setValueLength gives for each value into the active order's
        /// per-status maximums.
        /// </summary>
        protected void OnRowAdded(Enumerators.ComparisonStatus status, object[] valuesA, object[] valuesB)
        {
            if (m_setValueLength != null)
            {
                // Target-only rows arrive with their values in valuesA and null in valuesB, so the
                // arrays are swapped back; single-sided rows then update only the side they have.
                object[] sourceValues = status == Enumerators.ComparisonStatus.TargetOnly ? valuesB : valuesA;
                object[] targetValues = status == Enumerators.ComparisonStatus.TargetOnly ? valuesA : valuesB;

                if (sourceValues != null)
                    for (int i = 0; i < SourceColumns.Length; i++)
                    {
                        Column col = SourceColumns[i];
                        int valueLength = m_setValueLength(sourceValues[i], col);
                        m_activeDataOrder.SetValueLength(col, status, valueLength);
                    }

                if (targetValues != null)
                    for (int i = 0; i < TargetColumns.Length; i++)
                    {
                        Column col = TargetColumns[i];
                        int valueLength = m_setValueLength(targetValues[i], col);
                        m_activeDataOrder.SetValueLength(col, status, valueLength);
                    }
            }
        }
        /// <summary>
        /// Writes one type byte and its payload. With forSort set, strings and byte arrays stay
        /// inline whatever their size, because MergeReader reads them back with forSort set and
        /// needs the value itself.
        /// </summary>
        private void WriteValue(object value, BinaryWriter writer, bool forSort)
        {
            DataType type;
            // null and DBNull are both written as DBNull and come back as DBNull.Value.
            if (value is DBNull || value == null)
                type = DataType.DBNull;
            else if (value is int)
                type = DataType.Int32;
            else if (value is long)
                type = DataType.Int64;
            else if (value is string)
            {
                string stringValue = (string)value;
                // Length * 2 counts UTF-16 bytes, while the large form stores the char count,
                // which later reaches ReadLargeValue as its size.
                if (stringValue.Length * 2 > LARGE_VALUE_THRESHOLD && forSort == false)
                    type = DataType.LargeString;
                else
                    type = DataType.String;
            }
            else if (value is DateTime)
                type = DataType.DateTime;
            else if (value is decimal)
                type = DataType.Decimal;
            else if (value is double)
                type = DataType.Double;
            else if (value is float)
                type = DataType.Single;
            else if (value is bool)
                type = DataType.Bool;
            else if (value is byte[])
            {
                // Byte arrays write their own type byte and length here, then either an 8-byte
                // offset in the large-value file or the bytes themselves; ReadValue makes the same
                // choice from the length, so 20000 bytes give an offset and 100 bytes stay inline.
                byte[] arr = (byte[])value;
                writer.Write((byte)DataType.Binary);
                writer.Write(arr.Length);
                if (arr.Length > LARGE_VALUE_THRESHOLD && forSort == false)
                {
                    long pos = WriteLargeValue(value);
                    writer.Write(pos);
                }
                else
                    writer.Write(arr);
                return;
            }
            else if (value is byte)
                type = DataType.Byte;
            else if (value is short)
                type = DataType.Int16;
            else if (value is Guid)
            {
                writer.Write((byte)DataType.GUID);
                // Sixteen bytes from ToByteArray, which ReadValue turns back with ReadBytes(16)
                // and new Guid(bytes).
                byte[] bytes = ((Guid)value).ToByteArray();
                writer.Write(bytes);
                return;
            }
            else if (value is TimeSpan)
            {
                writer.Write((byte)DataType.TimeSpan);
                TimeSpan timeSpan = (TimeSpan)value;
                long ticks = timeSpan.Ticks;
                writer.Write(ticks);
                return;
            }
            else if (value is DateTimeOffset)
            {
                writer.Write((byte)DataType.DateTimeOffset);
                DateTimeOffset dto = (DateTimeOffset)value;
                // Stored as the clock time in binary form plus the offset in ticks, the two parts
                // ReadValue passes to the DateTimeOffset constructor.
                writer.Write(dto.DateTime.ToBinary());
                writer.Write(dto.Offset.Ticks);
                return;
            }
            else
                throw new Exception("Unknown type found during storing data. Type: " + value.GetType().FullName);

            // Types with fixed-size payloads come here; the payload follows the type byte through
            // the matching BinaryWriter overload.
            writer.Write((byte)type);
            if (type == DataType.DBNull)
                return;
            else if (type == DataType.Bool)
                writer.Write((bool)value);
            else if (type == DataType.Byte)
                writer.Write((byte)value);
            else if (type == DataType.Int16)
                writer.Write((short)value);
            else if (type == DataType.Int32)
                writer.Write((int)value);
            else if (type == DataType.Int64)
                writer.Write((long)value);
            else if (type == DataType.Decimal)
                writer.Write((decimal)value);
            else if (type == DataType.Single)
                writer.Write((float)value);
            else if (type == DataType.Double)
                writer.Write((double)value);
            else if (type == DataType.DateTime)
                writer.Write(((DateTime)value).ToBinary());
            else if (type == DataType.String)
                writer.Write((string)value);
            else if (type == DataType.LargeString)
            {
                string stringValue = (string)value;
                // The char count, not the byte count, followed by the string's offset in the
                // large-value file.
                writer.Write(stringValue.Length);
                long pos = WriteLargeValue(value);
                writer.Write(pos);
            }
            else
                throw new Exception("Unknown type found during storing data. Type: " + value.GetType().FullName);
        }
        /// <summary>
        /// Appends a large string or byte array to the large-value file, opening the file on first
        /// use, and returns the offset it was written at.
        /// </summary>
        private long WriteLargeValue(object value)
        {
            if (m_largeDataStream == null)
            {
                m_largeDataStream = new OverflowSafeStream(m_largeDataFilePath, FileMode.Create, confirmRetry);
                m_largeDataWriter = new BinaryWriter(m_largeDataStream);
            }

            long pos = m_largeDataStream.Position;
            if (value is byte[])
            {
                // Raw bytes with no length in front; the data file keeps the length next to the
                // offset.
                m_largeDataWriter.Write((byte[])value);
            }
            else if (value is string)
            {
                // Use 7-bit encoding for string length
                m_largeDataWriter.Write((string)value);
            }
            // For strings the returned offset points at the length prefix, which ReadLargeValue
            // skips when it reads a known number of chars.
            return pos;
        }

        /// <summary>
        /// Returns the row at an index of the current view, served from the two shared cache pages
        /// when this keeper owns them, and otherwise read with a fresh page from disk.
        /// </summary>
        public Row GetRow(int rowIndex)
        {
            Row result;
            ComparisonKeeper oldActiveKeeper = s_activeKeeper;
            // A hit in either page returns at once; on a miss the old page 1 becomes page 2, so
            // rows near the previous request stay cached.
            if (s_activeKeeper == this)
            {
                if (s_rowCashPage1.TryGetValue(rowIndex, out result))
                    return result;
                else if (s_rowCashPage2.TryGetValue(rowIndex, out result))
                    return result;
                else
                    s_rowCashPage2 = s_rowCashPage1;
            }
            else
            {
                // Taking over the pages from another keeper, or after ClearRowCash, drops whatever
                // was cached.
                s_activeKeeper = this;
                s_rowCashPage2 = new Dictionary<int, Row>();
            }
            // prevCashedRows is reused only when this keeper already owned the pages; otherwise it
            // may hold another keeper's rows, and sameDataSource is false.
            Dictionary<int, Row> prevCashedRows = s_rowCashPage1;
            s_rowCashPage1 = new Dictionary<int, Row>();
            // The lock keeps a running sort from moving the active order's cursor while this page
            // is read.
            lock (m_orderLock) this.ReadRows(s_rowCashPage1, rowIndex, oldActiveKeeper == this, prevCashedRows);
            return s_rowCashPage1[rowIndex];
        }
        /// <summary>
        /// Fills a page from firstRowIndex on, following offsets from the active order, until about
        /// CASH_PAGE_SIZE bytes are read, the view ends, or it reaches rows already held in
        /// prevCashedRows.
        /// </summary>
        private void ReadRows(Dictionary<int, Row> cashedRows, int firstRowIndex, bool sameDataSource, Dictionary<int, Row> prevCashedRows)
        {
            long cashedRowsSize = 0;
            using (FileStream fs = new FileStream(m_storageFilePath, FileMode.Open, FileAccess.Read))
            {
                BinaryReader dataReader = new BinaryReader(fs);
                try
                {
                    // Points the order's cursor at firstRowIndex; each GetNextRowPosition then
                    // yields the next offset and advances the cursor.
                    this.ActiveDataOrder.BeginReadBlock(firstRowIndex);
                    long nextRowPos = this.ActiveDataOrder.GetNextRowPosition();
                    int rowIndex = firstRowIndex;
                    do
                    {
                        fs.Seek(nextRowPos, SeekOrigin.Begin);
                        Row row = ReadRow(fs, dataReader);
                        cashedRows.Add(rowIndex, row);
                        // The size counts the bytes each record took in the data file; large
                        // values kept in the other file are not counted.
                        cashedRowsSize += fs.Position - nextRowPos;
                        rowIndex++;
                        // -1 marks the end of the filtered view, as counted by RowCountCurrent,
                        // and ends the loop.
                        nextRowPos = rowIndex < this.RowCountCurrent ? this.ActiveDataOrder.GetNextRowPosition() : -1;
                        // Example: page 1 held rows 100 to 355 and row 90 is requested; reading
                        // from 90 reaches 100, copies rows 100 to 355 from the previous page and
                        // returns, so the new page holds 90 to 355 without reading them again.
                        if (sameDataSource && prevCashedRows.ContainsKey(rowIndex))
                        {
                            while (prevCashedRows.ContainsKey(rowIndex))
                            {
                                cashedRows.Add(rowIndex, prevCashedRows[rowIndex]);
                                rowIndex++;
                            }
                            return;
                        }
                    }
                    while (cashedRowsSize < CASH_PAGE_SIZE && nextRowPos >= 0);
                }
                finally
                {
                    // Closes the pointer read streams even when a read throws, so the next block
                    // opens them afresh.
                    this.ActiveDataOrder.EndReadBlock();
                }
            }
        }
        /// <summary>
        /// Reads one record at the stream's current position, mirroring AddRow, and splits the
        /// values into source and target cells by status.
        /// </summary>
        private Row ReadRow(FileStream fs, BinaryReader dataReader)
        {
            int rowIndex = dataReader.ReadInt32(); // incremental row index
            byte statusAndDupl = dataReader.ReadByte();
            bool rowDuplicated = (statusAndDupl & 0x80) != 0;
            Enumerators.ComparisonStatus status = (Enumerators.ComparisonStatus)(statusAndDupl & 0x7f);
            Cell[] sourceValues = new Cell[SourceColumns.Length];
            Cell[] targetValues = new Cell[TargetColumns.Length];

            for (int i = 0; i < SourceColumns.Length; i++)
            {
                // Runs before the value is read, because for different rows the equality flag
                // comes before the value in the record.
                Enumerators.CellEquality valueEquality = GetCellEquality(dataReader, status, SourceColumns[i]);
                Cell value = ReadValue(fs, dataReader, valueEquality, false);
                // Target-only records hold target values only, so the source side is Cell.Empty;
                // source-only records are the reverse.
                if (status == Enumerators.ComparisonStatus.TargetOnly)
                {
                    sourceValues[i] = Cell.Empty;
                    targetValues[i] = value;
                }
                else
                {
                    sourceValues[i] = value;
                    if (status == Enumerators.ComparisonStatus.SourceOnly)
                        targetValues[i] = Cell.Empty;
                }
                // For equal rows of plainly compared columns only one value was stored, so the
                // same cell serves both sides.
                if (status == Enumerators.ComparisonStatus.Different || status == Enumerators.ComparisonStatus.Equal)
                {
                    if (NeedStoreBothSourceAndTargetValues(status, i))
                        targetValues[i] = ReadValue(fs, dataReader, valueEquality, false);
                    else
                        targetValues[i] = value;
                }
            }
            return new Row(status, sourceValues, targetValues, rowDuplicated, this, rowIndex);
        }
        private Enumerators.CellEquality GetCellEquality(BinaryReader dataReader, Enumerators.ComparisonStatus status, Column col)
        {
            // Ignored columns of compared rows give NotComparedOptionally, and equal rows and key
            // columns count as equal without a flag. ReadBoolean comes last in the condition, so a
            // byte is consumed only for compared non-key cells of different rows; single-sided
            // rows give NotCompared.
            if (status == Enumerators.ComparisonStatus.Different || status == Enumerators.ComparisonStatus.Equal)
                if (col.IgnoredByComparison)
                    return Enumerators.CellEquality.NotComparedOptionally;
                else if (status == Enumerators.ComparisonStatus.Equal || col.IsComparisonKeyColumn || dataReader.ReadBoolean())
                    if (!col.CanBeEqualOptionally)
                        return Enumerators.CellEquality.Equal;
                    else
                        return Enumerators.CellEquality.EqualOptionally;
                else
                    return Enumerators.CellEquality.NotEqual;
            else
                return Enumerators.CellEquality.NotCompared;
        }
        /// <summary>
        /// Reads one type-tagged value. Large strings and large byte arrays come back without a
        /// value, only with a length and an offset into the large-value file, which the Cell
        /// receives along with this keeper.
        /// </summary>
        private Cell ReadValue(FileStream fs, BinaryReader dataReader, Quest.DataCompare.PL.Enumerators.CellEquality cellStatus, bool forSort)
        {
            object value = null;
            int valueLength = 0;
            Type valueType = null;
            long largeValuePos = -1;

            DataType type = (DataType)dataReader.ReadByte();

            switch (type)
            {
                case DataType.DBNull:
                    valueType = typeof(DBNull);
                    value = DBNull.Value;
                    break;
                case DataType.Int32:
                    valueType = typeof(Int32);
                    value = dataReader.ReadInt32();
                    break;
                case DataType.Int64:
                    valueType = typeof(Int64);
                    value = dataReader.ReadInt64();
                    break;
                case DataType.String:
                    valueType = typeof(String);
                    string strValue = dataReader.ReadString();
                    // Inline strings report their length as Length * 2, large strings report the
                    // stored char count, and fixed-size types leave it at 0.
                    valueLength = strValue.Length * 2;
                    value = strValue;
                    break;
                case DataType.LargeString:
                    valueType = typeof(String);
                    valueLength = dataReader.ReadInt32();
                    largeValuePos = dataReader.ReadInt64();
                    break;
                case DataType.DateTime:
                    valueType = typeof(DateTime);
                    value = DateTime.FromBinary(dataReader.ReadInt64());
                    break;
                case DataType.Decimal:
                    valueType = typeof(Decimal);
                    value = dataReader.ReadDecimal();
                    break;
                case DataType.Double:
                    valueType = typeof(Double);
                    value = dataReader.ReadDouble();
                    break;
                case DataType.Single:
                    valueType = typeof(float);
                    value = dataReader.ReadSingle();
                    break;
                case DataType.Bool:
                    valueType = typeof(Boolean);
                    value = dataReader.ReadBoolean();
                    break;
                case DataType.Binary:
                    valueType = typeof(byte[]);
                    valueLength = dataReader.ReadInt32();
                    // Must match the writer's test: with forSort true every array was written
                    // inline, so the bytes are read whatever the length.
                    if (valueLength > LARGE_VALUE_THRESHOLD && forSort == false)
                        largeValuePos = dataReader.ReadInt64();
                    else
                        value = dataReader.ReadBytes(valueLength);
                    break;
                case DataType.Byte:
                    valueType = typeof(Byte);
                    value = dataReader.ReadByte();
                    break;
                case DataType.Int16:
                    valueType = typeof(Int16);
                    value = dataReader.ReadInt16();
                    break;
                case DataType.GUID:
                    valueType = typeof(Guid);
                    byte[] bytes = dataReader.ReadBytes(16);
                    value = new Guid(bytes);
                    break;
                case DataType.TimeSpan:
                    valueType = typeof(TimeSpan);
                    long ticks = dataReader.ReadInt64();
                    value = new TimeSpan(ticks);
                    break;
                case DataType.DateTimeOffset:
                    valueType = typeof(DateTimeOffset);
                    DateTime date = DateTime.FromBinary(dataReader.ReadInt64());
                    long offsetTicks = dataReader.ReadInt64();
                    value = new DateTimeOffset(date, new TimeSpan(offsetTicks));
                    break;
                default:
                    throw new Exception("Unknown type found during reading data. Type: " + type);
            }
            return new Cell(cellStatus, value, valueLength, valueType, largeValuePos, this);
        }
        /// <summary>
        /// Loads a large value at the given offset as a string of size chars or as size bytes, and
        /// keeps the last result to answer repeated or shorter requests.
        /// </summary>
        internal object ReadLargeValue(long position, int size, bool convertToString)
        {
            // The same offset and size return the kept object itself; a smaller size for a kept
            // string or byte array returns a prefix, e.g. a kept 20000-char string asked for 100
            // chars gives its first 100.
            if (m_lastReadLargeValuePos == position)
            {
                if (size == m_lastReadLargeValueSize)
                {
                    return m_lastReadLargeValue;
                }
                else if (m_lastReadLargeValue is string)
                {
                    string lastReadStringValue = (string)m_lastReadLargeValue;
                    if (size >= 0 && size < lastReadStringValue.Length)
                        return lastReadStringValue.Substring(0, size);
                }
                else if (m_lastReadLargeValue is byte[])
                {
                    byte[] lastReadByteArrayValue = (byte[])m_lastReadLargeValue;
                    if (size < lastReadByteArrayValue.Length)
                    {
                        byte[] modifiedValue = new byte[size];
                        Array.Copy(lastReadByteArrayValue, modifiedValue, size);
                        return modifiedValue;
                    }
                }
            }
            // Any other request reads the file again and replaces what is kept.
            this.m_lastReadLargeValuePos = position;
            this.m_lastReadLargeValueSize = size;

            using (FileStream fs = new FileStream(m_largeDataFilePath, FileMode.Open, FileAccess.Read))
            {
                fs.Seek(position, SeekOrigin.Begin);
                BinaryReader reader = new BinaryReader(fs);
                if (convertToString)
                {
                    // With a known char count, the 7-bit length prefix is skipped byte by byte up
                    // to the first byte without the high bit, then size chars are decoded; a
                    // negative size reads the whole string through its prefix.
                    if (size >= 0)
                    {
                        while ((reader.ReadByte() & 0x80) != 0) ;
                        char[] chars = reader.ReadChars(size);
                        m_lastReadLargeValue = new String(chars);
                    }
                    else
                    {
                        m_lastReadLargeValue = reader.ReadString();
                    }
                }
                else
                    m_lastReadLargeValue = reader.ReadBytes(size);
            }
            return m_lastReadLargeValue;
        }

        /// <summary>
        /// Changing the filter switches the pointer file rows are read from, so the cache is
        /// dropped; setting the same value keeps it.
        /// </summary>
        public Enumerators.ComparisonStatus StatusFilter
        {
            get { return m_statusFilter; }
            set
            {
                if (m_statusFilter != value)
                {
                    this.ClearRowCash();
                    m_statusFilter = value;
                }
            }
        }
        /// <summary>
        /// Groups rows by status in pointer file index order, ascending or descending; only a
        /// change drops the cache, and Sort resets this grouping.
        /// </summary>
        public void SortByStatus(bool ascending)
        {
            SortOrder value = ascending ? SortOrder.Ascending : SortOrder.Descending;
            if (m_sortByStatus != value)
            {
                m_sortByStatus = value;
                ClearRowCash();
            }
        }

        /// <summary>
        /// Returns at once; the sort runs on a thread pool thread, and sortingFinishedHandler is
        /// called on that thread once the new order is active.
        /// </summary>
        public void BeginSort(Column column, bool ascending, Action sortingFinishedHandler)
        {
            ThreadPool.QueueUserWorkItem(this.Sort, new object[] { column, ascending, sortingFinishedHandler });
        }
        /// <summary>
        /// A two-pass external sort: chunks of the current view are sorted into temp files, which
        /// are then merged into a new order.
        /// </summary>
        private void Sort(object state)
        {
            object[] args = (object[])state;
            Column column = (Column)args[0];
            bool ascending = (bool)args[1];
            Action sortingFinishedHandler = (Action)args[2];

            // Set first because CompareSortValues reads it in both passes.
            m_sortByColumn = ascending ? SortOrder.Ascending : SortOrder.Descending;
            CreateTempSortFiles(column);
            MergeTempSortFiles();

            m_sortColumn = column;
            // Status grouping is dropped so the new order is read through the filter's own file,
            // where the merge wrote the rows in sorted order.
            m_sortByStatus = SortOrder.Unspecified;
            // Dropped after the swap, because the cached pages were built from the old order.
            ClearRowCash();
            if (sortingFinishedHandler != null)
                sortingFinishedHandler();
        }
        /// <summary>
        /// Reads the current view in chunks of about SORTING_BUFFER_SIZE value bytes, sorts each in
        /// memory and writes it to its own temp file, until RowCountCurrent rows are covered.
        /// </summary>
        private void CreateTempSortFiles(Column column)
        {
            m_tempSortFiles = new List<MergeReader>();
            int rowsProcessed = 0;
            do
            {
                // Each chunk starts where the previous one stopped; RowsProcessed is final only
                // after ToList has run the enumeration.
                SortEnumerable sourceValues = new SortEnumerable(this, column, rowsProcessed);
                // The chunk is read under the order lock, so that a GetRow meanwhile cannot move
                // the active order's read cursor. OrderBy keeps rows with equal values in their
                // current order.
                List<SortItem> sorted;
                lock (m_orderLock)
                    sorted = sourceValues.OrderBy(x => x.Value, Comparer<object>.Create(CompareSortValues)).ToList();
                SaveTempSortFile(sorted);
                rowsProcessed += sourceValues.RowsProcessed;
            }
            while (rowsProcessed < this.RowCountCurrent);
        }
        /// <summary>
        /// Nulls sort first; descending order reverses the result.
        /// </summary>
        private int CompareSortValues(object a, object b)
        {
            // Null against null gives 0, null against a value -1, and a value against null 1; e.g.
            // a = DBNull and b = 5 give 0 - 1 = -1. Non-null values go through IComparable, so
            // both must be of mutually comparable types.
            bool aNull = a == null || a is DBNull;
            bool bNull = b == null || b is DBNull;
            int result = (aNull || bNull) ? (aNull ? 0 : 1) - (bNull ? 0 : 1) : ((IComparable)a).CompareTo(b);
            return m_sortByColumn == SortOrder.Descending ? -result : result;
        }
        /// <summary>
        /// Merges the sorted temp files into a fresh DataOrderInfo by repeatedly taking the
        /// smallest current item, then swaps that order in.
        /// </summary>
        private void MergeTempSortFiles()
        {
            DataOrderInfo newDataOrder = new DataOrderInfo(this);
            // Primes each reader with its first item.
            foreach (MergeReader r in m_tempSortFiles)
                r.Read();
            do
            {
                int minIndex = 0;
                // A linear scan picks the smallest current value across all temp files, compared
                // as in the chunk sort.
                SortItem minValue = m_tempSortFiles[0].Current;
                for (int i = 1; i < m_tempSortFiles.Count; i++)
                    if (CompareSortValues(minValue.Value, m_tempSortFiles[i].Current.Value) > 0)
                    {
                        minIndex = i;
                        minValue = m_tempSortFiles[i].Current;
                    }
                // Advances the chosen reader; a reader that runs out has already deleted its file
                // and is dropped, and the loop ends when none remain.
                if (!m_tempSortFiles[minIndex].Read())
                    m_tempSortFiles.RemoveAt(minIndex);
                // Only the row's offset and status go into the new order; the row data is not
                // copied.
                newDataOrder.WritePosition(minValue.RowPosition, minValue.RowStatus);
            }
            while (m_tempSortFiles.Count > 0);
            // Closes the new pointer files for writing before the order is read from.
            newDataOrder.SwitchToReadMode();
            lock (m_orderLock)
            {
                // A previous sorted order is disposed, which deletes its pointer files; the
                // initial order is kept for ClearSortingAndFiltering.
                if (m_activeDataOrder != m_initialDataOrder)
                    m_activeDataOrder.Dispose();
                m_activeDataOrder = newDataOrder;
            }
        }
        /// <summary>
        /// Writes each item as its value, a status byte and an 8-byte row offset, the layout
        /// MergeReader.Read expects, to a file named with _S_ and a running id, then registers a
        /// reader on it.
        /// </summary>
        private void SaveTempSortFile(IEnumerable<SortItem> sorted)
        {
            string filePath = m_storageFilePath + "_S_" + m_tempSortFileId;
            using (FileStream fs = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                BinaryWriter writer = new BinaryWriter(fs);
                foreach (SortItem item in sorted)
                {
                    WriteValue(item.Value, writer, true);
                    writer.Write((byte)item.RowStatus);
                    writer.Write(item.RowPosition);
                }
            }
            m_tempSortFiles.Add(new MergeReader(this, filePath));
            m_tempSortFileId++;
        }
        /// <summary>
        /// Holds one open temp sort file and its current item; Read advances, and at the end it
        /// closes and deletes the file and returns false.
        /// </summary>
        private class MergeReader
        {
            private ComparisonKeeper m_keeper;
            private FileStream m_stream;
            private BinaryReader m_reader;
            public SortItem Current;

            public MergeReader(ComparisonKeeper keeper, string filePath)
            {
                m_keeper = keeper;
                m_stream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                m_reader = new BinaryReader(m_stream);
            }
            public bool Read()
            {
                try
                {
                    // forSort true matches the inline layout that SaveTempSortFile wrote.
                    Cell cell = m_keeper.ReadValue(m_stream, m_reader, Enumerators.CellEquality.NotCompared, true);
                    Quest.DataCompare.PL.Enumerators.ComparisonStatus status = (Quest.DataCompare.PL.Enumerators.ComparisonStatus)m_reader.ReadByte();
                    long pos = m_reader.ReadInt64();
                    this.Current = new SortItem(cell.Value, status, pos);
                }
                catch (EndOfStreamException)
                {
                    // The end of the file shows up as EndOfStreamException on the next type byte,
                    // and Current keeps the last item read.
                    string path = m_stream.Name;
                    m_stream.Close();
                    try { File.Delete(path); }
                    catch { Settings.LogError(Settings.Log__CannotDeleteTempFile); }
                    return false;
                }
                return true;
            }
        }
        /// <summary>
        /// One entry of a sort: the column value, the row's status and its offset in the data file,
        /// which is all the merge needs to rebuild an order.
        /// </summary>
        private struct SortItem
        {
            public object Value;
            public Enumerators.ComparisonStatus RowStatus;
            public long RowPosition;

            public SortItem(object value, Enumerators.ComparisonStatus rowStatus, long rowPosition)
            {
                this.Value = value;
                this.RowStatus = rowStatus;
                this.RowPosition = rowPosition;
            }
        }
        /// <summary>
        /// Lazily yields the sort values of one chunk of the current view from a given row index
        /// on; the active order's cursor is set and released inside the enumeration.
        /// </summary>
        private class SortEnumerable : IEnumerable<SortItem>
        {
            private ComparisonKeeper m_keeper;
            private Column m_col;
            private int m_firstRowIndex;
            private long m_bytesRead;

            public int RowsProcessed;
            
            public SortEnumerable(ComparisonKeeper keeper, Column col, int firstRowIndex)
            {
                m_keeper = keeper;
                m_col = col;
                m_firstRowIndex = firstRowIndex;
            }
            public IEnumerator<SortItem> GetEnumerator()
            {
                using (FileStream dataReadStream = new FileStream(m_keeper.m_storageFilePath, FileMode.Open, FileAccess.Read))
                {
                    BinaryReader dataReader = new BinaryReader(dataReadStream);
                    try
                    {
                        // The block is released only in finally, when the enumeration ends or is
                        // disposed.
                        m_keeper.ActiveDataOrder.BeginReadBlock(m_firstRowIndex);
                        do
                        {
                            long valueSize;
                            yield return m_keeper.GetValueForSort(dataReadStream, dataReader, m_col, out valueSize);
                            m_bytesRead += valueSize;
                            // The chunk ends once the estimated bytes reach SORTING_BUFFER_SIZE or
                            // the view runs out; the do-while reads at least one row every time.
                            this.RowsProcessed++;
                        }
                        while (m_bytesRead < SORTING_BUFFER_SIZE && m_firstRowIndex + this.RowsProcessed < m_keeper.RowCountCurrent);
                    }
                    finally
                    {
                        m_keeper.ActiveDataOrder.EndReadBlock();
                    }
                }
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }
        /// <summary>
        /// Reads the whole next row of the view and returns the value of the given column, found by
        /// reference among the source columns first and then the target columns, with a rough size:
        /// 2 bytes per char, the array length, or 8.
        /// </summary>
        private SortItem GetValueForSort(FileStream dataReadStream, BinaryReader dataReader, Column col, out long valueSize)
        {
            long nextRowPos = this.ActiveDataOrder.GetNextRowPosition();
            dataReadStream.Seek(nextRowPos, SeekOrigin.Begin);
            Row row = ReadRow(dataReadStream, dataReader);
            for (int i = 0; i < SourceColumns.Length; i++)
                if (object.ReferenceEquals(SourceColumns[i], col))
                {
                    object value = row.SourceValues[i].Value;
                    if (value is string)
                        valueSize = ((string)value).Length * 2;
                    else if (value is byte[])
                        valueSize = ((byte[])value).Length;
                    else
                        valueSize = 8;
                    return new SortItem(value, row.Status, nextRowPos);
                }
            for (int i = 0; i < TargetColumns.Length; i++)
                if (object.ReferenceEquals(TargetColumns[i], col))
                {
                    object value = row.TargetValues[i].Value;
                    if (value is string)
                        valueSize = ((string)value).Length * 2;
                    else if (value is byte[])
                        valueSize = ((byte[])value).Length;
                    else
                        valueSize = 8;
                    return new SortItem(value, row.Status, nextRowPos);
                }
            valueSize = 0;
            return new SortItem();
        }

        public void BeginFilter(string value, Action filteringFinishedHandler)
        {
        }

        public void BeginFilter(Column column, string value, Action filteringFinishedHandler)
        {
        }

        /// <summary>
        /// Returns to the order built while adding rows and drops status and column sorting; the
        /// status filter itself keeps its value.
        /// </summary>
        public void ClearSortingAndFiltering()
        {
            this.ClearRowCash();
            m_sortColumn = null;
            m_sortByColumn = SortOrder.Unspecified;
            m_sortByStatus = SortOrder.Unspecified;
            m_activeDataOrder = m_initialDataOrder;
        }
        
        /// <summary>
        /// Each call gives a new file name, _P_ plus the next id, starting at 1.
        /// </summary>
        private string GetNewPointerFilePath()
        {
            return m_storageFilePath + "_P_" + (++m_pointerFileId);
        }
        /// <summary>
        /// Only disowns the shared pages; GetRow then starts them afresh, so no page built from an
        /// earlier order or filter is served.
        /// </summary>
        private void ClearRowCash()
        {
            s_activeKeeper = null;
        }
        /// <summary>
        /// One way of ordering the stored rows: pointer files of row offsets indexed by status
        /// value, plus per-column statistics for each single status.
        /// </summary>
        private class DataOrderInfo : IDisposable
        {
            /// <summary>
            /// Per column and single status: the longest value length seen, that value's row index
            /// within each pointer file, and whether all its data was equal.
            /// </summary>
            private class ColumnInfo
            {
                public int MaxLength;
                public int[] MaxLengthRowIndexes;
                public bool ContainsEqualDataOnly = true;
            }

            private ComparisonKeeper m_keeper;
            private PointerFile[] m_pointerFiles;
            /// <summary>
            /// The cursor's row index within the current view; it is -1 outside a read block.
            /// </summary>
            private int m_currentRowIndex = -1;
            private Dictionary<Column, ColumnInfo[]> m_columnInfoDic = new Dictionary<Column, ColumnInfo[]>();

            public DataOrderInfo(ComparisonKeeper keeper)
            {
                m_keeper = keeper;

                // Slots 0 to 15 stand for status values taken as bit masks, and a file exists only
                // where the value is defined in ComparisonStatus, so any combined value defined
                // there also gets its own file.
                m_pointerFiles = new PointerFile[16];
                for (int i = 0; i < m_pointerFiles.Length; i++)
                    if (Enum.IsDefined(typeof(Enumerators.ComparisonStatus), i))
                        m_pointerFiles[i] = new PointerFile(m_keeper);

                foreach (Column col in m_keeper.SourceColumns)
                    CreateColumnInfoArray(col);
                foreach (Column col in m_keeper.TargetColumns)
                    CreateColumnInfoArray(col);
            }

            private void CreateColumnInfoArray(Column col)
            {
                // Statistics are kept only for defined statuses with a single bit set; combined
                // values stay null, and the readers below skip them.
                ColumnInfo[] infos = new ColumnInfo[16];
                for (int i = 0; i < infos.Length; i++)
                    if (Enum.IsDefined(typeof(Enumerators.ComparisonStatus), i) && !IsStatusCombination(i))
                    {
                        ColumnInfo info = new ColumnInfo();
                        info.MaxLengthRowIndexes = new int[16];
                        infos[i] = info;
                    }
                m_columnInfoDic.Add(col, infos);
            }
            /// <summary>
            /// Appends the offset to every pointer file whose index shares a bit with the status,
            /// so a file for a combined value holds the rows of all its statuses in the order
            /// written.
            /// </summary>
            public void WritePosition(long position, Enumerators.ComparisonStatus rowStatus)
            {
                for (int i = 0; i < m_pointerFiles.Length; i++)
                    if (m_pointerFiles[i] != null && (i & (int)rowStatus) != 0)
                        m_pointerFiles[i].Write(position);
            }
            /// <summary>
            /// Closes and drops each pointer file's write stream; reads then open the file by its
            /// path.
            /// </summary>
            public void SwitchToReadMode()
            {
                for (int i = 0; i < m_pointerFiles.Length; i++)
                    if (m_pointerFiles[i] != null)
                        m_pointerFiles[i].SwitchToReadMode();
            }
            public void BeginReadBlock(int firstRowIndex)
            {
                this.m_currentRowIndex = firstRowIndex;
            }
            /// <summary>
            /// Closes the read stream of each pointer file and resets the cursor; the next read
            /// reopens the files.
            /// </summary>
            public void EndReadBlock()
            {
                for (int i = 0; i < m_pointerFiles.Length; i++)
                    if (m_pointerFiles[i] != null)
                        m_pointerFiles[i].Deactivate();
                this.m_currentRowIndex = -1;
            }

            /// <summary>
            /// Finds the file and entry for the cursor, seeks to entry * 8, advances the cursor and
            /// returns the stored offset, or -1 past the end of that file.
            /// </summary>
            public long GetNextRowPosition()
            {
                int rowIndexInsidePointerFile;
                PointerFile file = GetActiveFile(out rowIndexInsidePointerFile);
                file.ReadStream.Position = rowIndexInsidePointerFile * ROW_POINTER_SIZE;
                this.m_currentRowIndex++;
                if (file.ReadStream.Position >= file.ReadStream.Length)
                    return -1;
                else
                    return file.Reader.ReadInt64();
            }
            /// <summary>
            /// Without status sorting, the filter's own file covers the whole view; with it, the
            /// index walks the single-status files that match the filter in index order,
            /// subtracting each file's row count.
            /// </summary>
            private PointerFile GetActiveFile(out int rowIndexInsidePointerFile)
            {
                rowIndexInsidePointerFile = this.m_currentRowIndex;
                if (this.m_keeper.m_sortByStatus == SortOrder.Unspecified)
                    return m_pointerFiles[(int)m_keeper.StatusFilter];
                else
                {
                    bool ascending = this.m_keeper.m_sortByStatus == SortOrder.Ascending;
                    int currentFileIndex = ascending ? 0 : m_pointerFiles.Length - 1;
                    int endIndex = ascending ? m_pointerFiles.Length : -1;
                    int increment = ascending ? 1 : -1;
                    // Example: two matching files hold 3 and 5 rows in walk order; cursor 4 skips
                    // the first (4 is not below 3) and becomes entry 1 of the second.
                    while (ascending && currentFileIndex < endIndex || !ascending && currentFileIndex > endIndex)
                    {
                        PointerFile currentFile = m_pointerFiles[currentFileIndex];
                        if (currentFile != null && !IsStatusCombination(currentFileIndex) && MatchesStatusFilter(currentFileIndex))
                        {
                            if (rowIndexInsidePointerFile < currentFile.RowCount)
                                return currentFile;
                            rowIndexInsidePointerFile -= currentFile.RowCount;
                        }
                        currentFileIndex += increment;
                    }
                    // null when the index is beyond every matching file.
                    return null;
                }
            }
            /// <summary>
            /// Raises the column's maximum for the status and records, for each pointer file that
            /// takes this status, the index of the row just written there; that is RowCount - 1
            /// because AddRow wrote the position first.
            /// </summary>
            public void SetValueLength(Column col, Enumerators.ComparisonStatus status, int length)
            {
                ColumnInfo info = m_columnInfoDic[col][(int)status];
                if (length > info.MaxLength)
                {
                    info.MaxLength = length;
                    for (int i = 0; i < m_pointerFiles.Length; i++)
                        if (m_pointerFiles[i] != null && (i & (int)status) != 0)
                            info.MaxLengthRowIndexes[i] = m_pointerFiles[i].RowCount - 1;
                }
            }
            /// <summary>
            /// Takes the largest maximum among the single statuses in the filter, with its row
            /// index in the filter's own pointer file; both stay 0 when nothing matched.
            /// </summary>
            public int GetMaxValueLength(Column col, out int maxLengthRowIndex)
            {
                int maxValueLength = 0;
                maxLengthRowIndex = 0;
                ColumnInfo[] infos = m_columnInfoDic[col];
                for (int i = 0; i < infos.Length; i++)
                {
                    ColumnInfo info = infos[i];
                    if (info != null && MatchesStatusFilter(i) && info.MaxLength > maxValueLength)
                    {
                        maxValueLength = info.MaxLength;
                        maxLengthRowIndex = info.MaxLengthRowIndexes[(int)m_keeper.StatusFilter];
                    }
                }
                return maxValueLength;
            }
            public void SetContainsDifferentData(Column col, Enumerators.ComparisonStatus status)
            {
                m_columnInfoDic[col][(int)status].ContainsEqualDataOnly = false;
            }
            /// <summary>
            /// True unless some single status in the filter has seen differing data for the column.
            /// </summary>
            public bool GetContainsEqualDataOnly(Column col)
            {
                ColumnInfo[] infos = m_columnInfoDic[col];
                for (int i = 0; i < infos.Length; i++)
                    if (infos[i] != null && MatchesStatusFilter(i) && infos[i].ContainsEqualDataOnly == false)
                        return false;
                return true;
            }
            /// <summary>
            /// Disposes every pointer file, which also deletes it from disk.
            /// </summary>
            public void Dispose()
            {
                for (int i = 0; i < m_pointerFiles.Length; i++)
                    if (m_pointerFiles[i] != null)
                        m_pointerFiles[i].Dispose();
            }
            /// <summary>
            /// True when the status value shares a bit with the filter, e.g. a single status inside
            /// a combined filter.
            /// </summary>
            private bool MatchesStatusFilter(int comparisonStatus)
            {
                return ((int)m_keeper.StatusFilter & comparisonStatus) != 0;
            }
            /// <summary>
            /// x &amp; (x - 1) clears the lowest set bit, so the result is nonzero only when more
            /// than one bit is set: 4 gives 4 &amp; 3 = 0, and 6 gives 6 &amp; 5 = 4.
            /// </summary>
            private static bool IsStatusCombination(int comparisonStatus)
            {
                return (comparisonStatus & (comparisonStatus - 1)) != 0;
            }
        }
        /// <summary>
        /// Equality is by reference to the sort column, and a null column hashes to 0.
        /// </summary>
        private struct DataOrderKey
        {
            public Column SortColumn;

            public DataOrderKey(Column sortColumn)
            {
                this.SortColumn = sortColumn;
            }
            public override bool Equals(object obj)
            {
                if (!(obj is DataOrderKey))
                    return false;
                DataOrderKey key = (DataOrderKey)obj;
                return object.ReferenceEquals(this.SortColumn, key.SortColumn);
            }
            public override int GetHashCode()
            {
                if (SortColumn == null)
                    return 0;
                else
                    return SortColumn.GetHashCode();
            }
        }

        /// <summary>
        /// One file of 8-byte row offsets, written through an OverflowSafeStream while rows are
        /// added and then read through a FileStream opened on demand.
        /// </summary>
        private class PointerFile : IDisposable
        {
            private ComparisonKeeper m_keeper;
            private string m_filePath;
            private int m_rowCount;
            private OverflowSafeStream m_writeStream;
            private BinaryWriter m_writer;
            private FileStream m_readStream;
            private BinaryReader m_reader;

            public PointerFile(ComparisonKeeper keeper)
            {
                m_keeper = keeper;
                m_filePath = m_keeper.GetNewPointerFilePath();
                m_writeStream = new OverflowSafeStream(m_filePath, FileMode.Create, m_keeper.confirmRetry);
                m_writer = new BinaryWriter(m_writeStream);
            }

            public void Write(long position)
            {
                m_writer.Write(position);
                // RowCount counts the entries written; GetActiveFile and SetValueLength rely on
                // it.
                m_rowCount++;
            }
            public int RowCount
            {
                get { return m_rowCount; }
            }
            public FileStream ReadStream
            {
                get
                {
                    // A closed FileStream reports CanSeek false, so the stream is reopened after
                    // Deactivate has closed it.
                    if (m_readStream == null || !m_readStream.CanSeek)
                    {
                        m_readStream = new FileStream(m_filePath, FileMode.Open, FileAccess.Read);
                        m_reader = new BinaryReader(m_readStream);
                    }
                    return m_readStream;
                }
            }
            public BinaryReader Reader
            {
                get
                {
                    if (m_reader == null || m_readStream == null || !m_readStream.CanSeek)
                        m_reader = new BinaryReader(this.ReadStream);
                    return m_reader;
                }
            }
            public void SwitchToReadMode()
            {
                // Dropped once closed, so that Dispose does not close it a second time.
                closeStream(m_writeStream);
                m_writeStream = null;
            }
            public void Deactivate()
            {
                // Goes through ReadStream, so a file that is not open yet is opened and closed at
                // once.
                closeStream(this.ReadStream);
            }
            /// <summary>
            /// Closes both streams and deletes the file; a failed delete is logged, not thrown.
            /// </summary>
            public void Dispose()
            {
                closeStream(m_writeStream);
                closeStream(this.ReadStream);
                if (File.Exists(m_filePath))
                    try { File.Delete(m_filePath); }
                    catch { Settings.LogError(Settings.Log__CannotDeleteTempFile); }
            }
        }

        public int SourceOnlyRowCount
        {
            get { return m_sourceOnlyRowCount; }
        }
        public int TargetOnlyRowCount
        {
            get { return m_targetOnlyRowCount; }
        }
        public int DifferentRowCount
        {
            get { return m_differentRowCount; }
        }
        public int EqualRowCount
        {
            get { return m_equalRowCount; }
        }
        public int RowCount
        {
            // Equals the number of rows added, so it is also the next row index AddRow writes.
            get { return m_sourceOnlyRowCount + m_targetOnlyRowCount + m_differentRowCount + m_equalRowCount; }
        }
        /// <summary>
        /// Rows in view under the status filter: each status whose bit is in the filter adds its
        /// count, e.g. a filter of source-only and equal with 3 and 10 rows gives 13.
        /// </summary>
        public int RowCountCurrent
        {
            get
            {
                int result = this.NonEqualRowCountCurrent;
                if ((m_statusFilter & Enumerators.ComparisonStatus.Equal) != 0)
                    result += m_equalRowCount;
                return result;
            }
        }
        public int NonEqualRowCountCurrent
        {
            get
            {
                int result = 0;
                if ((m_statusFilter & Enumerators.ComparisonStatus.SourceOnly) != 0)
                    result += m_sourceOnlyRowCount;
                if ((m_statusFilter & Enumerators.ComparisonStatus.TargetOnly) != 0)
                    result += m_targetOnlyRowCount;
                if ((m_statusFilter & Enumerators.ComparisonStatus.Different) != 0)
                    result += m_differentRowCount;
                return result;
            }
        }

        /// <summary>
        /// Flips one row of the given status for sync; equal rows and other values are ignored.
        /// </summary>
        public void CheckRowForSync(bool sync, int rowIndex, Enumerators.ComparisonStatus rowStatus)
        {
            switch (rowStatus)
            {
                case Enumerators.ComparisonStatus.SourceOnly:
                    CheckRow(sync, m_checkedForSyncSourceOnly, m_contraCheckedRowsDicSourceOnly, rowIndex, ref m_sourceOnlyRowCountSync);
                    break;
                case Enumerators.ComparisonStatus.TargetOnly:
                    CheckRow(sync, this.m_checkedForSyncTargetOnly, m_contraCheckedRowsDicTargetOnly, rowIndex, ref m_targetOnlyRowCountSync);
                    break;
                case Enumerators.ComparisonStatus.Different:
                    CheckRow(sync, this.m_checkedForSyncDifferent, m_contraCheckedRowsDicDifferent, rowIndex, ref m_differentRowCountSync);
                    break;
            }
        }
        /// <summary>
        /// Checks or clears all rows of every status in the given flags at once.
        /// </summary>
        public void CheckRowsForSync(bool sync, Enumerators.ComparisonStatus status)
        {
            if ((status & Enumerators.ComparisonStatus.SourceOnly) != 0)
                this.CheckRows(sync, ref m_checkedForSyncSourceOnly, ref m_contraCheckedRowsDicSourceOnly, m_sourceOnlyRowCount, ref m_sourceOnlyRowCountSync);
            if ((status & Enumerators.ComparisonStatus.TargetOnly) != 0)
                this.CheckRows(sync, ref m_checkedForSyncTargetOnly, ref m_contraCheckedRowsDicTargetOnly, m_targetOnlyRowCount, ref m_targetOnlyRowCountSync);
            if ((status & Enumerators.ComparisonStatus.Different) != 0)
                this.CheckRows(sync, ref m_checkedForSyncDifferent, ref m_contraCheckedRowsDicDifferent, m_differentRowCount, ref m_differentRowCountSync);
        }
        public void CheckAllCurrentRowsForSync(bool sync)
        {
            CheckRowsForSync(sync, m_statusFilter);
        }

        public bool IsRowCheckedForSync(int rowIndex, Enumerators.ComparisonStatus rowStatus)
        {
            switch (rowStatus)
            {
                case Enumerators.ComparisonStatus.SourceOnly:
                    return IsChecked(m_checkedForSyncSourceOnly, m_contraCheckedRowsDicSourceOnly, rowIndex);
                case Enumerators.ComparisonStatus.TargetOnly:
                    return IsChecked(m_checkedForSyncTargetOnly, m_contraCheckedRowsDicTargetOnly, rowIndex);
                case Enumerators.ComparisonStatus.Different:
                    return IsChecked(m_checkedForSyncDifferent, m_contraCheckedRowsDicDifferent, rowIndex);
            }
            return false;
        }
        /// <summary>
        /// Example: with nothing checked by default, checking row 5 adds it to the set and the
        /// count goes to 1; after all rows are checked, unchecking row 5 adds it as an exception
        /// and the count drops by 1. The count moves on every call, so it stays right only when
        /// each call changes the row's state.
        /// </summary>
        private void CheckRow(bool sync, bool allRowsChecked, HashSet<int> contraCheckedRows, int rowIndex, ref int rowCountSync)
        {
            if (sync == allRowsChecked)
                contraCheckedRows.Remove(rowIndex);
            else
                contraCheckedRows.Add(rowIndex);
            rowCountSync = rowCountSync + (sync ? 1 : -1);
        }
        /// <summary>
        /// Sets the default for every row of the status and clears the exceptions; the count
        /// becomes that status's total row count or 0.
        /// </summary>
        private void CheckRows(bool sync, ref bool allRowsChecked, ref HashSet<int> contraCheckedRows, int rowCount, ref int checkedRowsCount)
        {
            allRowsChecked = sync;
            contraCheckedRows = new HashSet<int>();
            checkedRowsCount = sync ? rowCount : 0;
        }
        /// <summary>
        /// A row listed in the set is the opposite of the default.
        /// </summary>
        private bool IsChecked(bool allRowsChecked, HashSet<int> contraCheckedRows, int rowIndex)
        {
            if (contraCheckedRows.Contains(rowIndex))
                return !allRowsChecked;
            return allRowsChecked;
        }

        public int SourceOnlyRowCountForSync
        {
            get { return m_sourceOnlyRowCountSync; }
        }
        public int TargetOnlyRowCountForSync
        {
            get { return m_targetOnlyRowCountSync; }
        }
        public int DifferentRowCountForSync
        {
            get { return m_differentRowCountSync; }
        }
        public int RowCountCheckedForSync
        {
            get { return m_sourceOnlyRowCountSync + m_targetOnlyRowCountSync + m_differentRowCountSync; }
        }
        /// <summary>
        /// A single-status filter returns that status's count and Equal returns 0, since equal rows
        /// never get a sync count; any other filter value returns the total over all three
        /// statuses.
        /// </summary>
        public int RowCountCheckedForSyncCurrent
        {
            get
            {
                switch (m_statusFilter)
                {
                    case Enumerators.ComparisonStatus.SourceOnly:
                        return m_sourceOnlyRowCountSync;
                    case Enumerators.ComparisonStatus.TargetOnly:
                        return m_targetOnlyRowCountSync;
                    case Enumerators.ComparisonStatus.Different:
                        return m_differentRowCountSync;
                    case Enumerators.ComparisonStatus.Equal:
                        return 0;
                }
                return this.RowCountCheckedForSync;
            }
        }

        private ComparisonKeeper.DataOrderInfo ActiveDataOrder
        {
            get { return this.m_activeDataOrder; }
        }
        /// <summary>
        /// True for non-key columns of different rows, and for equal rows only where the column is
        /// ignored or can be equal optionally, so the sides may hold different values; AddRow and
        /// ReadRow both use it to keep the record layout in step.
        /// </summary>
        private bool NeedStoreBothSourceAndTargetValues(Enumerators.ComparisonStatus status, int columnIndex)
        {
            Column col = SourceColumns[columnIndex];
            return col.IsComparisonKeyColumn == false && (status == Enumerators.ComparisonStatus.Different
                || status == Enumerators.ComparisonStatus.Equal && (col.IgnoredByComparison || col.CanBeEqualOptionally));
        }

        internal bool GetContainsEqualDataOnly(Column col)
        {
            return m_activeDataOrder.GetContainsEqualDataOnly(col);
        }
        /// <summary>
        /// The longest length over the statuses in the filter, taken from the active order.
        /// </summary>
        internal int GetMaxValueLength(Column col)
        {
            int dummy;
            return this.m_activeDataOrder.GetMaxValueLength(col, out dummy);
        }
        internal int GetMaxValueLengthRowIndex(Column col)
        {
            int maxLengthRowIndex;
            this.m_activeDataOrder.GetMaxValueLength(col, out maxLengthRowIndex);
            return maxLengthRowIndex;
        }

        public static void DeleteTemporaryFolder(string tempFolder)
        {
            DeleteTemporaryFolder(tempFolder, false);
        }
        /// <summary>
        /// Deletes the folder with all its contents, or with deleteOnlyIfEmpty only when it has no
        /// files or subfolders; a missing folder does nothing and errors are logged.
        /// </summary>
        public static void DeleteTemporaryFolder(string tempFolder, bool deleteOnlyIfEmpty)
        {
            if (!Directory.Exists(tempFolder))
                return;
            try
            {
                if (!deleteOnlyIfEmpty
                    || Directory.GetDirectories(tempFolder).Length == 0 && Directory.GetFiles(tempFolder).Length == 0)
                    Directory.Delete(tempFolder, true);
            }
            catch
            {
                Settings.LogError(Settings.Log__CannotDeleteTempDir);
            }
        }

        /// <summary>
        /// Deletes every file this keeper made: pointer files through the orders' Dispose, then the
        /// data and large-value files, and the folder when no files remain in it; each failure is
        /// logged and the rest still run.
        /// </summary>
        public void DeleteStorage()
        {
            if (m_activeDataOrder != m_initialDataOrder)
                m_activeDataOrder.Dispose();
            m_initialDataOrder.Dispose();
            if (File.Exists(m_storageFilePath))
                try { File.Delete(m_storageFilePath); }
                catch { Settings.LogError(Settings.Log__CannotDeleteTempFile); }
            if (File.Exists(m_largeDataFilePath))
                try { File.Delete(m_largeDataFilePath); }
                catch { Settings.LogError(Settings.Log__CannotDeleteTempFile); }
            if (Directory.Exists(m_storageFolder) && Directory.GetFiles(m_storageFolder).Length == 0)
                try { Directory.Delete(m_storageFolder); }
                catch { Settings.LogError(Settings.Log__CannotDeleteTempDir); }
        }
    }
}
