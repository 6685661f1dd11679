/*
 * Declares the contracts for an in-memory table layer: tables of change-tracked rows and columns,
 * an adapter that fills and updates them through an ADO.NET IDbDataAdapter, conversion to and from
 * System.Data tables and data readers, and long-running tasks that can report progress and be
 * cancelled. Rows expose current, original and deleted versions of each value and can accept or
 * reject their edits. Tables group rows, columns and parent and child relations, and hand their
 * contents or changes out as a DataTable through an IFastConversion.
 */
using System;

namespace Quest.FastData
{
    /// <summary>
    /// The handler gets the task that has just started and must return an IDisposable to the code
    /// that raised it.
    /// </summary>
    public delegate IDisposable FastDataTaskStartedHandled(object sender, IFastTask task);

    public delegate void FastRowChangedHandler(object sender, FastRowChangedArgs args);
    
    /// <summary>
    /// The numbers are set explicitly, so casting a state to or from int gives the same values
    /// wherever it is stored.
    /// </summary>
    public enum FastRowState
    {
        Current = 0,
        Modified = 1,
        Deleted = 2,
        Added = 3
    }

    /// <summary>
    /// Picks which copy of a value the two-argument row indexers return.
    /// </summary>
    public enum FastRowVersion
    {
        Current,
        Original,
        Deleted
    }

    public delegate void FastTableHandler(object sender, FastTableArgs args);

    public interface IFastConversion
    {
        System.Data.DataTable CreateDataTable(FastTable table);

        /// <summary>
        /// Takes two item arrays for one row, named as its original and its new values, and builds
        /// the row in the given DataTable.
        /// </summary>
        System.Data.DataRow LoadDataRow(System.Data.DataTable table, FastTable fastTable, object[] originalRow, object[] newRow);
        FastTable CreateTable(System.Data.IDataReader reader, FastReadOptions options);
        void ReadRow(System.Data.IDataReader reader, FastTable table, FastReadOptions options);
    }

    /// <summary>
    /// Offers both blocking fills, which return or fill tables directly, and background fills,
    /// which raise SchemaReady, PausingRead and Done as events, plus Cancel and Cancelled for
    /// stopping a fill.
    /// </summary>
    public interface IFastDataAdapter : IDisposable
    {
        event EventHandler Done;
        event FastTableHandler PausingRead;
        event FastTableHandler SchemaReady;

        bool IsAlive { get; }
        bool Cancelled { get; }
        object Tag { get; set; }
        System.Data.IDbDataAdapter DbDataAdapter { get; }
        int ReadRows { get; set; }

        System.Collections.Generic.List<IFastTable> FillSchema();
        System.Collections.Generic.List<IFastTable> Fill();
        void Fill(IFastTable table);
        int Update(IFastTable table);

        void FillBackground();
        void FillBackground(IFastTable table);
        void Cancel();
    }

    /// <summary>
    /// A value can be addressed by position, by column name or by FastColumn object, and each form
    /// has a version-aware overload.
    /// </summary>
    public interface IFastRow
    {
        FastRowState RowState { get; }
        bool HasChanged { get; }
        object[] GetOriginalRow();
        object[] ItemArray { get; }
        IFastTable Table { get; }

        object this[int column] { get; set; }
        object this[string columnName] { get; set; }
        object this[FastColumn column] { get; set; }

        /// <summary>
        /// The versioned indexers have only getters, so the original and deleted copies can be read
        /// but not written here.
        /// </summary>
        object this[int column, FastRowVersion version] { get; }
        object this[string columnName, FastRowVersion version] { get; }
        object this[FastColumn column, FastRowVersion version] { get; }

        bool IsNull(FastColumn column);
        bool IsNull(int column);

        void AcceptChanges();
        void RejectChanges();
    }

    public interface IFastRowCollection : System.Collections.IEnumerable
    {
        bool Contains(IFastRow row);
        void Clear();
        int IndexOf(IFastRow row);
        /// <summary>
        /// Insert takes a raw value array rather than an IFastRow, so the collection builds the row
        /// itself.
        /// </summary>
        void Insert(int index, object[] row);
        void Remove(IFastRow row);
        void RemoveAt(int index);
        IFastRow this[int index] { get; }
        int Count { get; }
    }

    public interface IFastTable
    {
        FastIndex GetColumnIndex(FastColumn column);

        FastSet FastSet { get; }

        string TableName { get; set; }

        FastRelationCollection ChildRelations { get; }
        FastRelationCollection ParentRelations { get; }

        void RejectChanges();
        void AcceptChanges();
        bool HasChanges { get; }

        IFastRow AddRowEmpty();
        IFastRow AddRow(object[] data);

        void BeginLoadData();
        void EndLoadData();

        System.Data.DataTable GetChanges(IFastConversion conversion);

        /// <summary>
        /// The task is passed by ref so the implementation can hand back the task it creates, and
        /// the started callback gets that task.
        /// </summary>
        System.Data.DataTable GetDataTable(IFastConversion conversion, ref IFastTask task, FastDataTaskStartedHandled started);
        System.Data.DataTable GetDataTable(IFastConversion conversion);

        void Clear();
        FastColumnCollection Columns { get; }
        IFastRowCollection Rows { get; }
        /// <summary>
        /// Unlike AddRow, this returns an int rather than the new IFastRow.
        /// </summary>
        int AddRowAccepted(object[] data);
        void Reset();

        System.Collections.Hashtable ExtendedProperties { get; }
        int TableIndex { get; set; }

        IFastTable Clone();
        IFastTable Copy();
    }

    public interface IFastTask
    {
        string Description { get; }
        bool CanCancel { get; }
        int TotalSteps { get; }
        bool Processing { get; }
        int FinishedSteps { get; }
        void Cancel();
    }

    /// <summary>
    /// Decides which rows of a table belong to a view, either one value array at a time or as the
    /// whole list of included rows.
    /// </summary>
    public interface IFastViewSelection
    {
        bool RowIncluded(FastTable table, object[] row);
        System.Collections.Generic.List<object[]> RowsIncluded(FastTable table);
    }
}
