/*
 * Keeps a table of rows, each an object[] with one slot per column, and exposes it to WinForms
 * data binding through ITypedList, IBindingList and IRelationList. Rows live in a chunked
 * RowCollection that can write chunks to a temporary file and reload them on demand, while
 * originalRows, deletedRows and editingRows record changes by holding references to the live row
 * arrays. Writers change rows under the lock on currentRows, fire RowChanged at once and set flags
 * in pendingUpdate. Those flags are turned into ListChanged events either straight away,
 * marshalled to the first open form, or later by a background signal thread. The table can be
 * saved and loaded through a binary stream, ISerializable or a DataTable, and each path rebuilds
 * columns before rows because the per-column serializers depend on them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DevExpress.Data;
using Quest.FastData.Properties;
using Color=System.Drawing.Color;
using Label=System.Windows.Forms.Label;

namespace Quest.FastData
{
    /// <summary>
    /// The lock on currentRows guards rows, change logs, sort state and columns, because the column
    /// collection uses it as its SyncRoot. signalThreadLock guards only the listener delegate, the
    /// signal thread and pendingUpdate. Code that needs both takes currentRows first.
    /// </summary>
    [Serializable]
    public sealed class FastTable : Component, IFastTable, ITypedList, IBindingList, IList,
        ISerializable, ICloneable, IRelationList
    {
        // table properties
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Hashtable extendedProperties = new Hashtable();

        // Serialization
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private FastSerialize[] serializers;

        // current columns for the table
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly FastColumnCollection columns;

        // rows currently retrieved
        private readonly RowCollection currentRows;

        // deleted rows
        private readonly RowCollection deletedRows;

        // property descriptors
        private PropertyDescriptorCollection propertyDescriptor;

        // used to make thread access save
        private readonly object signalThreadLock = new object();

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int tableIndex;

        private string tableName;

        /// <summary>
        /// When true, IList.Add, IList.Insert and AddRowAccepted pass each incoming row through
        /// ConvertRow before storing it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool convertAdded;

        /// <summary>
        /// Rows between BeginEdit and EndEdit or CancelEdit. Each entry holds the live array and a
        /// snapshot taken at BeginEdit. The field is reset to null whenever the last entry leaves,
        /// so null means no edit is in progress.
        /// </summary>
        private OriginalRowsCollection editingRows;
        /// <summary>
        /// Change log since the last accept. An entry with null OriginalData is a row added since
        /// then; otherwise OriginalData is the snapshot taken before the first change. Data is the
        /// same array instance held in currentRows, so every lookup compares by reference and never
        /// by value.
        /// </summary>
        private OriginalRowsCollection originalRows;

        /// <summary>
        /// When set, currentRows is kept ordered by this column: Add inserts at a binary-searched
        /// position and Find can binary search. Insert and a column reset clear it.
        /// </summary>
        private TableProperty sortProperty;

        // datatable sort direction
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ListSortDirection sortDirection;

        /// <summary>
        /// Created lazily by InternalSignalChanged with force set. It sets itself back to null when
        /// it exits after a quiet period or after the last listener is removed.
        /// </summary>
        private Thread signalThread;

        /// <summary>
        /// The result of the last BeginInvoke to the UI thread. A new call is queued only once this
        /// one has completed, so a burst of changes leads to one marshalled notification.
        /// </summary>
        private IAsyncResult changeSignal;
        /// <summary>
        /// Set by BeginLoadData and cleared by EndLoadData, CancelEdit and AddNew. While it is set,
        /// changes only add flags to pendingUpdate and raise no ListChanged event.
        /// </summary>
        private bool suspendNotification;

        private ListChangedEventHandler listChanged;

        /// <summary>
        /// One reference-counted FastIndex per indexed column, keyed by column position.
        /// </summary>
        [NonSerialized]
        private readonly List<FastIndex> indexes = new List<FastIndex>();

        private FastRowChangedHandler rowChanged;

        /// <summary>
        /// Accumulated UpdateTypeEnum flags that are waiting to be raised. InternalListChanged
        /// reads them and clears them.
        /// </summary>
        [NonSerialized]
        private UpdateTypeEnum pendingUpdate;

        internal FastSerialize[] Serializers
        {
            // One FastSerialize per column, chosen by the column's DataType, so a table with an
            // int column and a string column gets two serializers in that order.
            // columns_ListChanged nulls the cache, so the next access rebuilds it for the new
            // column layout.
            get
            {
                // this is null'd when the data changes in some way
                if (serializers == null)
                {
                    serializers = new FastSerialize[columns.Count];
                    for (var i = 0; i < serializers.Length; i++)
                        serializers[i] = FastSerialize.GetSerializer(columns[i].DataType);
                }
                return serializers;
            }
        }

        /// <summary>
        /// Converts the various input parameters to correct column type
        /// </summary>
        /// <param name="rows"></param>
        /// <returns></returns>
        private object[] ConvertRow(object[] rows)
        {
            // set the types to the correct value
            var ret = new object[rows.Length];
            // Slot i is converted with column i, so the row must not be longer than the column
            // count. A shorter row gives a shorter result array.
            for (var i = 0; i < rows.Length; i++)
            {
                ret[i] = ConvertValue(columns[i], rows[i]);
            }

            return ret;
        }

        /// <summary>
        /// Returns null, DBNull and values that already have the column type unchanged. Otherwise
        /// it tries, in this order: a static Parse(string) for string input, a writable Value
        /// property on a fresh instance, a constructor taking the value's type, Convert.ChangeType
        /// for IConvertible values, and finally Parse on value.ToString(). For example, "42" into
        /// an int column goes through int.Parse and gives 42, while a long 7 into an int column has
        /// no matching Parse, property or constructor and is handled by ChangeType.
        /// </summary>
        private static object ConvertValue(FastColumn column, object value)
        {
            if (value != null && !(value is DBNull))
            {
                var type = column.DataType;

                if (!type.IsInstanceOfType(value))
                {
                    // convert the input to the correct type if we can
                    // if we got a string try and parse it to the correct type
                    var strValue = value as string;
                    // This lookup is done once and reused by the last fallback, which parses the
                    // ToString form of a value that is not a string.
                    var parseMethod = type.GetMethod("Parse", new[] {typeof (string)});
                    if (strValue != null && parseMethod != null)
                        value = parseMethod.Invoke(null, new[] {value});
                    else
                    {
                        // some data providers use Value style properties to capture the retrieved value
                        // if we find such a property use it
                        var valueProperty = type.GetProperty("Value", value.GetType());
                        // This route builds the instance with Activator.CreateInstance(type), so
                        // it needs a public parameterless constructor on the column type.
                        if(valueProperty != null && valueProperty.CanWrite)
                        {
                            var tempInstance = Activator.CreateInstance(type);
                            valueProperty.SetValue(tempInstance, value, null);
                            value = tempInstance;
                        }
                        else
                        {
                            // see if we have a constructor that accepts our input
                            var ctr = type.GetConstructor(new[] {value.GetType()});
                            if (ctr != null)
                                value = ctr.Invoke(new[] {value});
                                    // convertable types
                            else if (value is IConvertible)
                                value = Convert.ChangeType(value, type);
                            else if (parseMethod != null)
                                value = parseMethod.Invoke(null, new[] {value.ToString()});
                        }
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Serializes a row of data to the supplied writter
        /// if any value cannot be serialized we'll fail and return false
        /// </summary>
        /// <param name="data"></param>
        /// <param name="writer"></param>
        /// <returns></returns>
        private bool SerializeRow(object[] data, BinaryWriter writer)
        {
            // The &= keeps writing every column after a failure, so the stream always gets one
            // entry per column, and the result is false if any column failed.
            // RowCollection.SerializeRowData turns false into -1 and keeps that chunk in memory.
            var serializer = Serializers;
            var success = true;
            for (var i = 0; i < data.Length; i++)
                success &= serializer[i].Serialize(writer, data[i]);
            return success;
        }

        /// <summary>
        /// Reads exactly one value per column in column order, mirroring SerializeRow. The data
        /// must therefore have been written with the same column layout.
        /// </summary>
        private object[] DeserializeRow(BinaryReader reader)
        {
            // read table data
            var newRow = new object[Columns.Count];
            var serializer = Serializers;
            for (var i = 0; i < newRow.Length; i++)
                newRow[i] = serializer[i].Deserialize(reader);
            return newRow;
        }


        /// <summary>
        /// Retrieves the row state of the supplied data row from the table
        /// We do it this way rather than return or marelize the information
        /// because we're an efficient memory table.
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        internal FastRowState GetRowState(object[] row)
        {
            // The change log is searched first. An entry with no snapshot, or one flagged Added,
            // reports Added; any other logged row reports Modified.
            foreach (var data in originalRows)
            {
                if (row == data.Data)
                {
                    if (data.OriginalData == null || data.Added)
                        return FastRowState.Added;
                    return FastRowState.Modified;
                }
            }
            // A row still inside BeginEdit/EndEdit counts as Added or Modified even when none of
            // its values differ yet.
            if (editingRows != null)
            {
                foreach (var data in editingRows)
                {
                    if (row == data.Data)
                    {
                        if (data.Added)
                            return FastRowState.Added;
                        return FastRowState.Modified;
                    }
                }
            }
            return FastRowState.Current;
        }

        /// <summary>
        /// Returns the pre-change snapshot of a logged row. For a row added since the last accept
        /// this is null, and an unlogged row is returned as itself.
        /// </summary>
        internal object[] GetOriginalRow(object[] row)
        {
            foreach (var data in originalRows)
            {
                if (row == data.Data)
                    return data.OriginalData;
            }
            return row;
        }

        /// <summary>
        /// The enumerator is created under the lock, but the caller iterates after the lock has
        /// been released.
        /// </summary>
        internal IEnumerator GetDeletedRows()
        {
            lock (currentRows)
            {
                return new TableEnumerator(this, deletedRows);
            }
        }

        #region change signalling

        /// <summary>
        /// properties picks the flag: true queues PropertyDescriptorChanged and false queues Reset.
        /// With force set, the background thread is started or pulsed so it raises the event later.
        /// Without it, SignalChanged raises the event now. When nobody listens and notifications
        /// are not suspended, nothing is recorded.
        /// </summary>
        private void InternalSignalChanged(bool force, bool properties)
        {
            // While notifications are suspended the flag is still accumulated, so EndLoadData can
            // push one combined event through.
            if (!suspendNotification)
            {
                lock (signalThreadLock)
                {
                    if (listChanged != null)
                    {
                        pendingUpdate |= properties ? UpdateTypeEnum.Properties : UpdateTypeEnum.Reset;

                        if (force)
                        {
                            // start our thread
                            if (signalThread == null)
                            {
                                // The thread is created only once. Later forced calls just pulse
                                // the lock to wake the thread from its Monitor.Wait.
                                signalThread = new Thread(SignalThread);
                                signalThread.Name = "Context = Quest.FastData.FastTable; Method = SignalThread";
                                signalThread.IsBackground = true;
                                signalThread.Priority = ThreadPriority.BelowNormal;
                                signalThread.Start();
                            }
                            // A pulse sent while the thread is in its sleep loop reaches no waiter
                            // and is lost. The flag is already set in pendingUpdate, though, and
                            // the thread checks it before waiting again.
                            Monitor.Pulse(signalThreadLock);
                        }
                        else SignalChanged();
                    }
                }
            }
            // we're suppressing events, holduppdate so when we finish we can push the update through
            else lock (signalThreadLock) pendingUpdate |= properties ? UpdateTypeEnum.Properties : UpdateTypeEnum.Reset;
        }

        /// <summary>
        /// This is the thread we startup when we want to sequester
        /// the change signal on a background thread. This allows us
        /// to be less intrusive on quick changes when we have a ui 
        /// hooked.
        /// </summary>
        private void SignalThread()
        {
            // Each cycle waits, raises any pending update outside the lock, then waits up to 10
            // seconds for a pulse. The wait runs min(max(Count*Columns.Count/50000, 5), 100) steps
            // of 100 ms, so between 0.5 s and 10 s; for example 100000 rows with 10 columns give
            // 20 steps, which is 2 s. The thread exits when the 10-second wait times out or when
            // the listener delegate becomes null.
            try
            {
                var lastCount = 0;
                while (true)
                {
                    // wait for 5 seconds if not loading jump out
                    for (var i = Math.Min(Math.Max(Count * Columns.Count / 50000, 5), 100); i > 0; i--)
                    {
                        // The first time the row count goes from under 100 to over 100, the delay
                        // ends early, so a filling grid shows its first rows quickly instead of
                        // waiting out the whole delay.
                        if (lastCount < 100 && Count > 100)
                        {
                            lastCount = Count;
                            break;
                        }
                        lock (signalThreadLock)
                        {
                            if (listChanged == null)
                                break;
                        }
                        // general sleep
                        Thread.Sleep(100);
                    }

                    bool signal;
                    lock (signalThreadLock)
                    {
                        if (listChanged == null)
                        {
                            signalThread = null;
                            break;
                        }
                        // The decision is made under the lock and the event is raised after it is
                        // released, because handlers may take the currentRows lock while writers
                        // hold currentRows and then want signalThreadLock.
                        signal = pendingUpdate != UpdateTypeEnum.Nothing && !suspendNotification;
                    }
                    // raise outside the lock, handlers may need the row lock
                    if (signal)
                        SignalChanged();

                    lock (signalThreadLock)
                    {
                        // a change signalled while we raised the last one has pulsed nobody, go round again
                        if (pendingUpdate != UpdateTypeEnum.Nothing && !suspendNotification)
                            continue;
                        // wait for a set amount of time, 
                        if (!Monitor.Wait(signalThreadLock, 10000))
                        {
                            // No pulse arrived within 10 seconds, so the thread ends. The next
                            // forced signal will create a new one.
                            signalThread = null;
                            // if nothing happens kill the thread
                            break;
                        }
                        if (listChanged == null)
                        {
                            signalThread = null;
                            break;
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            {
                // Dispose aborts this thread while holding signalThreadLock. Exiting the monitor
                // is attempted in case the abort landed while this thread owned it, and the
                // exception thrown when it did not is swallowed.
                try
                {
                    Monitor.Exit(signalThreadLock);
                }
                catch (SynchronizationLockException) {}
                // eat exceptions we're getting killed
            }
            catch (Exception error)
            {
                // Any other failure is written to the console and the thread ends.
                Console.WriteLine(@"Exception updating table");
                Console.WriteLine(@"{0}: {1}", error.GetType().FullName, error.Message);
            }
        }
        #endregion

        /// <summary>
        /// index is a column position. If that column is the sort column, a probe row holding key
        /// in that slot is binary searched, and any negative result becomes -1. Otherwise rows are
        /// scanned in order with Equals, where a null key matches a null cell. Equals is strict
        /// about type, so an int key does not match a long cell holding the same number.
        /// </summary>
        private int Find(int index, object key)
        {
            lock (currentRows)
            {
                // do a quick binary search if we can
                if (sortProperty != null && sortProperty.index == index)
                {
                    var data = new object[columns.Count];
                    data[index] = key;
                    // TableComparer casts the cells to IComparable, so the key must be comparable
                    // with the stored values of that column.
                    index = currentRows.BinarySearch(data, new TableComparer(index, sortDirection));
                    if (index >= 0)
                        return index;
                    return -1;
                }

                // yeah have to do this the ugly way.
                var row = currentRows.Find(data => data[index] != null ? data[index].Equals(key) : key == null);
                if (row != null)
                    return currentRows.IndexOf(row);
            }
            return -1;
        }

        /// <summary>
        /// Reshapes every row array when a column is inserted or removed, so that slot i keeps
        /// matching column i. It throws when there are unaccepted changes or deletions, because
        /// their snapshots would no longer line up. The only exception is a
        /// PropertyDescriptorChanged notice, which does not move slots. The cached descriptors are
        /// dropped first so that GetItemProperties rebuilds them.
        /// </summary>
        private void columns_ListChanged(object sender, ListChangedEventArgs e)
        {
            lock (currentRows)
            {
                propertyDescriptor = null;
                if (deletedRows.Count > 0 || originalRows.Count > 0)
                {
                    if (e.ListChangedType != ListChangedType.PropertyDescriptorChanged)
                        throw new InvalidOperationException("Can't change columns with unaccepted changes");
                }
                switch (e.ListChangedType)
                {
                    case ListChangedType.ItemAdded:
                        {
                            // Each row is copied into a new array of the new width, with a null
                            // gap at NewIndex. For example, [a, b] with a column added at index 1
                            // becomes [a, null, b]. The old row has count-1 slots, which is why
                            // the second loop stops at count-1. A sort column at or after the new
                            // position moves one place right.
                            var count = columns.Count;
                            for (var i = 0; i < currentRows.Count; i++)
                            {
                                var data = currentRows[i];
                                var newData = new object[count];
                                for (var j = 0; j < e.NewIndex; j++)
                                    newData[j] = data[j];
                                for (var j = e.NewIndex; j < count - 1; j++)
                                    newData[j + 1] = data[j];
                                currentRows[i] = newData;

                                // Edit entries still point at the old array, so each matching
                                // entry is repointed to the new array. Its snapshot is widened the
                                // same way, and the struct copy is written back into the list.
                                if (editingRows != null)
                                {
                                    for (var j = 0; j < editingRows.Count; j++)
                                    {
                                        var chdata = editingRows[j];
                                        if (chdata.Data == data)
                                        {
                                            chdata.Data = newData;
                                            data = chdata.OriginalData;
                                            newData = new object[count];
                                            for (var k = 0; k < e.NewIndex; k++)
                                                newData[k] = data[k];
                                            for (var k = e.NewIndex; k < count - 1; k++)
                                                newData[k + 1] = data[k];
                                            chdata.OriginalData = newData;
                                            editingRows[j] = chdata;
                                        }
                                    }
                                    // done
                                }
                                // RowMoved hands the replacement array to listeners that identify
                                // rows by array reference.
                                OnRowChanged(new FastRowChangedArgs(FastRowChangedArgs.RowOperation.RowMoved, newData, data));
                            }

                            // fix the sort index
                            if (sortProperty != null && sortProperty.index >= e.NewIndex)
                                sortProperty.index++;

                            break;
                        }
                    case ListChangedType.ItemDeleted:
                        {
                            // Slots after NewIndex are first shifted left inside the old array,
                            // and then the first count slots are copied into a new array. For
                            // example, [a, b, c] with column 1 removed becomes [a, c, c] in place
                            // and then [a, c].
                            var count = columns.Count;
                            for (var i = 0; i < currentRows.Count; i++)
                            {
                                var data = currentRows[i];
                                for (var j = e.NewIndex + 1; j <= count; j++)
                                    data[j - 1] = data[j];
                                var newData = new object[count];
                                Array.Copy(data, newData, count);
                                currentRows[i] = newData;

                                if (editingRows != null)
                                {
                                    for (var j = 0; j < editingRows.Count; j++)
                                    {
                                        var chdata = editingRows[j];
                                        if (chdata.Data == data)
                                        {
                                            chdata.Data = newData;
                                            var original = chdata.OriginalData;
                                            // have to update the original row as well
                                            for (var k = e.NewIndex + 1; k <= count; k++)
                                                original[k - 1] = original[k];
                                            chdata.OriginalData = new object[count];
                                            Array.Copy(original, chdata.OriginalData, count);
                                            editingRows[j] = chdata;
                                        }
                                    }
                                }
                                OnRowChanged(new FastRowChangedArgs(FastRowChangedArgs.RowOperation.RowMoved, newData, data));
                            }

                            // fix the sort index, make sure we've got the right one
                            if (sortProperty != null)
                            {
                                // A sort column after the removed one moves one place left. If the
                                // sort column itself was removed, sorting is switched off.
                                if (sortProperty.index > e.NewIndex)
                                    sortProperty.index--;
                                else if (sortProperty.index == e.NewIndex)
                                    sortProperty = null;
                            }
                            break;
                        }
                    case ListChangedType.Reset:
                        sortProperty = null;
                        OnRowChanged(new FastRowChangedArgs(FastRowChangedArgs.RowOperation.Reset));
                        break;
                }

                // Column types or count may have changed, so the per-column serializers are
                // rebuilt on next use.
                serializers = null;

                // Forced, with the properties flag, so bound controls receive
                // PropertyDescriptorChanged from the signal thread.
                InternalSignalChanged(true, true);
            }
        }

        /// <summary>
        /// We use this function to push out changed notifications to any consumer
        /// we've got hooked.
        /// </summary>
        private void InternalListChanged()
        {
            // instantly null the update, it'll be reset by every call that might change anything
            var update = pendingUpdate;
            // The flags are taken and cleared before any handler runs, so changes made by a
            // handler set fresh flags instead of being lost. When both flags are set, Reset is
            // raised before PropertyDescriptorChanged.
            pendingUpdate = UpdateTypeEnum.Nothing;

            // we've got a pending data change
            if ((update & UpdateTypeEnum.Reset) == UpdateTypeEnum.Reset && listChanged != null)
                listChanged(this, new ListChangedEventArgs(ListChangedType.Reset, -1));

            if ((update & UpdateTypeEnum.Properties) == UpdateTypeEnum.Properties && listChanged != null)
                listChanged(this, new ListChangedEventArgs(ListChangedType.PropertyDescriptorChanged, -1));
        }

        /// <summary>
        /// Subscribing pulls every spooled chunk back into memory and turns spooling off for good.
        /// A chunk reloaded from disk is made of new array instances, and RowChanged listeners
        /// track rows by array reference.
        /// </summary>
        public event FastRowChangedHandler RowChanged
        {
            add
            {
                lock (currentRows)
                {
                    rowChanged += value;
                    currentRows.DontSpool();
                }
            }
            remove
            {
                lock (currentRows)
                    rowChanged -= value;
            }
        }

        internal void OnRowChanged(FastRowChangedArgs args)
        {
            if (rowChanged != null)
                rowChanged(this, args);
        }

        /// <summary>
        /// When a form exists and the caller is off its thread, the update is marshalled with
        /// BeginInvoke to the first open form. While an earlier BeginInvoke is still queued, the
        /// call is skipped, and its flags stay in pendingUpdate for the queued call to pick up. On
        /// the UI thread, or with no form, the event is raised directly.
        /// </summary>
        public void SignalChanged()
        {
            // grab the handle to our currently created form if we have one
            // changes usually happen on the main thread, so they run at threading issues
            // we need to be on the proper thread when receiving events
            if ((Application.OpenForms.Count > 0) && Application.OpenForms[0].Created &&
                Application.OpenForms[0].InvokeRequired)
            {
                if (changeSignal == null || changeSignal.IsCompleted)
                    changeSignal = Application.OpenForms[0].BeginInvoke(
                        (MethodInvoker) InternalListChanged);
            }
            else
                InternalListChanged();
        }

        /// <summary>
        /// The selection can return its row list directly. When it returns null, each current row
        /// is tested with RowIncluded.
        /// </summary>
        internal List<object[]> FindRows(IFastViewSelection selection)
        {
            lock (currentRows)
            {
                var included = selection.RowsIncluded(this);
                if (included == null)
                {
                    included = new List<object[]>();
                    foreach (var row in currentRows)
                    {
                        if (selection.RowIncluded(this, row))
                            included.Add(row);
                    }
                }
                return included;
            }
        }

        // Adds an index to the columns. Returns true if an index was added otherwise we already had one.
        public bool AddIndex(FastColumn column)
        {
            // Indexes are reference counted per column position. A second request for the same
            // column only adds a reference and returns false.
            int index = columns.IndexOf(column);
            foreach (FastIndex i in indexes)
            {
                if (i.IndexColumn == index)
                {
                    i.AddReference();
                    return false;
                }
            }
            FastIndex fastIndex = new FastIndex(this, index);
            fastIndex.AddReference();
            indexes.Add(fastIndex);
            return true;
        }

        // Removes an index on the columns. Returns true if an index was removed.
        public bool RemoveIndex(FastColumn column)
        {
            // The index leaves the list only when RemoveReference reports that it should.
            // Otherwise the method returns false and the index stays.
            int index = columns.IndexOf(column);
            foreach (FastIndex i in indexes)
            {
                if (i.IndexColumn == index)
                {
                    if (!i.RemoveReference()) break;
                    indexes.Remove(i);
                    return true;
                }
            }
            return false;
        }

        public FastIndex GetColumnIndex(FastColumn column)
        {
            int index = Columns.IndexOf(column);
            foreach (FastIndex i in indexes)
            {
                if (i.IndexColumn == index)
                    return i;
            }
            return null;
        }

        /// <summary>
        /// Static, so it is shared by every table in the process. The default is the "G" format
        /// string.
        /// </summary>
        public static string DateTimeFormat
        {
            get { return dateTimeFormat; }
            set { dateTimeFormat = value; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static string dateTimeFormat = "G";

        // we need to override all these function in order to provide a no spool
        // clone and a clone that retains our serialization optimized data
        // if we just copy th rows we can't serialize back at the other end
        // since the ColumnList won't serialize correctly by default (size changes)
        // so we clone our columns and go on.

        public FastTable() : this(false)
        {
        }

        /// <summary>
        /// Only currentRows receives the table, which lets it spool to a temporary file.
        /// deletedRows always stays in memory. Making currentRows the SyncRoot of the columns means
        /// column changes and row changes share one lock.
        /// </summary>
        public FastTable(bool spoolToDisk)
        {
            deletedRows = new RowCollection((FastTable) null);
            currentRows = new RowCollection(spoolToDisk ? this : null);
            // original rows is affected by the current rows
            // have to make sure we use synchroized access good for muli-threading access
            // this will prevent us from deadlocking
            originalRows = new OriginalRowsCollection(this);
            columns = new FastColumnCollection();
            columns.SyncRoot = currentRows;
            columns.ListChanged += columns_ListChanged;
        }

        /// <summary>
        /// Reads the layout written by SaveToStream: an Int32 length, that many bytes of
        /// BinaryFormatter column data, a Boolean spooling flag, and then the rows. The reader does
        /// not close the caller's stream.
        /// </summary>
        public FastTable(Stream stream)
        {
            // we serialized our data to so we can reconstitute
            // columns are serialized because they're important
            // .NET serialization REALLY slow though and the data doesn't compress.
            var formatter = new BinaryFormatter { Binder = new FastDataBinder() };
            using (BinaryReader reader = new UnclosedBinaryReader(stream))
            {
                // read count for column state object
                var length = reader.ReadInt32();

                // we have to read all our data since we don't know the size of the column state beforehand.
                var mem = new MemoryStream(reader.ReadBytes(length));
                // Columns must exist before the rows are read, because DeserializeRow uses the
                // serializers built from them. Until currentRows exists, the collection is its own
                // SyncRoot.
                columns = (FastColumnCollection) formatter.Deserialize(mem);
                columns.SyncRoot = columns;

                // columns aren't serialized correctly because of resizing issues
                deletedRows = new RowCollection((FastTable) null);
                currentRows = new RowCollection(reader, this, reader.ReadBoolean());
                originalRows = new OriginalRowsCollection(this);

                columns.SyncRoot = currentRows;
                columns.ListChanged += columns_ListChanged;
            }
        }

        /// <summary>
        /// Registers the table with a designer container so its Site can supply TableName.
        /// </summary>
        public FastTable(IContainer parent) : this()
        {
            parent.Add(this);
        }

        /// <summary>
        /// Columns and rows are copied from the DataTable. Rows go in as their raw ItemArray, with
        /// no conversion and no change record, so they start as current. The column handler is
        /// attached last, so adding the columns here does not trigger row reshaping.
        /// </summary>
        public FastTable(DataTable table)
        {
            deletedRows = new RowCollection((FastTable) null);
            currentRows = new RowCollection((FastTable) null);
            originalRows = new OriginalRowsCollection(this);

            TableName = table.TableName;

            columns = new FastColumnCollection();
            columns.SyncRoot = currentRows;

            foreach (DataColumn column in table.Columns)
                columns.Add(new FastColumn(column));

            foreach (DictionaryEntry entry in table.ExtendedProperties)
                extendedProperties[entry.Key] = entry.Value;

            foreach (DataRow row in table.Rows)
                currentRows.Add(row.ItemArray);

            columns.ListChanged += columns_ListChanged;
        }

        public FastSet FastSet { get { return fastSet; } }

        [NonSerialized]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private FastSet fastSet;

        /// <summary>
        /// A table can belong to only one FastSet. Assigning a second one throws, but assigning
        /// null always succeeds.
        /// </summary>
        internal void SetToadSet(FastSet value)
        {
            if(value != null && fastSet != null)
                throw new FastDataException("Tried to assign FastSet to a table that already had one assigned.");
            fastSet = value;
        }

        /// <summary>
        /// Once the table is sited in a container, the site name is the table name.
        /// </summary>
        public string TableName
        {
            get { return Site == null ? tableName : Site.Name; }
            set { if (Site == null) tableName = value; else Site.Name = value; }
        }

        /// <summary>
        /// Sets wether or not we'll convert on row add or initialization operations
        /// This allows us to automaticall call convert on the write types for a particular record
        /// when manipulated at design time.
        /// </summary>
        public bool ConvertAdded { get { return convertAdded; } set { convertAdded = value; } }

        /// <summary>
        /// Builds a new collection on every call by scanning the FastSet's relations for those
        /// whose parent is this table. Without a set, the collection is empty. The IRelationList
        /// members below call this for each request.
        /// </summary>
        public FastRelationCollection ChildRelations
        {
            get
            {
                var ret = new FastRelationCollection();
                if (fastSet != null)
                {
                    foreach (FastRelation relation in fastSet.Relations)
                    {
                        if (relation.ParentTable == this)
                            ret.Add(relation);
                    }
                }
                return ret;
            }
        }

        public FastRelationCollection ParentRelations
        {
            get
            {
                var ret = new FastRelationCollection();
                if (fastSet != null)
                {
                    foreach (FastRelation relation in fastSet.Relations)
                    {
                        if (relation.ChildTable == this)
                            ret.Add(relation);
                    }
                }
                return ret;
            }
        }

        /// <summary>
        /// This function is used to remove all unapproved
        /// changes from the table. Any modified rows will
        /// revert to their original values, deleted rows will
        /// be restored and new rows will be removed.
        /// </summary>
        public void RejectChanges()
        {
            // Deleted rows are appended back at the end rather than at their old positions. Added
            // rows are removed. Modified rows get their snapshot values copied back into the same
            // array, so every reference to the row stays valid. After the logs are cleared, any
            // sort is applied again and a Reset is raised directly on the calling thread.
            if (HasChanges)
            {
                lock (currentRows)
                {
                    // restore deleted rows
                    currentRows.AddRange(deletedRows);

                    // revert values
                    foreach (var data in originalRows)
                    {
                        if (data.OriginalData == null)
                            currentRows.Remove(data.Data);
                        else
                        {
                            for (var i = 0; i < data.OriginalData.Length; i++)
                                data.Data[i] = data.OriginalData[i];
                        }
                    }

                    deletedRows.Clear();
                    originalRows.Clear();

                    if (sortProperty != null)
                        ((IBindingList) this).ApplySort(sortProperty, sortDirection);

                    OnRowChanged(new FastRowChangedArgs(FastRowChangedArgs.RowOperation.Reset));
                    pendingUpdate |= UpdateTypeEnum.Reset;
                    InternalListChanged();
                }
            }
        }

        /// <summary>
        /// This function is used to mark all changes as accepted
        /// It moves all modified, added, rows into current and 
        /// clears all deleted rows
        /// </summary>
        public void AcceptChanges()
        {
            // Rows stay as they are; only the deletion, change and edit records are dropped, so
            // every row becomes current.
            lock (currentRows)
            {
                deletedRows.Clear();
                originalRows.Clear();
                if (editingRows != null)
                    editingRows.Clear();
            }
        }

        /// <summary>
        /// A deleted row is simply forgotten. For a logged row the record is removed. If that row
        /// is also being edited, its edit snapshot is replaced with the current values, so a later
        /// EndEdit compares against what was just accepted. The loop ends right after Remove
        /// because a List cannot be enumerated further once it has been changed.
        /// </summary>
        internal void AcceptChanges(object[] row)
        {
            lock (currentRows)
            {
                if (deletedRows.Remove(row))
                    return;
                foreach (var data in originalRows)
                {
                    if (data.Data != row)
                        continue;
                    originalRows.Remove(data);
                    if (editingRows != null)
                    {
                        foreach (var drv in editingRows)
                        {
                            if (drv.Data == row)
                            {
                                var newData = new object[row.Length];
                                row.CopyTo(newData, 0);
                                editingRows.Remove(drv);
                                editingRows.Add(new ChangedData(newData, row, drv.Added));
                                break;
                            }
                        }
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// A deleted row goes back at the end of currentRows. A logged row is either removed, if it
        /// was added, or restored in place from its snapshot. A row with no record is left
        /// untouched.
        /// </summary>
        internal void RejectChanges(object[] row)
        {
            lock (currentRows)
            {
                if (deletedRows.Contains(row))
                {
                    currentRows.Add(row);
                    deletedRows.Remove(row);
                    return;
                }

                // no changes don't do anything
                foreach (var data in originalRows)
                {
                    if (data.Data != row) continue;
                    if (data.OriginalData == null)
                        currentRows.Remove(data.Data);
                    else
                    {
                        for (var i = 0; i < data.OriginalData.Length; i++)
                            data.Data[i] = data.OriginalData[i];
                    }
                    originalRows.Remove(data);
                    break;
                }
            }
        }

        /// <summary>
        /// Rows that are only inside an unfinished edit do not count.
        /// </summary>
        public bool HasChanges
        {
            get
            {
                lock (currentRows)
                    return !((deletedRows.Count + originalRows.Count) == 0);
            }
        }

        /// <summary>
        /// Goes through IList.Add, so conversion, change logging, sorted placement and notification
        /// all apply. With sorting on, the returned index is the sorted position.
        /// </summary>
        public FastRow AddRowEmpty()
        {
            lock (currentRows)
            {
                var count = ((IList) this).Add(new object[Columns.Count]);
                return currentRows.GetFastRow(this, count);
            }
        }

        IFastRow IFastTable.AddRowEmpty()
        {
            return AddRowEmpty();
        }

        public FastRow AddRow(object[] data)
        {
            lock (currentRows)
            {
                var count = ((IList) this).Add(data);
                return currentRows.GetFastRow(this, count);
            }
        }

        IFastRow IFastTable.AddRow(object[] data)
        {
            return AddRow(data);
        }

        /// <summary>
        /// No nesting count is kept: one EndLoadData resumes notifications and signals straight
        /// away.
        /// </summary>
        public void BeginLoadData()
        {
            suspendNotification = true;
        }

        public void EndLoadData()
        {
            suspendNotification = false;
            SignalChanged();
        }

        /// <summary>
        /// Deleted rows are loaded with their values as original data and then marked deleted with
        /// DataRow.Delete. Added rows are loaded with no original data, and modified rows with both
        /// versions. AllowDBNull is switched on for every column so that partial rows can load.
        /// </summary>
        public DataTable GetChanges(IFastConversion conversion)
        {
            var table = conversion.CreateDataTable(this);
            table.BeginLoadData();
            foreach (DataColumn column in table.Columns)
                column.AllowDBNull = true;
            lock (currentRows)
            {
                // add deleted rows
                foreach (object[] row in deletedRows)
                {
                    var dt = conversion.LoadDataRow(table, this, row, null);
                    dt.Delete();
                }

                // add all changed rows
                foreach (var row in originalRows)
                {
                    if (row.OriginalData == null)
                        conversion.LoadDataRow(table, this, null, row.Data);
                    else
                        conversion.LoadDataRow(table, this, row.OriginalData, row.Data);
                }

                // set some extended properties for the table
                foreach (DictionaryEntry entry in extendedProperties)
                    table.ExtendedProperties[entry.Key] = entry.Value;
            }

            table.EndLoadData();
            return table;
        }

        /// <summary>
        /// Returns only rows logged with a null snapshot, meaning rows added since the last accept.
        /// </summary>
        public List<FastRow> GetRowsForInsert()
        {
            var ret = new List<FastRow>();
            foreach (var data in originalRows)
            {
                if (data.OriginalData == null)
                    ret.Add(new FastRow(this, data.Data));
            }
            return ret;
        }

        /// <summary>
        /// Logged rows come first, then deleted rows wrapped with the deleted flag.
        /// </summary>
        public List<FastRow> GetChanges()
        {
            var ret = new List<FastRow>();
            lock (currentRows)
            {
                // add all changed rows
                foreach (var row in originalRows)
                    ret.Add(new FastRow(this, row.Data));

                // add deleted rows
                foreach (var data in deletedRows)
                    ret.Add(new FastRow(true, this, data));
            }
            return ret;
        }

        /// <summary>
        /// Step total for the progress task: one step per deleted, logged and current row.
        /// </summary>
        internal int ConvertSteps()
        {
            lock (currentRows)
                return deletedRows.Count + originalRows.Count + currentRows.Count;
        }

        /// <summary>
        /// A progress and cancel token for GetDataTable. Cancel only sets a flag, which the export
        /// checks after each row.
        /// </summary>
        internal sealed class ConvertBackgroundTask : IFastTask
        {
            private int finishedSteps;
            private readonly int totalSteps;
            private bool cancelled;

            public ConvertBackgroundTask(int totalSteps)
            {
                this.totalSteps = totalSteps;
            }

            public bool Cancelled { get { return cancelled; } }

            public string Description
            {
                get { return Resources.ConvertingTable; }
            }

            public bool CanCancel
            {
                get { return true; }
            }

            public int TotalSteps
            {
                get { return totalSteps; }
            }

            public bool Processing
            {
                get { return true; }
            }

            public int FinishedSteps
            {
                get { return finishedSteps; }
                set { finishedSteps = value; }
            }

            public void Cancel()
            {
                cancelled = true;
            }
        }

        //Extracts all changed rows out of the table in a format that can be returned to MSSQL
        public DataTable GetDataTable(IFastConversion conversion, ref IFastTask task, FastDataTaskStartedHandled started)
        {
            // Same as the full overload, with no filter, so every row is exported.
            return GetDataTable(conversion, ref task, started, null);
        }

        //Extracts all changed rows out of the table in a format that can be returned to MSSQL
        public DataTable GetDataTable(IFastConversion conversion, ref IFastTask task, FastDataTaskStartedHandled started, Func<object[], FastRowState, bool> filterPredicate)
        {
            // Exports deleted rows, then logged rows, then unchanged rows, so each row appears
            // exactly once with its state. When a filter is given, it decides for each row and
            // state whether the row is loaded. A task that is already a ConvertBackgroundTask is
            // reused; otherwise one is created and handed to started. Cancelling makes the method
            // return null.
            if (conversion == null)
                conversion = new DefaultFastConversion();

            var table = conversion.CreateDataTable(this);
            table.TableName = TableName;
            table.BeginLoadData();
            IDisposable eventHandlerDisposable = null;
            try
            {
                lock (currentRows)
                {
                    var convert = task as ConvertBackgroundTask;
                    if (convert == null)
                    {
                        convert = new ConvertBackgroundTask(ConvertSteps());
                        task = convert;
                        if (started != null)
                            eventHandlerDisposable = started(this, convert);
                    }
                    // we only want to do the deleted rows and the while loop once
                    foreach (var row in deletedRows)
                    {
                        if (filterPredicate == null || filterPredicate(row, FastRowState.Deleted))
                        {
                            var dt = conversion.LoadDataRow(table, this, row, null);
                            dt.Delete();
                        }
                        convert.FinishedSteps++;
                        if (convert.Cancelled)
                            return null;
                    }

                    RowCollection newRows;
                    if (originalRows.Count > 0)
                    {
                        // A copy of the row list, holding the same array references, is built so
                        // that logged rows can be removed from it without touching the table. Rows
                        // left in it are the unchanged ones.
                        newRows = new RowCollection(currentRows);
                        foreach (var row in originalRows)
                        {
                            if (row.OriginalData == null)
                            {
                                newRows.Remove(row.Data);
                                if (filterPredicate == null || filterPredicate(row.Data, FastRowState.Added))
                                    conversion.LoadDataRow(table, this, null, row.Data);
                                convert.FinishedSteps++;
                            }
                            else
                            {
                                newRows.Remove(row.Data);
                                // An entry that has a snapshot but carries the Added flag is still
                                // exported as Added.
                                var rowState = row.Added ? FastRowState.Added : FastRowState.Modified;
                                if (filterPredicate == null || filterPredicate(row.Data, rowState))
                                    conversion.LoadDataRow(table, this, row.OriginalData, row.Data);
                                convert.FinishedSteps++;
                            }
                            convert.FinishedSteps++;
                            if (convert.Cancelled)
                                return null;
                        }
                    }
                    else
                    {
                        // add all changed rows
                        // it's more optimal not to recopy all our data
                        newRows = currentRows;
                    }

                    foreach (var row in newRows)
                    {
                        if (filterPredicate == null || filterPredicate(row, FastRowState.Current))
                            conversion.LoadDataRow(table, this, row, null);
                        convert.FinishedSteps++;
                        if (convert.Cancelled)
                            return null;
                    }

                    // set some extended properties for the table
                    foreach (DictionaryEntry entry in extendedProperties)
                        table.ExtendedProperties[entry.Key] = entry.Value;
                }
                table.EndLoadData();
            }
            finally
            {
                if (eventHandlerDisposable != null)
                    eventHandlerDisposable.Dispose();
            }

            return table;
        }

        public DataTable GetDataTable(IFastConversion conversion)
        {
            IFastTask task = null;
            return GetDataTable(conversion, ref task, null);
        }

        /// <summary>
        /// Layout: Int32 length of the serialized columns, the column bytes, a Boolean telling
        /// whether currentRows spools, and then the rows as written by RowCollection.SaveToStream.
        /// The constructor that takes a Stream reads exactly this.
        /// </summary>
        public void SaveToStream(Stream stream)
        {
            var formatter = new BinaryFormatter();
            var mem = new MemoryStream();
            formatter.Serialize(mem, columns);
            // don't close the stream
            using (BinaryWriter writer = new UnclosedBinaryWriter(stream))
            {
                // get data from the memory stream
                var data = mem.ToArray();
                // The length prefix lets the reader take exactly the column bytes before
                // BinaryFormatter sees them.
                writer.Write(data.Length);
                writer.Write(data);

                lock (currentRows)
                {
                    writer.Write(currentRows.Spooling);
                    currentRows.SaveToStream(writer, this);
                }

                // UnclosedBinaryWriter.Close flushes and detaches, leaving the caller's stream
                // open.
                writer.Close();
            }
        }

        /// <summary>
        /// Removes all data from the table including any row change information
        /// it's the same as creating a brand new table with the same name.
        /// </summary>
        public void Clear()
        {
            // Columns are kept. Notification happens after the lock is released, and only when
            // something was cleared and a ListChanged handler exists.
            bool notify = false;
            lock (currentRows)
            {
                if ((originalRows.Count + currentRows.Count + deletedRows.Count) != 0 || editingRows != null)
                {
                    originalRows.Clear();
                    currentRows.Clear();
                    deletedRows.Clear();
                    if (editingRows != null)
                        editingRows = null;
                    notify = true;
                }
            }
            // do signalling afterwards to reduce lock time
            if (notify && listChanged != null)
            {
                OnRowChanged(new FastRowChangedArgs(FastRowChangedArgs.RowOperation.Reset));
                pendingUpdate |= UpdateTypeEnum.Reset;
                SignalChanged();
            }
        }

        public FastColumnCollection Columns { get { return columns; } }

        /// <summary>
        /// A new wrapper is created on each access.
        /// </summary>
        public FastRowCollection Rows { get { return new FastRowCollection(false, this); } }

        IFastRowCollection IFastTable.Rows { get { return Rows; } }

        /// <summary>
        /// One line per current row, using FastRow.ToString for the formatting.
        /// </summary>
        public string ToCsv()
        {
            var ret = new StringBuilder();
            foreach (var row in Rows)
                ret.AppendLine(row.ToString());
            return ret.ToString();
        }

        /// <summary>
        /// Accepts a FastRow or a raw row array and tests by reference. Any other value becomes
        /// null and is searched for as such.
        /// </summary>
        bool IList.Contains(object value)
        {
            object[] row;
            var r = value as FastRow;
            if (r != null)
                row = r.ItemArray;
            else
                row = value as object[];
            lock (currentRows)
                return currentRows.Contains(row);
        }

        void IList.Clear()
        {
            Clear();
        }

        int IList.IndexOf(object value)
        {
            object[] row;
            var r = value as FastRow;
            if (r != null)
                row = r.ItemArray;
            else
                row = value as object[];
            lock (currentRows)
                return currentRows.IndexOf(row);
        }

        /// <summary>
        /// The caller chooses the position, so sorting is switched off. The row is always logged as
        /// added.
        /// </summary>
        void IList.Insert(int index, object value)
        {
            lock (currentRows)
            {
                // no support for inserting with sorting
                var row = (object[]) value;

                if (convertAdded)
                    row = ConvertRow(row);
                currentRows.Insert(index, row);
                originalRows.Add(new ChangedData(null, row));
                sortProperty = null;

                OnRowChanged(new FastRowChangedArgs(FastRowChangedArgs.RowOperation.RowAdd, row));

                InternalSignalChanged(false, false);
            }
        }

        /// <summary>
        /// On the UI thread, or with no open form, an exact ItemDeleted is raised. Off the UI
        /// thread it falls back to a Reset through InternalSignalChanged. When notifications are
        /// suspended or nobody listens, a Reset flag is left pending.
        /// </summary>
        void IList.Remove(object value)
        {
            object[] current;
            var r = value as FastRow;
            if (r != null)
                current = r.ItemArray;
            else
                current = value as object[];
            int index;
            lock (currentRows)
            {
                index = currentRows.IndexOf(current);
                if (index >= 0)
                    RemoveAt(index);
            }
            if (listChanged != null && !suspendNotification)
            {
                if ((Application.OpenForms.Count > 0) && Application.OpenForms[0].Created &&
                    Application.OpenForms[0].InvokeRequired)
                    InternalSignalChanged(false, false);
                else
                    listChanged(this, new ListChangedEventArgs(ListChangedType.ItemDeleted, index, index));
            }
            else pendingUpdate |= UpdateTypeEnum.Reset;
        }

        /// <summary>
        /// The same notification rules as IList.Remove, without its suspension check.
        /// </summary>
        void IList.RemoveAt(int index)
        {
            lock (currentRows)
                RemoveAt(index);
            if (listChanged != null)
            {
                if ((Application.OpenForms.Count > 0) && Application.OpenForms[0].Created &&
                    Application.OpenForms[0].InvokeRequired)
                    InternalSignalChanged(false, false);
                else
                    listChanged(this, new ListChangedEventArgs(ListChangedType.ItemDeleted, index, index));
            }
        }

        /// <summary>
        /// The caller must hold the currentRows lock. An unlogged row goes to deletedRows as it is.
        /// A modified row goes in as its snapshot, so exports show the values before the edit. A
        /// row added since the last accept has a null snapshot and leaves no deletion record.
        /// </summary>
        private void RemoveAt(int index)
        {
            var current = currentRows[index];

            // remove up front
            currentRows.RemoveAt(index);

            // see if we've got a modified set and move it there
            var deleted = current;
            foreach (var data in originalRows)
            {
                if (data.Data == current)
                {
                    // a new row was never stored, a modified one is deleted with its original values
                    deleted = data.OriginalData;
                    originalRows.Remove(data);
                    break;
                }
            }

            // we should be at the end
            if (deleted != null)
                deletedRows.Add(deleted);
            OnRowChanged(new FastRowChangedArgs(FastRowChangedArgs.RowOperation.RowRemoved, current));
        }

        /// <summary>
        /// When a FastRow cannot be produced, a forced refresh is queued so that a bound control
        /// asking for a stale index reloads, and the error is rethrown.
        /// </summary>
        object IList.this[int index]
        {
            get
            {
                // return a FastRow object
                lock (currentRows)
                {
                    try
                    {
                        return currentRows.GetFastRow(this, index);
                    }
                    catch (FastDataException)
                    {
                        // signal change if we've failed
                        InternalSignalChanged(true, false);
                        throw;
                    }
                }
            }
            set
            {
                // NO SUPPORT
                throw new NotSupportedException(@"You can't set a row through the IList interface of the FastTable");
            }
        }

        bool IList.IsReadOnly { get { return false; } }

        bool IList.IsFixedSize { get { return false; } }

        /// <summary>
        /// Lets outside code lock the same object the table uses internally.
        /// </summary>
        object ICollection.SyncRoot { get { return currentRows; } }

        bool ICollection.IsSynchronized { get { return true; } }

        // data object that keeps track of track row we've change
        private struct ChangedData
        {
            // added and not updated
            public readonly bool Added;

            // original data values for any manipulations
            public object[] OriginalData;

            // data changed
            public object[] Data;

            /// <summary>
            /// Being a struct, an entry read from a list or a foreach is a copy, so changes must be
            /// written back by index, as columns_ListChanged does. List.Remove finds entries by
            /// field equality, which compares the arrays by reference.
            /// </summary>
            public ChangedData(object[] originalData, object[] data)
            {
                OriginalData = originalData;
                Data = data;
                Added = false;
            }

            public ChangedData(object[] originalData, object[] data, bool added)
            {
                OriginalData = originalData;
                Data = data;
                Added = added;
            }
        }

        /// <summary>
        /// Items are FastRow wrappers, not raw arrays.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            lock (currentRows)
            {
                return new TableEnumerator(this, currentRows);
            }
        }

        /// <summary>
        /// A FastRow[] target receives FastRow wrappers; any other array receives the raw row
        /// arrays.
        /// </summary>
        void ICollection.CopyTo(Array array, int index)
        {
            lock (currentRows)
            {
                if (typeof (FastRow[]) == array.GetType())
                {
                    for (var i = 0; i < currentRows.Count; i++)
                        array.SetValue(currentRows.GetFastRow(this, i), i + index);
                }
                else
                {
                    for (var i = 0; i < currentRows.Count; i++)
                        array.SetValue(currentRows[i], i + index);
                }
            }
        }

        /// <summary>
        /// The main add path. It converts the row if ConvertAdded is set, fires RowAdd and signals
        /// without forcing. It logs the row as added unless the row is already in editingRows, as
        /// it is after AddNew, in which case EndEdit records it later. With a sort, the insertion
        /// point is binary searched: adding 4 to ascending [1, 3, 5] gives ~2, which is -3, and
        /// flips back to index 2, so the list becomes [1, 3, 4, 5].
        /// </summary>
        int IList.Add(object value)
        {
            lock (currentRows)
            {
                object[] added;
                var r = value as FastRow;
                if (r != null)
                    added = r.ItemArray;
                else
                    added = value as object[];

                if (convertAdded)
                    added = ConvertRow(added);

                // no sort insert
                if (sortProperty == null)
                {
                    // so we don't calculate the index
                    currentRows.Add(added);
                    OnRowChanged(new FastRowChangedArgs(FastRowChangedArgs.RowOperation.RowAdd, added));

                    // see if we're editing the row currently
                    if (editingRows != null)
                    {
                        // The row came from AddNew and its addition will be logged by EndEdit, or
                        // dropped by CancelEdit.
                        foreach (var data in editingRows)
                        {
                            if (data.Data == added)
                                return currentRows.Count - 1;
                        }
                    }

                    InternalSignalChanged(false, false);

                    // if we sorting we've got to use IndexOf instead, it's slower but does the job
                    originalRows.Add(new ChangedData(null, added));
                    return currentRows.Count - 1;
                }

                // sort insert
                var index = currentRows.BinarySearch(added,
                                                     new TableComparer(sortProperty.index,
                                                                       sortDirection));
                // we got not found but a real index
                if (index < 0)
                    index = ~index;

                currentRows.Insert(index, added);
                OnRowChanged(new FastRowChangedArgs(FastRowChangedArgs.RowOperation.RowAdd, added));

                InternalSignalChanged(false, false);

                // see if we're editing the row currently
                if (editingRows != null)
                {
                    foreach (var data in editingRows)
                    {
                        if (data.Data == added)
                            return index;
                    }
                }

                // if we sorting we've got to use IndexOf instead, it's slower but does the job
                originalRows.Add(new ChangedData(null, added));
                return index;
            }
        }

        /// <summary>
        /// This function is used to "add" a row to the table in a 
        /// truly unsafe manner. It does this by bypassing the row 
        /// snapshot.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public int AddRowAccepted(params object[] data)
        {
            // Adds a row without a change record, so it counts as current and never shows up in
            // GetChanges or as Added in exports. Notification is forced through the background
            // thread to suit bulk loads. If anything fails, a Reset is fired before the error is
            // rethrown, so that listeners resync.
            lock (currentRows)
            {
                if (convertAdded)
                    data = ConvertRow(data);
                try
                {
                    // no sort insert
                    if (sortProperty == null)
                    {
                        // so we don't calculate the index
                        currentRows.Add(data);
                        OnRowChanged(new FastRowChangedArgs(FastRowChangedArgs.RowOperation.RowAddAccepted, data));
                        InternalSignalChanged(true, false);
                        return currentRows.Count - 1;
                    }

                    // sort insert
                    var index = currentRows.BinarySearch(data,
                                                         new TableComparer(sortProperty.index,
                                                                           sortDirection));
                    // we got not found but a real index
                    if (index < 0)
                        index = ~index;
                    currentRows.Insert(index, data);
                    OnRowChanged(new FastRowChangedArgs(FastRowChangedArgs.RowOperation.RowAddAccepted, data));
                    InternalSignalChanged(true, false);
                    return index;
                }
                catch
                {
                    OnRowChanged(new FastRowChangedArgs(FastRowChangedArgs.RowOperation.Reset));
                    InternalSignalChanged(true, false);
                    throw;
                }
            }
        }

        /// <summary>
        /// This function resets the table to it's empty state and 
        /// removes any columns that are currently there
        /// </summary>
        public void Reset()
        {
            // Logs are cleared before the columns, so any column notification raised by
            // columns.Clear finds no unaccepted changes and does not throw.
            lock (currentRows)
            {
                currentRows.Clear();
                deletedRows.Clear();
                originalRows.Clear();
                columns.Clear();
                OnRowChanged(new FastRowChangedArgs(FastRowChangedArgs.RowOperation.Reset));
                sortProperty = null;
                sortDirection = ListSortDirection.Ascending;
            }
        }

        public Hashtable ExtendedProperties { get { return extendedProperties; } }

        public int TableIndex
        {
            get { return tableIndex; }
            set { tableIndex = value; }
        }

        public int Count
        {
            get
            {
                lock (currentRows)
                    return currentRows.Count;
            }
        }

        string ITypedList.GetListName(PropertyDescriptor[] listAccessors)
        {
            if ((listAccessors != null) && (listAccessors.Length > 0))
            {
                var list = listAccessors[0] as TableProperty;
                if (list != null)
                    return list.Name;
            }
            return default(string);
        }

        /// <summary>
        /// The descriptors are built once and cached until a column change nulls them.
        /// listAccessors is not used.
        /// </summary>
        PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            lock (currentRows)
            {
                if (propertyDescriptor == null)
                {
                    var temp = new PropertyDescriptor[columns.Count];
                    for (var i = 0; i < temp.Length; i++)
                        temp[i] = new TableProperty(columns[i].ColumnName, columns[i].Caption, i, this);

                    propertyDescriptor = new PropertyDescriptorCollection(temp);
                }
            }
            return propertyDescriptor;
        }

        /// <summary>
        /// a treatment class for making the protected properites available 
        /// without having to subclass the view.
        /// </summary>
        private sealed class TableProperty : PropertyDescriptor
        {
            /// <summary>
            /// Mutable because columns_ListChanged shifts it when columns are inserted or removed
            /// before it.
            /// </summary>
            public int index;
            public readonly string caption;
            public readonly FastTable table;

            public TableProperty(string name, string caption, int index, FastTable table) :
                base(SanitizeName(name, index), null)
            {
                this.index = index;
                this.table = table;
                this.caption = caption;
            }

            /// <summary>
            /// A name that is empty or contains a dot is replaced with a dot and the column
            /// position; for example, "a.b" in column 3 becomes ".3". DisplayName still shows the
            /// caption.
            /// </summary>
            private static string SanitizeName(string name, int index)
            {
                if (name.Contains(".") || name.Length == 0)
                    return "." + index;
                else
                    return name;
            }

            public override string DisplayName { get { return caption; } }

            public override bool CanResetValue(object component) { return true; }

            public override object GetValue(object component)
            {
                return ((FastRow) component)[index];
            }

            public override void ResetValue(object component)
            {
                ((FastRow) component).RejectChanges();
            }

            /// <summary>
            /// Converts the value to the column type first. If the row is inside an edit, the edit
            /// snapshot already exists and RowUpdated waits for EndEdit. Otherwise the existing log
            /// snapshot is reused, or a new snapshot is logged, before the cell is written, so the
            /// original values are captured before they change. RowUpdated then carries that
            /// snapshot.
            /// </summary>
            public override void SetValue(object component, object value)
            {
                lock (table.currentRows)
                {
                    var row = (FastRow) component;
                    value = ConvertValue(table.Columns[index], value);
                    // need to save if we've changed things
                    var data = row.ItemArray;
                    object[] original = null;
                    bool found = false, notify = true;
                    if (table.editingRows != null)
                    {
                        // find out if we're editing
                        foreach (var chdata in table.editingRows)
                        {
                            if (data == chdata.Data)
                            {
                                found = true;
                                // notification happens at the end of the edit operation rather than each change
                                notify = false;
                                break;
                            }
                        }
                    }

                    // changes already cached, so notify only
                    if (!found)
                    {
                        foreach (var chdata in table.originalRows)
                        {
                            if (data == chdata.Data)
                            {
                                // copy in case we modify the same cell multiple times
                                found = true;
                                original = chdata.OriginalData;
                                break;
                            }
                        }
                    }

                    // create new change data
                    if (!found)
                    {
                        var newData = new object[data.Length];
                        data.CopyTo(newData, 0);
                        table.originalRows.Add(new ChangedData(newData, data));
                        original = newData;
                    }

                    data[index] = value;

                    if (notify)
                        table.OnRowChanged(new FastRowChangedArgs(FastRowChangedArgs.RowOperation.RowUpdated, data,
                                                                  original));
                }
            }

            public override bool ShouldSerializeValue(object component) { return false; }

            public override Type ComponentType { get { return typeof (FastTable); } }

            public override bool IsReadOnly { get { return table.columns[index].ReadOnly; } }

            public override Type PropertyType { get { return table.columns[index].DataType; } }
        }

        #region IBindingList Members

        /// <summary>
        /// BeginEdit with added set runs before Add, so Add sees the edit entry and leaves the
        /// addition for EndEdit to log, or for CancelEdit to undo. The finally block always clears
        /// suspendNotification, which also ends any BeginLoadData in progress.
        /// </summary>
        object IBindingList.AddNew()
        {
            var root = new object[columns.Count];
            try
            {
                var ret = new FastRow(false, this, root);
                BeginEdit(ret, true);
                ((IList) this).Add(root);
                return ret;
            }
            finally
            {
                suspendNotification = false;
            }
        }

        bool IBindingList.AllowNew { get { return true; } }

        bool IBindingList.AllowEdit { get { return true; } }

        bool IBindingList.AllowRemove { get { return true; } }

        bool IBindingList.SupportsChangeNotification { get { return true; } }

        bool IBindingList.SupportsSearching { get { return true; } }

        bool IBindingList.SupportsSorting { get { return true; } }

        // Adds an PropertyDescriptor to the indexes used for searching.
        void IBindingList.AddIndex(PropertyDescriptor property)
        {
            // Only descriptors created by this table are accepted; any other descriptor fails the
            // cast.
            var col = (TableProperty) property;
            AddIndex(columns[col.index]);
        }

        /// <summary>
        /// Sorts the rows in place and forces a refresh. RemoveSort later keeps this order.
        /// </summary>
        void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            lock (currentRows)
            {
                sortProperty = (TableProperty) property;
                sortDirection = direction;
                currentRows.Sort(new TableComparer(sortProperty.index, direction));
                InternalSignalChanged(true, false);
            }
        }

        int IBindingList.Find(PropertyDescriptor property, object key)
        {
            return Find(((TableProperty) property).index, key);
        }

        void IBindingList.RemoveIndex(PropertyDescriptor property)
        {
            var col = (TableProperty) property;
            RemoveIndex(columns[col.index]);
        }

        void IBindingList.RemoveSort()
        {
            sortProperty = null;
        }

        #region Nested type: TableComparer

        /// <summary>
        /// unified table comparer for the table
        /// </summary>
        private sealed class TableComparer : IComparer<object[]>
        {
            /// <summary>
            /// Compares a single column. Descending order is produced by swapping the operands
            /// rather than negating the result.
            /// </summary>
            private readonly int column;
            private readonly ListSortDirection direction;

            public TableComparer(int column, ListSortDirection direction)
            {
                this.column = column;
                this.direction = direction;
            }

            public int Compare(object[] x, object[] y)
            {
                if (direction == ListSortDirection.Ascending)
                    return ((IComparable) x[column]).CompareTo(y[column]);
                else
                    return ((IComparable) y[column]).CompareTo(x[column]);
            }
        }

        #endregion

        public bool IsSorted { get { return sortProperty != null; } }

        PropertyDescriptor IBindingList.SortProperty { get { return sortProperty; } }

        /// <summary>
        /// Removing the last handler pulses every waiter, so the signal thread wakes up, sees no
        /// listener and exits.
        /// </summary>
        public event ListChangedEventHandler ListChanged
        {
            add
            {
                lock (signalThreadLock)
                    listChanged += value;
            }
            remove
            {
                lock (signalThreadLock)
                {
                    listChanged -= value;
                    // if we've got no listeners let the thread know
                    if (listChanged == null)
                        Monitor.PulseAll(signalThreadLock);
                }
            }
        }

        #endregion

        #region IBindingList/ITypeList Extended members

        // supports sorting/filtering without needing to cast to
        // FastTable

        public int Find(FastColumn column, object key)
        {
            // A column that is not in the table gives position -1 to Find.
            return Find(columns.IndexOf(column), key);
        }

        public int Find(string name, object key)
        {
            return Find(columns.IndexOf(name), key);
        }

        /// <summary>
        /// Find takes the same lock again; Monitor locks allow this on one thread, so the index
        /// stays valid for GetFastRow.
        /// </summary>
        public FastRow FindFirstRow(FastColumn column, object key)
        {
            lock (currentRows)
            {
                var index = Find(columns.IndexOf(column), key);
                if (index >= 0)
                    return currentRows.GetFastRow(this, index);
            }
            return null;
        }

        public FastRow FindFirstRow(string name, object key)
        {
            lock (currentRows)
            {
                var index = Find(columns.IndexOf(name), key);
                if (index >= 0)
                    return currentRows.GetFastRow(this, index);
            }
            return null;
        }

        /// <summary>
        /// Setting a column sorts by it in the current direction, and a column from another table
        /// throws. Setting null switches sorting off but leaves the rows in their present order.
        /// </summary>
        public FastColumn SortColumn
        {
            get
            {
                if (sortProperty != null)
                    return columns[sortProperty.index];
                return null;
            }
            set
            {
                if (value != null)
                {
                    var column = columns.IndexOf(value);
                    if (column >= 0)
                        ((IBindingList) this).ApplySort(
                            new TableProperty(columns[column].ColumnName, value.Caption, column, this), sortDirection);
                    // errorish
                    else
                        throw new IndexOutOfRangeException(@"Column not in table");
                }
                else
                    sortProperty = null;
            }
        }

        // gets/sets the direction of the sort column
        public ListSortDirection SortDirection
        {
            // Changing the direction re-sorts only when a sort column is set and the direction
            // actually differs.
            get { return sortDirection; }
            set
            {
                if (sortProperty != null && sortDirection != value)
                    ((IBindingList) this).ApplySort(sortProperty, value);
                else
                    sortDirection = value;
            }
        }

        #endregion

        /// <summary>
        /// This function is used to make an independant copy of a data column
        /// we were subclassing the column originally, but got into serious trouble
        /// with the designer trying to get updated information on read-only properties
        /// </summary>
        /// <param name="column"></param>
        /// <returns></returns>
        public static DataColumn CloneColumn(DataColumn column)
        {
            // Builds a new DataColumn that belongs to no table, copying the properties set below
            // and the extended properties.
            var col = new DataColumn(column.ColumnName, column.DataType);
            col.Caption = column.Caption;
            col.AllowDBNull = column.AllowDBNull;
            col.DefaultValue = column.DefaultValue;
            col.Unique = column.Unique;
            foreach (DictionaryEntry entry in column.ExtendedProperties)
                col.ExtendedProperties[entry.Key] = entry.Value;
            col.MaxLength = column.MaxLength;
            return col;
        }

        #region IDisposable Members

        /// <summary>
        /// Handlers are cleared and the signal thread is aborted under its lock. Disposing the row
        /// collections closes any spool file.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // A table left unbuilt by a file that failed to load has nothing to release, nor the lock.
            if (signalThreadLock == null)
                return;
            lock (signalThreadLock)
            {
                listChanged = null;
                rowChanged = null;
                if (signalThread != null)
                    signalThread.Abort();
                signalThread = null;
            }
            if (currentRows != null)
            {
                lock (currentRows)
                {
                    currentRows.Dispose();
                    if (deletedRows != null)
                        deletedRows.Dispose();
                    if (columns != null)
                        columns.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #endregion

        #region ISerializable Members

        /// <summary>
        /// Cached serializers are optional in the data. Columns come next because rows depend on
        /// them. currentRows must be loaded before originalRows, because change records refer to
        /// current rows by position. These rows are loaded in memory, without spooling.
        /// </summary>
        public FastTable(SerializationInfo info, StreamingContext context)
        {
            try
            {
                // 10x speedup when serializing, serializer information (probaby avoids all reflection)
                serializers = (FastSerialize[]) info.GetValue("serializers", typeof (FastSerialize[]));
            }
            catch (SerializationException)
            {
                // old file format or cross platform invalid serialization
            }

            columns = (FastColumnCollection) info.GetValue("columns", typeof (FastColumnCollection));
            columns.SyncRoot = columns;

            currentRows = new RowCollection(this, (byte[]) info.GetValue("currentRows", typeof (byte[])));

            columns.SyncRoot = currentRows;

            deletedRows = new RowCollection(this, (byte[]) info.GetValue("deletedRows", typeof (byte[])));
            originalRows = new OriginalRowsCollection(this, (byte[]) info.GetValue("originalRows", typeof (byte[])));

            // sorting
            var col = info.GetInt32("sortColumn");
            // -1 means the table was not sorted.
            if (col >= 0)
                sortProperty = new TableProperty(columns[col].ColumnName, columns[col].Caption, col, this);
            sortDirection = (ListSortDirection) info.GetValue("sortDirection", typeof (ListSortDirection));

            tableIndex = info.GetInt32("index");
            TableName = info.GetString("tableName");

            extendedProperties = (Hashtable) info.GetValue("extendedProperties", typeof (Hashtable));

            columns.ListChanged += columns_ListChanged;
        }

        /// <summary>
        /// Field names must match those read by the deserializing constructor. Extended properties
        /// are filtered: an entry is kept only when its key type is [Serializable] and its value is
        /// null, or is not a delegate, has a [Serializable] type and, if enumerable, contains only
        /// [Serializable] or null elements.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            lock (currentRows)
            {
                info.AddValue("serializers", Serializers);

                info.AddValue("columns", columns);
                info.AddValue("currentRows", currentRows.SerializeCollection(this));
                info.AddValue("originalRows", originalRows.GetObjectData());
                info.AddValue("deletedRows", deletedRows.SerializeCollection(this));

                if (sortProperty != null)
                    info.AddValue("sortColumn", sortProperty.index);
                else
                    info.AddValue("sortColumn", -1);
                info.AddValue("sortDirection", sortDirection);

                info.AddValue("index", tableIndex);
                info.AddValue("tableName", TableName);

                // we can't transfer themes OR random properites across since they're not usually serializable
                // we'll tweak them to reattach when we get around to setting the extended properties back up
                var serialize = new Hashtable();
                // Iterates over a copy of the entries rather than the Hashtable itself.
                var copy = new DictionaryEntry[extendedProperties.Count];
                extendedProperties.CopyTo(copy, 0);
                foreach (var entry in copy)
                {
                    // Not SERIALIZABLE (?)
                    var attributes = entry.Key.GetType().GetCustomAttributes(typeof (SerializableAttribute), false);
                    if (attributes != null && attributes.Length > 0)
                    {
                        // we don't want to serialize data up front if we know it can't be deserialized at the end
                        if (entry.Value != null)
                        {
                            // delegates can't be deserialized to their original type
                            if (entry.Value is Delegate)
                                continue;

                            // not serializable
                            attributes = entry.Value.GetType().GetCustomAttributes(typeof (SerializableAttribute),
                                                                                   false);
                            if (attributes == null || attributes.Length <= 0)
                                continue;

                            var ie = entry.Value as IEnumerable;
                            if (ie != null)
                            {
                                var bad = false;
                                foreach (var sub in ie)
                                {
                                    if (sub != null)
                                    {
                                        // not serializable, note that we can't null this out because it could have been changed by reference
                                        attributes = sub.GetType().GetCustomAttributes(typeof (SerializableAttribute),
                                                                                       false);
                                        if (attributes == null || attributes.Length <= 0)
                                        {
                                            bad = true;
                                            break;
                                        }
                                    }
                                }
                                // not serializable, note that we can't null this out because it could have been changed by reference
                                if (bad)
                                    continue;
                            }
                        }
                        serialize.Add(entry.Key, entry.Value);
                    }
                }

                info.AddValue("extendedProperties", serialize);
            }
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Copies structure only: columns, extended properties, sort settings, name and table
        /// index. The copy has no rows, and its sort descriptor is rebuilt to point at the copy.
        /// </summary>
        public FastTable Clone(bool spool)
        {
            var ret = new FastTable(spool);

            // copy columns to build base table
            foreach (FastColumn column in Columns)
                ret.Columns.Add(new FastColumn(column));

            // copy all extended properties
            foreach (DictionaryEntry entry in extendedProperties)
                ret.extendedProperties[entry.Key] = entry.Value;

            // copy sorting
            if (sortProperty != null)
                ret.sortProperty = new TableProperty(columns[sortProperty.index].ColumnName, sortProperty.DisplayName,
                                                 sortProperty.index, ret);
            ret.sortDirection = sortDirection;
            ret.TableName = TableName;
            ret.tableIndex = tableIndex;

            return ret;
        }

        /// <summary>
        /// Same as Clone(false), so the copy never spools.
        /// </summary>
        public FastTable Clone()
        {
            return Clone(false);
        }

        IFastTable IFastTable.Clone()
        {
            return Clone();
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        // used to copy without spooling, used in special cases when we know all the rows are.
        // for instance, session diff, and index diff, where we duplicate a huge amount of rows.
        public FastTable Copy()
        {
            // Every row array is copied, but the cell values inside are shared. Change records are
            // rebuilt to point at the copied arrays by matching positions: a record for source row
            // 7 refers to copy row 7, because rows are appended in the same order. Each record
            // costs a linear IndexOf.
            var ret = Clone();

            // copy rows with original data
            foreach (var row in currentRows)
            {
                // note this function copy row TO dataRow
                var t = new object[row.Length];
                row.CopyTo(t, 0);
                ret.currentRows.Add(t);
            }

            // add in the original rows, preserving references back to the current rows
            foreach (var data in originalRows)
            {
                // note this function copy row TO dataRow
                object[] odata;
                if (data.OriginalData != null)
                {
                    odata = new object[data.OriginalData.Length];
                    data.OriginalData.CopyTo(odata, 0);
                }
                else
                    odata = null;

                ret.originalRows.Add(new ChangedData(odata, ret.currentRows[currentRows.IndexOf(data.Data)]));
            }

            // we can't recreate reference, by just copying the list, so we'll do it differently
            ret.originalRows = new OriginalRowsCollection(ret, ret.originalRows);

            // deleted rows
            foreach (var row in deletedRows)
            {
                // note this function copy row TO dataRow
                var t = new object[row.Length];
                row.CopyTo(t, 0);
                ret.deletedRows.Add(t);
            }

            return ret;
        }

        IFastTable IFastTable.Copy()
        {
            return Copy();
        }

        // takes the table contents and makes an independant but identical clone of this table
        // note that the user interface properties are preservered
        public void CloneTo(FastTable table)
        {
            // remove all entries
            table.Clear();

            // setup columns for the table
            table.Columns.Clear();
            // The Clear above emptied the change logs, so clearing the columns here cannot trip
            // the unaccepted-changes check in columns_ListChanged.
            foreach (FastColumn column in Columns)
                table.Columns.Add(new FastColumn(column));

            // copy all extended properties
            foreach (DictionaryEntry entry in extendedProperties)
                table.extendedProperties[entry.Key] = entry.Value;

            // copy sorting
            if (sortProperty != null)
                table.sortProperty = new TableProperty(columns[sortProperty.index].ColumnName, sortProperty.DisplayName,
                                                 sortProperty.index, table);
            table.sortDirection = sortDirection;
            table.TableName = TableName;
        }

        #endregion

        /// <summary>
        /// This function is used to duplicate a column for another table.
        /// </summary>
        /// <param name="sourceRow"></param>
        /// <param name="columnNames"></param>
        /// <returns></returns>
        public static FastTable CreateTable(FastRow sourceRow, Dictionary<string, string> columnNames)
        {
            // Keys of columnNames are source column names and values are captions for the copies.
            // The result holds one accepted row with those cells.
            var table = new FastTable();

            var data = new List<object>(columnNames.Count);

            foreach (var entry in columnNames)
            {
                var sourceColumn = sourceRow.Table.Columns[entry.Key];
                var column = new FastColumn(sourceColumn);
                column.Caption = entry.Value;
                table.Columns.Add(column);
                data.Add(sourceRow[entry.Key]);
            }

            table.AddRowAccepted(data.ToArray());

            return table;
        }

        string IRelationList.GetRelationName(int index, int relationIndex)
        {
            return ChildRelations[relationIndex].Name;
        }

        bool IRelationList.IsMasterRowEmpty(int index, int relationIndex)
        {
            return false;
        }

        /// <summary>
        /// Returns null for a negative index or one past Count.
        /// </summary>
        IList IRelationList.GetDetailList(int index, int relationIndex)
        {
            if (index < 0 || index > Count)
                return null;

            return ChildRelations[relationIndex].GetView(Rows[index]);
        }

        int IRelationList.RelationCount
        {
            get
            {
                return ChildRelations.Count;
            }
        }

        #region extra interface no listing defined in IList/ITypedList/IBindingList

        /// <summary>
        /// Pending notifications are flushed first, so bound controls hold current row positions
        /// before the edit starts. A second BeginEdit on the same row is ignored. The snapshot is
        /// copied so later cell writes do not alter it.
        /// </summary>
        internal void BeginEdit(FastRow row, bool added)
        {
            lock (currentRows)
            {
                // we've got to signal at this point otherwise our indices are goofed up
                lock (signalThreadLock)
                {
                    if (signalThread != null && pendingUpdate != UpdateTypeEnum.Nothing)
                        InternalSignalChanged(false, false);
                }

                // initialize the data for the column
                if (editingRows == null)
                    editingRows = new OriginalRowsCollection(this);

                // build the row recording object
                var data = row.ItemArray;

                // it's already start this edit, don't make the user life miserable
                foreach (var chdata in editingRows)
                {
                    if (chdata.Data == data)
                        return;
                }

                // new data for the new row, don't record the fact it's new or we'll trigger the new row
                // version on edit end operation
                var original = new object[data.Length];
                data.CopyTo(original, 0);
                editingRows.Add(new ChangedData(original, data, added));
            }
        }

        // Ends the pending change operation
        internal void EndEdit(FastRow row)
        {
            // The edit entry is removed first. An added row without a log record is logged as
            // added and fires RowAdd. Otherwise cells are compared with the snapshot, and the
            // first difference logs the edit entry (unless the row is already logged) and fires
            // RowUpdated. With snapshot [1, "a"] and current [1, "b"], the difference is found at
            // slot 1. If nothing differs, nothing is recorded.
            lock (currentRows)
            {
                // means we were already in changed list
                if (editingRows == null)
                    return;

                // find the edit data semi-quickly
                var data = row.ItemArray;
                foreach (var chdata in editingRows)
                {
                    if (chdata.Data == data)
                    {
                        // move data to the prime change list if we've actually changed anything
                        editingRows.Remove(chdata);

                        // null our edit list out if we don't have any data
                        if (editingRows.Count == 0)
                            editingRows = null;

                        var add = true;
                        foreach (var originalRow in originalRows)
                        {
                            if (originalRow.Data == data)
                            {
                                add = false;
                                break;
                            }
                        }

                        // a new row without a change record only needs recording
                        if (chdata.Added)
                        {
                            // if we don't already have a change record
                            if (add)
                            {
                                originalRows.Add(new ChangedData(null, chdata.Data));
                                OnRowChanged(new FastRowChangedArgs(FastRowChangedArgs.RowOperation.RowAdd, data));
                                break;
                            }
                        }

                        // see if any data is different
                        for (var i = 0; i < chdata.Data.Length; i++)
                        {
                            // A cell that became null, or a non-null cell that CompareValues finds
                            // unequal; CompareValues also reports a change when only one side is
                            // null.
                            if (chdata.Data[i] == null && chdata.OriginalData[i] != null ||
                                chdata.Data[i] != null && !CompareValues(chdata.Data[i], chdata.OriginalData[i]))
                            {
                                if (add)
                                    originalRows.Add(chdata);
                                OnRowChanged(new FastRowChangedArgs(FastRowChangedArgs.RowOperation.RowUpdated, data,
                                                                    chdata.OriginalData));
                                return;
                            }
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Both null compare equal and one null compares unequal. If Equals throws
        /// ArgumentOutOfRangeException, the values of each object's public Value property are
        /// compared instead.
        /// </summary>
        private static bool CompareValues(object o1, object o2)
        {
            try
            {
                if ((o1 == null) != (o2 == null))
                    return false;

                if (o1 == null) return true;
                return o1.Equals(o2);
            }
            catch (ArgumentOutOfRangeException)
            {
                return o1.GetType().GetProperty("Value").GetValue(o1, null).Equals(
                    o2.GetType().GetProperty("Value").GetValue(o2, null));
            }
        }

        // Rollsback the start of the edit
        internal void CancelEdit(FastRow row)
        {
            // An added row is removed from currentRows, and its ItemDeleted is raised after the
            // lock is released. A modified row gets its snapshot copied back into the same array.
            // EndLoadData then clears suspension and signals.
            ListChangedEventArgs change = null;
            lock (currentRows)
            {
                if (editingRows == null)
                    return;

                var data = row.ItemArray;
                foreach (var chdata in editingRows)
                {
                    if (chdata.Data == data)
                    {
                        editingRows.Remove(chdata);

                        // we actually originally copied the data into a new row
                        // so we have a direct reference to the data
                        // we also need to remove the row, since it wasn't originally added
                        if (chdata.Added)
                        {
                            var index = currentRows.IndexOf(chdata.Data);
                            currentRows.RemoveAt(index);
                            change = new ListChangedEventArgs(ListChangedType.ItemDeleted, index, index);
                        }
                        else
                            chdata.OriginalData.CopyTo(chdata.Data, 0);
                        break;
                    }
                }
                // null our edit list out if we don't have any data
                if (editingRows.Count == 0)
                    editingRows = null;
                EndLoadData();
            }
            if (change != null && listChanged != null)
                listChanged(this, change);
        }

        /// <summary>
        /// Maps the row to its position and asks the relation list for the detail view.
        /// </summary>
        internal IList GetDetailList(FastRow row, int index)
        {
            var val = currentRows.IndexOf(row.ItemArray);
            return ((IRelationList) this).GetDetailList(val, index);
        }

        #endregion

        public override string ToString()
        {
            return TableName;
        }

        /// <summary>
        /// This function forcibly removes all spool files
        /// made by FastTables. If you remove the temp files
        /// in your scripts you should make a system call to this
        /// function AFTER you've removed all the tables you've 
        /// made.
        /// </summary>
        public static void CleanupSpool()
        {
            // Closes and deletes every spool file that any table has opened.
            RowCollection.CleanupSpool();
        }

        /// <summary>
        /// Compares the columns and current rows of two tables.
        /// </summary>
        public bool Equals(FastTable other)
        {
            // Checks row counts, then column definitions, then each current row's values in order.
            // Change logs and deleted rows are not compared.
            lock (currentRows)
            {
                lock (other.currentRows)
                {
                    if (other.currentRows.Count != currentRows.Count)
                        return false;
                    if (other.columns.Count != columns.Count)
                        return false;

                    for (var i = 0; i < columns.Count; i++)
                    {
                        if (!CompareColumns(columns[i], other.columns[i]))
                            return false;
                    }

                    var mine = currentRows.GetEnumerator();
                    var theirs = other.currentRows.GetEnumerator();
                    mine.Reset();
                    theirs.Reset();
                    while (mine.MoveNext() && theirs.MoveNext())
                    {
                        if (!CompareRows(mine.Current, theirs.Current))
                            return false;
                    }
                    return true;
                }
            }
        }

        /// <summary>
        /// Compares only the column properties listed here.
        /// </summary>
        private static bool CompareColumns(FastColumn column, FastColumn other)
        {
            return column.AllowDBNull == other.AllowDBNull && column.Caption == other.Caption &&
                   column.ColumnName == other.ColumnName && column.DataType == other.DataType &&
                   column.MaxLength == other.MaxLength && column.ReadOnly == other.ReadOnly &&
                   column.Unique == other.Unique;
        }

        private static bool CompareRows(object[] current, object[] objects)
        {
            for (var i = 0; i < current.Length; i++)
            {
                if (!CompareValues(current[i], objects[i]))
                    return false;
            }
            return true;
        }

        // wraps the row enumerators so they hand out FastRow objects
        private sealed class TableEnumerator : IEnumerator
        {
            /// <summary>
            /// Wraps a row enumerator so it hands out FastRow objects.
            /// </summary>
            private readonly FastTable table;
            private readonly IEnumerator listEnum;
            private readonly RowCollection.RowCollectionEnumerator rowEnum;

            /// <summary>
            /// When the source is a RowCollection, its enumerator's current chunk array is passed
            /// along with each row.
            /// </summary>
            public TableEnumerator(FastTable table, IEnumerable list)
            {
                this.table = table;
                listEnum = list.GetEnumerator();
                rowEnum = listEnum as RowCollection.RowCollectionEnumerator;
            }

            public bool MoveNext()
            {
                return listEnum.MoveNext();
            }

            public void Reset()
            {
                listEnum.Reset();
            }

            /// <summary>
            /// The row is read before CurrentChunkData, because C# evaluates arguments left to
            /// right, and reading Current is what loads chunkData.
            /// </summary>
            public object Current
            {
                get
                {
                    if (rowEnum != null)
                        return new FastRow(table, (object[]) listEnum.Current, rowEnum.CurrentChunkData);
                    return new FastRow(false, table, (object[]) listEnum.Current);
                }
            }
        }

        #region RowCollection

        /// <summary>
        /// A list of row arrays kept in chunks. Each chunk records the position of its first row,
        /// its length, and either a strong array or a WeakReference. The first chunk always stays
        /// in memory. When spooling is on, every later chunk is written to a temp file once it
        /// fills and is then held only weakly, so the garbage collector can drop it and
        /// DeserializeChunk can reload it. Callers must hold this collection's monitor, which the
        /// table's lock on currentRows provides.
        /// </summary>
        internal sealed class RowCollection : IList<object[]>, IList, IDisposable
        {
            /// <summary>
            /// Chunk capacity for Add and Sort. Insert can double a chunk beyond it, which is why
            /// lookups walk from the estimated chunk.
            /// </summary>
            private const int InitialChunkSize = 2048;
            private readonly List<Chunk> list = new List<Chunk>();
            /// <summary>
            /// Every open spool file across all collections, so that CleanupSpool can delete them.
            /// </summary>
            private static readonly List<FileStream> allSpools = new List<FileStream>();
            private int length;
            /// <summary>
            /// True while one thread reads from the spool with this monitor released. Other readers
            /// and writers wait on the monitor until it is cleared.
            /// </summary>
            private bool seeking;
            /// <summary>
            /// Set when a read moved the shared file position, so the next write seeks to the end
            /// first.
            /// </summary>
            private bool hasSeeked;

            private FileStream spooledData;
            private BinaryReader binaryReader;
            private BinaryWriter binaryWriter;
            private FastTable table;

            /// <summary>
            /// Strong reference to the chunk being filled, whose Chunk only holds a WeakReference.
            /// This keeps unwritten rows alive.
            /// </summary>
            private object[][] newChunkData;
            /// <summary>
            /// Set after the first disk-space check, so the user is asked at most once.
            /// </summary>
            private bool warnedSpace;

            /// <summary>
            /// Spooling lasts only while the table reference is set. DontSpool and RemoveSpooled
            /// clear it permanently.
            /// </summary>
            public bool Spooling { get { return table != null; } }

            /// <summary>
            /// Writes the row count and then each row, matching the constructor that takes a
            /// BinaryReader.
            /// </summary>
            public void SaveToStream(BinaryWriter writer, FastTable owningTable)
            {
                writer.Write(length);
                foreach (var data in this)
                    owningTable.SerializeRow(data, writer);
            }

            /// <summary>
            /// Every chunk is reloaded into memory and the file is deleted. The table reference is
            /// cleared in finally, so spooling stays off even if a reload throws.
            /// </summary>
            public void DontSpool()
            {
                try
                {
                    if (spooledData == null)
                        return;

                    // force deserialize back to local memory
                    foreach (var chunk in list)
                        chunk.RowData = DeserializeChunk(chunk);

                    // remove the file
                    CloseSpool();
                }
                finally
                {
                    // set this null so we won't ever create a new spool
                    table = null;
                }
            }

            private class DontSerializeException : Exception
            {
                public DontSerializeException()
                    : base()
                { }
            }

            /// <summary>
            /// Called with this monitor held. It waits while another thread is seeking, and returns
            /// early if that thread has already brought this chunk back. Otherwise it seeks to the
            /// chunk's first row if needed, releases the monitor while reading rows, and reacquires
            /// it at the end. Finally it clears seeking and pulses one waiter.
            /// </summary>
            private object[][] TemporaryDeserialize(Chunk chunk)
            {
                object[][] ret;

                while (seeking)
                {
                    // another thread is currently seeking, we need to wait then try again
                    Monitor.Wait(this);

                    // it may have finished deserializing the current chunk
                    var wref = chunk.RowData as WeakReference;
                    if (wref != null)
                        ret = wref.Target as object[][];
                    else
                        ret = chunk.RowData as object[][];
                    if (ret != null)
                        return ret;
                }

                // At least a full chunk's worth of slots, so later Adds or Inserts still have
                // room.
                ret = new object[Math.Max(InitialChunkSize, chunk.Length)][];

                if (chunk.SpoolIndex != binaryReader.BaseStream.Position)
                {
                    hasSeeked = true;
                    binaryReader.BaseStream.Seek(chunk.SpoolIndex, SeekOrigin.Begin);
                }
                var i = 0;
                var end = chunk.Length;
                seeking = true;
                Monitor.Exit(this);
                try
                {
                    while (i < end)
                    {
                        ret[i] = table.DeserializeRow(binaryReader);
                        i++;
                    }
                }
                finally
                {
                    Monitor.Enter(this);
                    while (i < chunk.Length)
                    {
                        ret[i] = table.DeserializeRow(binaryReader);
                        i++;
                    }
                    seeking = false;
                    Monitor.Pulse(this);
                }

                return ret;
            }

            // used to force a chunk to go back to memory
            private object[][] DeserializeChunk(Chunk chunk)
            {
                // A strong array is returned as it is. A live weak target is returned if it looks
                // complete; an array shorter than Length, or one whose last used slot is empty, is
                // topped up from the file. Otherwise the chunk is read from disk and kept only
                // through a WeakReference. The newest chunk is kept alive by newChunkData, so it
                // is found without a file read.
                var ret = chunk.RowData as object[][];
                if (ret != null)
                    return ret;

                var wref = chunk.RowData as WeakReference;
                if (wref != null)
                {
                    ret = wref.Target as object[][];
                    if (ret != null)
                    {
                        // partially restored data
                        if (chunk.Length > ret.Length || ret[chunk.Length - 1] == null)
                        {
                            var partial = TemporaryDeserialize(chunk);
                            if (ret.Length != partial.Length)
                            {
                                chunk.RowData = new WeakReference(partial);
                                return partial;
                            }
                            for (var i = 0; i < partial.Length && i < chunk.Length; i++)
                                if (ret[i] == null)
                                    ret[i] = partial[i];
                        }
                    }
                    if (ret != null)
                        return ret;
                }
                ret = TemporaryDeserialize(chunk);
                // no longer deserializing data let go of the ref
                if (ret != chunk.RowData)
                    chunk.RowData = new WeakReference(ret);
                return ret;
            }

            /// <summary>
            /// Opens the temp file on first use. Returns the offset at which this row starts, or -1
            /// when a column fails to serialize. A chunk's rows are written one after another, so
            /// only the first row's offset is stored in the chunk.
            /// </summary>
            private long SerializeRowData(object[] data)
            {
                if (spooledData == null)
                {
                    spooledData = new FileStream(Path.GetTempFileName(), FileMode.Open, FileAccess.ReadWrite,
                                                 FileShare.None, 65536, FileOptions.RandomAccess);
                    lock (allSpools)
                        allSpools.Add(spooledData);
                    binaryReader = new BinaryReader(spooledData);
                    binaryWriter = new BinaryWriter(spooledData);
                }
                long index;
                if (hasSeeked)
                {
                    index = spooledData.Seek(0, SeekOrigin.End);
                    hasSeeked = false;
                }
                else
                    index = spooledData.Position;

                if (!table.SerializeRow(data, binaryWriter))
                    return -1;
                return index;
            }

            /// <summary>
            /// Closing also deletes the file and removes it from the shared list.
            /// </summary>
            private void CloseSpool()
            {
                if (spooledData == null)
                    return;

                spooledData.Close();
                File.Delete(spooledData.Name);
                lock (allSpools)
                    allSpools.Remove(spooledData);
                spooledData = null;
            }

            public static void CleanupSpool()
            {
                lock (allSpools)
                {
                    foreach (var spool in allSpools)
                    {
                        spool.Close();
                        File.Delete(spool.Name);
                    }
                }
            }

            public RowCollection(FastTable table)
            {
                this.table = table;
            }

            /// <summary>
            /// Packs rows into full chunks. For example, 5000 rows give chunks of 2048, 2048 and
            /// 904 starting at 0, 2048 and 4096. When the count is an exact multiple of 2048, a
            /// final chunk of length 0 is left at the end. The result never spools.
            /// </summary>
            public RowCollection(IEnumerable<object[]> list)
            {
                // simply build the chunks as data comes in
                var chunk = new Chunk();
                chunk.RowData = new object[InitialChunkSize][];
                this.list.Add(chunk);

                var pos = 0;
                foreach (var data in list)
                {
                    ((object[][]) chunk.RowData)[pos] = data;
                    pos++;
                    if (pos == InitialChunkSize)
                    {
                        length += InitialChunkSize;
                        chunk.Length = pos;
                        pos = 0;
                        chunk = new Chunk();
                        chunk.RowData = new object[InitialChunkSize][];
                        chunk.FirstIndex = length;
                        this.list.Add(chunk);
                    }
                }
                // finally set the length
                chunk.Length = pos;
                length += pos;
            }

            /// <summary>
            /// Deletes the spool file if the collection was never disposed.
            /// </summary>
            ~RowCollection()
            {
                CloseSpool();
            }

            /// <summary>
            /// Reads rows from the buffer into in-memory chunks of up to 2048 until the buffer
            /// ends. The table is used only to deserialize, and no spooling is set up. An empty
            /// buffer produces no chunks.
            /// </summary>
            public RowCollection(FastTable table, byte[] data)
            {
                // don't need to unsubscribe this is just an internal stream
                using (var mem = new MemoryStream(data, false))
                {
                    var reader = new BinaryReader(mem);
                    while (mem.Position != data.Length)
                    {
                        var chunk = new Chunk();
                        chunk.FirstIndex = length;
                        chunk.SpoolIndex = mem.Position;
                        chunk.Length = InitialChunkSize;

                        var i = 0;
                        var inner = new object[Math.Max(InitialChunkSize, chunk.Length)][];
                        chunk.RowData = inner;
                        while (i < chunk.Length)
                        {
                            inner[i] = table.DeserializeRow(reader);
                            i++;

                            // only read all the rows we actually have, this block
                            // is too big
                            if (reader.BaseStream.Position == data.Length)
                            {
                                chunk.Length = i;
                                break;
                            }
                        }
                        list.Add(chunk);
                        length += chunk.Length;
                    }
                }
            }

            #region ISerializable Members

            // serializer constructor
            public RowCollection(BinaryReader reader, FastTable table, bool allowSpool)
            {
                // null table so we don't spool
                if (allowSpool)
                    this.table = table;
                // A row count prefix followed by that many rows, added one at a time. The table
                // always deserializes the rows, but spooling is enabled only when allowSpool is
                // set.
                var count = reader.ReadInt32();
                for (var i = 0; i < count; i++)
                {
                    // data is in order so we can just readd it
                    Add(table.DeserializeRow(reader));
                }
            }

            #endregion

            #region list management

            /// <summary>
            /// Writes rows back to back with no count prefix; the byte[] constructor reads until
            /// the buffer ends.
            /// </summary>
            internal byte[] SerializeCollection(FastTable serializeTable)
            {
                byte[] ret;
                BinaryWriter writer;
                using (var mem = new MemoryStream(1024))
                {
                    writer = new BinaryWriter(mem);
                    foreach (var data in this)
                        serializeTable.SerializeRow(data, writer);
                    ret = mem.ToArray();
                }
                return ret;
            }

            #endregion

            #region IList Members

            /// <summary>
            /// Searches by reference. A chunk whose weak target is gone is skipped without a
            /// reload, since a reload would produce new arrays that could never equal the caller's
            /// reference.
            /// </summary>
            public int IndexOf(object[] item)
            {
                foreach (var chunk in list)
                {
                    var data = chunk.RowData as object[][];
                    if (data == null)
                    {
                        var wref = chunk.RowData as WeakReference;
                        if (wref != null)
                            data = wref.Target as object[][];
                    }
                    if (data != null)
                    {
                        for (var i = 0; i < chunk.Length; i++)
                        {
                            if (data[i] == item)
                                return chunk.FirstIndex + i;
                        }
                    }
                }
                return -1;
            }

            /// <summary>
            /// The chunk is first guessed as index / 2048, clamped, and then walked back or
            /// forward, because chunks shrink on removal and grow on insert. A full chunk is copied
            /// into an array twice its size with a gap at the insert point. Every later chunk's
            /// FirstIndex moves up by one. For example, inserting at 100 into a full first chunk
            /// gives it 2049 rows and moves the next chunk's start from 2048 to 2049.
            /// </summary>
            public void Insert(int index, object[] item)
            {
                if (list.Count == 0)
                {
                    Add(item);
                    return;
                }
                var lookIndex = index / InitialChunkSize;
                // happens when we're inserted at the end
                if (lookIndex >= list.Count)
                    lookIndex = list.Count - 1;

                var chunk = list[lookIndex];

                // if we're an insert we can find the wrong chunk
                if (chunk.FirstIndex > index)
                {
                    do
                    {
                        chunk = list[--lookIndex];
                    } while (chunk.FirstIndex > index);
                }
                else if ((chunk.FirstIndex + chunk.Length) <= index && lookIndex + 1 < list.Count)
                {
                    do
                    {
                        chunk = list[++lookIndex];
                    } while ((chunk.FirstIndex + chunk.Length) <= index && lookIndex + 1 < list.Count);
                }

                // row data might not be set if it's a partial restore
                var data = chunk.RowData as object[][];
                if (data == null)
                    chunk.RowData = data = DeserializeChunk(chunk);

                // adjust for chunk first index
                index -= chunk.FirstIndex;

                // need to expand the chunk at this level, this chunk
                // is full
                if (chunk.Length == data.Length)
                {
                    var newData = new object[data.Length*2][];
                    // copy the elements less than the current element
                    if (index > 0)
                        Array.Copy(data, 0, newData, 0, index);
                    // copy all the elements greater than the current element
                    if (index < chunk.Length)
                        Array.Copy(data, index, newData, index + 1, chunk.Length - index);

                    // copy in the element we couldn't fit in the old array
                    newData[index] = item;
                    chunk.RowData = newData;
                }
                else
                {
                    for (var i = chunk.Length; i > index; i--)
                        data[i] = data[i - 1];
                    data[index] = item;
                }

                // fix the remaining chunk indexes
                lookIndex++;
                while (lookIndex < list.Count)
                {
                    list[lookIndex].FirstIndex++;
                    lookIndex++;
                }

                // increment size of tables
                chunk.Length++;
                length++;
            }

            /// <summary>
            /// Finds the chunk the same way as Insert, shifts its later rows down one slot, and
            /// drops the chunk when it becomes empty. The loop index is not advanced in that case,
            /// because the next chunk moves into the removed one's slot. Every later chunk's
            /// FirstIndex drops by one.
            /// </summary>
            public void RemoveAt(int index)
            {
                var lookIndex = index / InitialChunkSize;
                // happens when chunks have grown past their initial size
                if (lookIndex >= list.Count)
                    lookIndex = list.Count - 1;

                var chunk = list[lookIndex];

                // if we're an insert we can find the wrong chunk
                if (chunk.FirstIndex > index)
                {
                    do
                    {
                        chunk = list[--lookIndex];
                    } while (chunk.FirstIndex > index);
                }
                else if ((chunk.FirstIndex + chunk.Length) <= index)
                {
                    do
                    {
                        chunk = list[++lookIndex];
                    } while ((chunk.FirstIndex + chunk.Length) <= index);
                }

                // decrement length
                chunk.Length--;

                // row data might not be set if it's a partial restore
                var data = chunk.RowData as object[][];
                if (data == null)
                    chunk.RowData = data = DeserializeChunk(chunk);

                for (var i = index - chunk.FirstIndex; i < chunk.Length; i++)
                    data[i] = data[i + 1];

                // remove the chunk from the array early
                if (chunk.Length == 0)
                    list.Remove(chunk);
                // adjust indexes below
                else
                    lookIndex++;

                // adjust indexes above
                while (lookIndex < list.Count)
                {
                    list[lookIndex].FirstIndex--;
                    lookIndex++;
                }
                length--;
            }

            /// <summary>
            /// Hands FastRow the whole chunk array together with the row.
            /// </summary>
            public FastRow GetFastRow(FastTable fastTable, int index)
            {
                var idx = index/InitialChunkSize;
                if (idx >= list.Count)
                    idx = list.Count - 1;

                var chunk = list[idx];

                if (chunk.FirstIndex > index)
                {
                    do
                    {
                        chunk = list[--idx];
                    } while (chunk.FirstIndex > index);
                }
                else if ((chunk.FirstIndex + chunk.Length) <= index)
                {
                    do
                    {
                        chunk = list[++idx];
                    } while ((chunk.FirstIndex + chunk.Length) <= index);
                }

                var data = DeserializeChunk(chunk);

                return new FastRow(fastTable, data[index - chunk.FirstIndex], data);
            }

            /// <summary>
            /// After a read, the chunk is held strongly, so it will not be dropped and reloaded
            /// again.
            /// </summary>
            public object[] this[int index]
            {
                get
                {
                    var idx = index/InitialChunkSize;
                    if (idx >= list.Count)
                        idx = list.Count - 1;

                    var chunk = list[idx];

                    if (chunk.FirstIndex > index)
                    {
                        do
                        {
                            chunk = list[--idx];
                        } while (chunk.FirstIndex > index);
                    }
                    else if ((chunk.FirstIndex + chunk.Length) <= index)
                    {
                        do
                        {
                            chunk = list[++idx];
                        } while ((chunk.FirstIndex + chunk.Length) <= index);
                    }

                    var data = DeserializeChunk(chunk);
                    // let go of the cached data, but hold on to the strong ref
                    chunk.RowData = data;
                    return data[index - chunk.FirstIndex];
                }
                set
                {
                    var idx = index/InitialChunkSize;
                    if (idx >= list.Count)
                        idx = list.Count - 1;

                    var chunk = list[idx];

                    if (chunk.FirstIndex > index)
                    {
                        do
                        {
                            chunk = list[--idx];
                        } while (chunk.FirstIndex > index);
                    }
                    else if ((chunk.FirstIndex + chunk.Length) <= index)
                    {
                        do
                        {
                            chunk = list[++idx];
                        } while ((chunk.FirstIndex + chunk.Length) <= index);
                    }

                    // row data might not be set if it's a partial restore
                    var data = chunk.RowData as object[][];
                    if (data == null)
                        chunk.RowData = data = DeserializeChunk(chunk);

                    data[index - chunk.FirstIndex] = value;
                }
            }

            /// <summary>
            /// Without spooling, or while the first chunk is still filling, rows go into strong
            /// chunks of 2048. After that, the newest chunk is held weakly with newChunkData as its
            /// strong reference, and once it fills it is written to disk before a new one starts.
            /// For example, row 2048 starts chunk 1 without writing chunk 0, which stays in memory;
            /// row 4096 writes chunk 1 to the file and starts chunk 2.
            /// </summary>
            public void Add(object[] item)
            {
                if (table == null || length < InitialChunkSize)
                {
                    // simple case, spooling is disabled
                    // or we're initializing
                    Chunk chunk;
                    object[][] data;
                    if (list.Count == 0)
                    {
                        chunk = new Chunk();
                        chunk.RowData = data = new object[InitialChunkSize][];
                        list.Add(chunk);
                    }
                    else
                    {
                        chunk = list[list.Count - 1];
                        data = chunk.RowData as object[][];

                        // chunk is full
                        if (chunk.Length == data.Length)
                        {
                            chunk = new Chunk();
                            chunk.FirstIndex = length;
                            chunk.RowData = data = new object[InitialChunkSize][];
                            list.Add(chunk);
                        }
                    }
                    // initial pre-spool add
                    data[chunk.Length] = item;
                    chunk.Length++;
                    length++;
                    return;
                }
                try
                {
                    var chunk = list[list.Count - 1];
                    // may not have overflowed yet
                    if (chunk.Length != InitialChunkSize)
                    {
                        // Room remains in the chunk being filled; its array is the one behind
                        // newChunkData.
                        newChunkData[chunk.Length] = item;
                        chunk.Length++;
                        length++;
                        return;
                    }
                    // previous size chunk overflollow
                    // we're using spooling at this point
                    if (chunk.SpoolIndex < 0 && newChunkData != null && chunk.Length > 0)
                    {
                        // But do we have enough space?
                        CheckDiskSpace();
                        // Reading and writing share one FileStream, so writing waits until no
                        // reader is mid-chunk.
                        while (seeking)
                        {
                            // only one thread can use the binaryReader at any one time
                            // if we are using it, let it finish, some extra stuff might have changed though.
                            Monitor.Wait(this);
                        }

                        // If the first row cannot be written, or any later one fails, the chunk
                        // keeps its rows as a strong array, and whatever part was already written
                        // is never read back.
                        chunk.SpoolIndex = SerializeRowData(newChunkData[0]);
                        if (chunk.SpoolIndex >= 0)
                        {
                            for (var i = 1; i < chunk.Length; i++)
                            {
                                if (SerializeRowData(newChunkData[i]) < 0)
                                {
                                    // make sure we put it back to memory instead since we're in an infeasible state
                                    chunk.RowData = newChunkData;
                                    break;
                                }
                            }
                        }
                        else
                            chunk.RowData = newChunkData;
                    }

                    // now add, new chunk for the new data
                    chunk = new Chunk();
                    // The new chunk is held only weakly. newChunkData keeps its rows alive until
                    // the chunk is written out.
                    newChunkData = new object[InitialChunkSize][];
                    newChunkData[0] = item;
                    chunk.RowData = new WeakReference(newChunkData);
                    chunk.Length = 1;
                    chunk.FirstIndex = length;
                    chunk.SpoolIndex = -1;
                    list.Add(chunk);
                    length++;
                }
                catch (DontSerializeException)
                {
                    // if we can't serialize then we're creating a non spool table
                    // remove all spooling data so far and convert to a local table
                    DontSpool();
                    // Spooling is switched off and all chunks are brought back into memory, so the
                    // retried Add takes the in-memory path.
                    Add(item);
                }
                catch (LowOnDiskException)
                {
                    // The user declined to continue at low disk space, and the query is cancelled.
                    throw new FastDataException(true, "Cancelling query because of low disk space.");
                }
                catch (Exception error)
                {
                    // fail out if we've got too much data
                    // fail catastropically otherwise
                    if (spooledData != null)
                    {
                        // Chunks that only survive on disk are dropped, spooling stops, and the
                        // row is added again in memory. The error is reported only when rows were
                        // actually lost.
                        var lost = RemoveSpooled();
                        // just retry the add, since the spooled data has been removed
                        Add(item);

                        // throw the error so we can diagnose the problem
                        if (lost > 0)
                        {
                            throw new FastDataException(string.Format("Encountered problem with spooling data to disk.\r\nClosing result spool file.\r\n{0} rows lost from the current result.", lost), error);
                        }
                    }
                    else
                        throw;
                }
            }

            private class LowOnDiskException : Exception
            {
                public LowOnDiskException() : base()
                { }    
            }

            /// <summary>
            /// Checks the free space on the drive holding temp files once per collection. Below the
            /// fixed threshold, the user is asked whether to continue, and a No answer throws
            /// LowOnDiskException.
            /// </summary>
            private void CheckDiskSpace()
            {
                if (!warnedSpace)
                {
                    var tempPath = System.IO.Path.GetTempFileName();
                    var drive = new System.IO.DriveInfo(tempPath);
                    warnedSpace = true; // Only check once
                    if (drive.AvailableFreeSpace < 52428800L && (ConfirmDialog.ShowThisDialog(drive.AvailableFreeSpace / 1024d / 1024d) == DialogResult.No))
                    {
                        throw new LowOnDiskException();
                    }
                }
            }

            /// <summary>
            /// Keeps every chunk whose rows are still reachable, promoting a live weak target to a
            /// strong array, and drops the rest. FirstIndex is renumbered so that positions stay
            /// contiguous. For example, with three chunks of 2048 where the middle one has been
            /// collected, 2048 rows are dropped and the third chunk restarts at 2048. Spooling then
            /// ends for good.
            /// </summary>
            private int RemoveSpooled()
            {
                int ret = 0;
                int index = 0;
                int lastFirstIndex = 0;
                while (index < list.Count)
                {
                    Chunk chunk = list[index];
                    WeakReference root = chunk.RowData as WeakReference;
                    if (root != null)
                    {
                        chunk.RowData = root.Target as object[][];
                    }
                    if (!(chunk.RowData is object[][]))
                    {
                        // dirty chunk
                        length -= chunk.Length;
                        ret += chunk.Length;
                        list.RemoveAt(index);
                        continue;
                    }
                    index++;
                    chunk.FirstIndex = lastFirstIndex;
                    lastFirstIndex += chunk.Length;
                }

                // now close the spool
                CloseSpool();
                table = null;
                return ret;
            }

            public void Clear()
            {
                list.Clear();
                length = 0;
                CloseSpool();
            }

            /// <summary>
            /// Only chunks held strongly are scanned.
            /// </summary>
            public bool Contains(object[] item)
            {
                foreach (var chunk in list)
                {
                    var data = chunk.RowData as object[][];
                    if (data != null)
                    {
                        for (var i = 0; i < chunk.Length; i++)
                        {
                            if (data[i] == item)
                                return true;
                        }
                    }
                }
                return false;
            }

            public void CopyTo(object[][] array, int arrayIndex)
            {
                var srcIndex = 0;
                var dstIndex = arrayIndex;
                foreach (var chunk in list)
                {
                    Array.Copy(DeserializeChunk(chunk), srcIndex, array, dstIndex, chunk.Length);
                    srcIndex += chunk.Length;
                    dstIndex += chunk.Length;
                }
            }

            /// <summary>
            /// A linear reference search followed by RemoveAt.
            /// </summary>
            public bool Remove(object[] item)
            {
                // not overly fast, should only be used for greedy operations
                var idx = IndexOf(item);
                if (idx >= 0)
                {
                    RemoveAt(idx);
                    return true;
                }
                return false;
            }

            public int Count { get { return length; } }

            bool IList.IsReadOnly { get { return false; } }

            bool ICollection<object[]>.IsReadOnly { get { return false; } }

            /// <summary>
            /// Returns Count - 1, which is the new row's position because Add always appends.
            /// </summary>
            int IList.Add(object value)
            {
                Add((object[]) value);
                return Count - 1;
            }

            bool IList.Contains(object value) { return Contains((object[]) value); }

            int IList.IndexOf(object value) { return IndexOf((object[]) value); }

            void IList.Insert(int index, object value) { Insert(index, (object[]) value); }

            void IList.Remove(object value) { Remove((object[]) value); }

            object IList.this[int index]
            {
                get { return this[index]; }
                set { this[index] = (object[]) value; }
            }

            bool IList.IsFixedSize { get { return false; } }

            void ICollection.CopyTo(Array array, int index)
            {
                for (var i = index; i < array.Length; i++)
                    array.SetValue(this[i], i);
            }

            object ICollection.SyncRoot { get { return this; } }

            bool ICollection.IsSynchronized { get { return false; } }

            #endregion

            #region Nested type: RowCollectionEnumerator

            /// <summary>
            /// Tracks the current position, the chunk holding it, and that chunk's FirstIndex as it
            /// was last seen. Each call locks the collection. If FirstIndex has moved because rows
            /// were removed, the enumerator walks to the chunk that now holds the position; it
            /// copes with removals but not with insertions. The chunk array is cached while the
            /// enumerator stays in one chunk.
            /// </summary>
            internal class RowCollectionEnumerator : IEnumerator<object[]>, IEnumerator
            {
                private RowCollection list;

                private int chunkIndex;

                private int firstIndex;
                private int index;
                private object[][] chunkData;

                public RowCollectionEnumerator(RowCollection list)
                {
                    this.list = list;

                    // -1 marks the state before the first MoveNext.
                    chunkIndex = firstIndex = index = -1;
                }

                public object[] Current
                {
                    get
                    {
                        lock (list)
                        {
                            // chunk index needs to be advanced, since we're called after move next
                            var chunk = list.list[chunkIndex];

                            // we can handle casual removals but not insertions atm
                            if (chunk.FirstIndex != firstIndex)
                            {
                                if (chunk.FirstIndex > index)
                                {
                                    do
                                    {
                                        chunk = list.list[--chunkIndex];
                                        chunkData = null;
                                    } while (chunk.FirstIndex > index);
                                }
                                else if ((chunk.FirstIndex + chunk.Length) <= index)
                                {
                                    do
                                    {
                                        chunk = list.list[++chunkIndex];
                                        chunkData = null;
                                    } while ((chunk.FirstIndex + chunk.Length) <= index);
                                }
                                // adjust the first index
                                firstIndex = chunk.FirstIndex;
                            }

                            var idx = index - chunk.FirstIndex;
                            if (chunkData == null)
                                chunkData = list.DeserializeChunk(chunk);
                            return chunkData[idx];
                        }
                    }
                }

                public void Dispose()
                {
                    list = null;
                }

                /// <summary>
                /// The first call positions at row 0 and returns false if the collection is empty.
                /// Later calls first re-synchronise with any shifted chunk, then advance, moving to
                /// the next chunk when the current one is used up, and return false past the last
                /// chunk.
                /// </summary>
                public bool MoveNext()
                {
                    lock (list)
                    {
                        if (chunkIndex < 0)
                        {
                            index = 0;
                            chunkIndex = 0;
                            chunkData = null;
                            firstIndex = 0;
                            // no length
                            if (list.length == 0)
                                return false;
                            return true;
                        }

                        // move forward
                        var chunk = list.list[chunkIndex];

                        // we can handle casual removals but not insertions atm
                        if (chunk.FirstIndex != firstIndex)
                        {
                            if (chunk.FirstIndex > index)
                            {
                                do
                                {
                                    chunk = list.list[--chunkIndex];
                                } while (chunk.FirstIndex > index);
                            }
                            else if ((chunk.FirstIndex + chunk.Length) <= index && chunkIndex + 1 < list.list.Count)
                            {
                                do
                                {
                                    chunk = list.list[++chunkIndex];
                                } while ((chunk.FirstIndex + chunk.Length) <= index && chunkIndex + 1 < list.list.Count);
                            }
                            // adjust the first index
                            firstIndex = chunk.FirstIndex;
                            chunkData = null;
                        }
                        index++;
                        // move the index cursor forward
                        if ((chunk.FirstIndex + chunk.Length) <= index)
                        {
                            chunkIndex++;
                            chunkData = null;
                            if (list.list.Count == chunkIndex)
                                return false;
                            else
                                firstIndex = list.list[chunkIndex].FirstIndex;
                        }
                        return true;
                    }
                }

                public void Reset()
                {
                    index = chunkIndex = -1;
                    chunkData = null;
                }

                object IEnumerator.Current { get { return Current; } }

                /// <summary>
                /// Set by Current and cleared whenever the enumerator changes chunk.
                /// </summary>
                public object[][] CurrentChunkData { get { return chunkData; } }
            }

            #endregion

            /// <summary>
            /// RowData is either an object[][] or a WeakReference to one. SpoolIndex is the file
            /// offset of the first row, or -1 while the chunk is unwritten. FirstIndex is the
            /// collection position of the chunk's first row.
            /// </summary>
            private class Chunk
            {
                public object RowData;
                public long SpoolIndex;
                public int FirstIndex;
                public int Length;
            }

            #region IDisposable Members

            /// <summary>
            /// Clears the rows, deletes the spool file and skips the finalizer.
            /// </summary>
            public void Dispose()
            {
                Clear();
                GC.SuppressFinalize(this);
            }

            #endregion

            #region IEnumerable<object[]> Members

            public IEnumerator<object[]> GetEnumerator()
            {
                return new RowCollectionEnumerator(this);
            }

            #endregion

            #region IEnumerable Members

            IEnumerator IEnumerable.GetEnumerator()
            {
                return new RowCollectionEnumerator(this);
            }

            #endregion

            /// <summary>
            /// Copies every chunk into one flat array, reloading spooled chunks, and searches it.
            /// The result follows Array.BinarySearch rules, so a miss returns the complement of the
            /// insertion point.
            /// </summary>
            internal int BinarySearch(object[] search, IComparer<object[]> comparer)
            {
                var data = new object[length][];
                var start = 0;
                foreach (var chunk in list)
                {
                    Array.Copy(DeserializeChunk(chunk), 0, data, start, chunk.Length);
                    start += chunk.Length;
                }
                return Array.BinarySearch(data, search, comparer);
            }

            public void AddRange(IEnumerable<object[]> rows)
            {
                foreach (var row in rows)
                    Add(row);
            }

            /// <summary>
            /// Flattens, sorts, and rebuilds strong chunks of 2048, so 5000 rows become chunks of
            /// 2048, 2048 and 904. All spool offsets are discarded and the sorted rows stay in
            /// memory.
            /// </summary>
            public void Sort(IComparer<object[]> comparer)
            {
                // chunk the parts to optimize the search if possible
                var data = new object[length][];
                var start = 0;
                foreach (var chunk in list)
                {
                    Array.Copy(DeserializeChunk(chunk), 0, data, start, chunk.Length);
                    start += chunk.Length;
                }
                Array.Sort(data, comparer);
                list.Clear();
                for (var i = 0; i < length; i += InitialChunkSize)
                {
                    var chunk = new Chunk();
                    chunk.RowData = new object[InitialChunkSize][];
                    chunk.Length = Math.Min(length - i, InitialChunkSize);
                    chunk.FirstIndex = i;
                    Array.Copy(data, i, (object[][]) chunk.RowData, 0, chunk.Length);
                    list.Add(chunk);
                }
            }

            /// <summary>
            /// Returns the first matching row array in collection order, or null.
            /// </summary>
            public object[] Find(Predicate<object[]> match)
            {
                // find correct block
                foreach (var chunk in list)
                {
                    var data = DeserializeChunk(chunk);

                    for (var i = 0; i < chunk.Length; i++)
                    {
                        if (match(data[i]))
                            return data[i];
                    }
                }
                return null;
            }
        }

        #endregion

        // custom serialization objects
        private sealed class UnclosedBinaryWriter : BinaryWriter
        {
            /// <summary>
            /// Close flushes and detaches the stream instead of closing it, and Dispose calls
            /// Close. A using block therefore leaves the caller's stream open.
            /// </summary>
            public UnclosedBinaryWriter(Stream output)
                : base(output)
            { }

            public override void Close()
            {
                if (OutStream != null)
                {
                    Flush();
                    OutStream = null;
                }
            }

            protected override void Dispose(bool disposing)
            {
                Close();
            }
        }

        /// <summary>
        /// Close does nothing, so disposing the reader leaves the underlying stream open.
        /// </summary>
        private sealed class UnclosedBinaryReader : BinaryReader
        {
            public UnclosedBinaryReader(Stream output)
                : base(output)
            { }

            public override void Close()
            { }

            protected override void Dispose(bool disposing)
            {
                Close();
            }
        }

        #region OriginalRowsCollection

        /// <summary>
        /// The change log, with a reference to the table so that original snapshots can be
        /// serialized with its column serializers.
        /// </summary>
        private sealed class OriginalRowsCollection : List<ChangedData>
        {
            private readonly FastTable table;

            public OriginalRowsCollection(FastTable table)
            {
                this.table = table;
            }

            public OriginalRowsCollection(FastTable table, IEnumerable<ChangedData> data)
                : base(data)
            {
                this.table = table;
            }

            // Deserialize
            public OriginalRowsCollection(FastTable table, byte[] array)
            {
                // Each record starts with a flag byte. 0 means an added row, stored as a null
                // snapshot with Added set; 1 is followed by a serialized snapshot. Either way a
                // row position in currentRows comes next, so currentRows must already be loaded.
                this.table = table;
                var mem = new MemoryStream(array, false);
                var reader = new BinaryReader(mem);

                while (mem.Position != array.Length)
                {
                    if (reader.ReadByte() == 0)
                        Add(new ChangedData((object[]) null, table.currentRows[reader.ReadInt32()], true));
                    else
                    {
                        var data = table.DeserializeRow(reader);
                        Add(new ChangedData(data, table.currentRows[reader.ReadInt32()]));
                    }
                }
            }


            /// <summary>
            /// Writes the flag byte, the snapshot when there is one, and the row's position in
            /// currentRows, found by a reference search.
            /// </summary>
            public byte[] GetObjectData()
            {
                var mem = new MemoryStream(1000);
                var writer = new BinaryWriter(mem);

                foreach (var data in this)
                {
                    if (data.OriginalData == null)
                        writer.Write((byte) 0);
                    else
                    {
                        writer.Write((byte) 1);
                        table.SerializeRow(data.OriginalData, writer);
                    }
                    writer.Write(table.currentRows.IndexOf(data.Data));
                }
                return mem.ToArray();
            }
        }

        #endregion

        /// <summary>
        /// The flags combine: Reset | Properties, which is 3, makes InternalListChanged raise both
        /// a Reset and a PropertyDescriptorChanged.
        /// </summary>
        [Flags]
        private enum UpdateTypeEnum
        {
            Nothing = 0,
            Reset = 1,
            Properties = 2
        }
    }
}
