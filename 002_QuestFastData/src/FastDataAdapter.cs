/*
 * Runs a DbDataAdapter's select command through a data reader and turns each result set that has
 * columns into a FastTable through the IFastConversion. It can do this synchronously (FillSchema,
 * Fill) or on a background thread (FillBackground). Every entry point calls SetActive so only one
 * query runs per adapter, resets cancel, and then hands off to an Internal* loop that stores the
 * open reader in activeReader and closes it in finally. The fields cancel, readRows, rowsRead and
 * alive are shared between the caller's thread and the reader thread and are coordinated with
 * Monitor on this. ReadRows caps the rows read per result set, the background loop waits at that
 * cap, and setting ReadRows or calling Cancel pulses it awake. Events are raised on the first open
 * form's thread when one exists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Threading;
using System.Windows.Forms;
using DevExpress.Utils.Localization;
using Quest.FastData.Properties;

namespace Quest.FastData {
    public sealed class FastDataAdapter : IFastDataAdapter, IDisposable, IFastTask {
        DbDataAdapter adapter;
        IFastConversion conversion;
        /// <summary>
        /// Callback from FillBackground, called once the reader is open; the IDisposable it returns
        /// is disposed when the background read ends.
        /// </summary>
        FastDataTaskStartedHandled started;
        object tag;
        /// <summary>
        /// rowsRead counts rows of the current result set and is reset to zero at each one;
        /// readRows is the per-result-set cap, where any negative value, such as the initial -1,
        /// means no cap.
        /// </summary>
        int rowsRead, readRows = -1;
        Thread backgroundThread;
        bool cancel;
        IDataReader activeReader;
        EventHandler done;
        FastTableHandler schemaReady;
        FastTableHandler pausingRead;
        /// <summary>
        /// Table being filled; FillBackground sets it to the caller's table before the read starts,
        /// and the synchronous entry points clear it.
        /// </summary>
        FastTable activeTable;
        /// <summary>
        /// alive is set by SetActive and cleared when the query ends; spoolData is passed into each
        /// FastReadOptions the loops build.
        /// </summary>
        bool alive, spoolData;

      

        /// <summary>
        /// Collects one table per result set that has columns, numbering them by their position in
        /// the returned list; Read is never called, so only schemas are gathered. FillSchema clears
        /// activeTable first, so oldTable is null and every such table is added.
        /// </summary>
        private List<FastTable> InternalFillSchema() {
            FastTable oldTable = activeTable;
            IDataReader reader = DbDataAdapter.SelectCommand.ExecuteReader();
            lock(this) {
                activeReader = reader;
            }
            try {
                List<FastTable> ret = new List<FastTable>();
                do {
                    if(activeReader.FieldCount > 0) {
                        activeTable = conversion.CreateTable(activeReader, new FastReadOptions(spoolData,true));
                        activeTable.TableIndex = ret.Count;
                        if(oldTable == null || activeTable.TableIndex > oldTable.TableIndex)
                            ret.Add(activeTable);
                    }
                } while(!cancel && activeReader.NextResult());
                // A cancel that cut the result-set loop short surfaces as a FastDataException
                // instead of a partial list.
                CheckCancel();
                return ret;
            } finally {
                // Release sits in finally so the reader is closed on cancel or error, and the
                // inner finally clears the field even if Close throws.
                if(activeReader != null) {
                    try {
                        activeReader.Close();
                        activeReader.Dispose();
                    } finally {
                        lock(this) {
                            activeReader = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads every result set that has columns into a table and appends it to ret; TableIndex
        /// is ret.Count, the number of tables already added. Fill clears activeTable first, so
        /// oldTable is null and each new table is announced through SchemaReady.
        /// </summary>
        private void InternalFill(List<FastTable> ret) {
            FastTable oldTable = activeTable;
            IDataReader reader = DbDataAdapter.SelectCommand.ExecuteReader();
            lock(this) {
                activeReader = reader;
            }
            try {
                do {
                    // Reset per result set, so the ReadRows cap applies to each result set
                    // separately.
                    rowsRead = 0;
                    if(activeReader.FieldCount > 0) {
                        FastReadOptions options = new FastReadOptions(spoolData,true);
                        activeTable = conversion.CreateTable(activeReader, options);
                        activeTable.TableIndex = ret.Count;
                        if(oldTable != null) {
                            if(activeTable.TableIndex == oldTable.TableIndex) {
                                bool allEqual = false;
                                if(activeTable.Columns.Count == oldTable.Columns.Count) {
                                    for(int i = 0; i < activeTable.Columns.Count;i++) {
                                        if(activeTable.Columns[i].DataType != oldTable.Columns[i].DataType) {
                                            allEqual = false;
                                            break;
                                        }
                                    }
                                }
                                if(allEqual) {
                                    activeTable = oldTable;
                                    activeTable.Rows.Clear();
                                } else {
                                    RaiseSchemaReady(this, new FastTableArgs(activeTable));
                                }
                                oldTable = null;
                            } else {
                                activeTable = null;
                            }
                        } else {
                            RaiseSchemaReady(this, new FastTableArgs(activeTable));
                        }
                        if(activeTable != null) {
                            while(true) {
                                Monitor.Enter(this);
                                // Cancel and the cap are read under the monitor, but the lock is
                                // released before Read so a slow read never blocks ReadRows or
                                // Cancel. Example: with ReadRows = 50, reading stops after 50 rows
                                // of this result set and moves to the next.
                                if(cancel || (readRows >= 0 && rowsRead >= readRows)) {
                                    Monitor.Exit(this);
                                    break;
                                }
                                Monitor.Exit(this);
                                if(!activeReader.Read()) break;
                                rowsRead++;
                                
                                conversion.ReadRow(activeReader, activeTable, options);
                            }
                            ret.Add(activeTable);
                        }
                    }
                } while(!cancel && activeReader.NextResult());
                CheckCancel();
            } finally {
                if(activeReader != null) {
                    try {
                        activeReader.Close();
                        activeReader.Dispose();
                    } finally {
                        lock(this) {
                            activeReader = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads rows only from the result set whose position among column-bearing result sets
        /// equals table.TableIndex. Example: TableIndex 1 over results [no columns, A, B] gives A
        /// position 0 and B position 1, so only B is read. Other result sets are passed over
        /// without reading rows.
        /// </summary>
        private void InternalFill(FastTable table) {
            IDataReader reader = DbDataAdapter.SelectCommand.ExecuteReader();
            lock(this) {
                activeReader = reader;
            }
            try {
                int idx = 0;
                do {
                    rowsRead = 0;
                    if(activeReader.FieldCount > 0) {
                        if(table.TableIndex == idx++) {
                            FastReadOptions options = new FastReadOptions(spoolData,true);
                            // A table with no columns first receives, through CloneTo, the schema
                            // of a freshly built table.
                            if(table.Columns.Count == 0) {
                                FastTable newTable = conversion.CreateTable(reader, options);
                                newTable.CloneTo(table);
                            }
                            while(true) {
                                Monitor.Enter(this);
                                if(cancel || (readRows >= 0 && rowsRead >= readRows)) {
                                    Monitor.Exit(this);
                                    break;
                                }
                                Monitor.Exit(this);
                                if(!activeReader.Read()) break;
                                rowsRead++;
                                conversion.ReadRow(activeReader, table, options);
                            }
                        }
                    }
                } while(!cancel && activeReader.NextResult());
                CheckCancel();
            } finally {
                if(activeReader != null) {
                    try {
                        activeReader.Close();
                        activeReader.Dispose();
                    } finally {
                        lock(this) {
                            activeReader = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Body of the background read. oldTable is the table given to FillBackground, or null.
        /// When it is set, result sets before its TableIndex are skipped and the one at that index
        /// is read into it or into a replacement. After that, later result sets are handled as if
        /// no table was given: each gets a new table and a SchemaReady event.
        /// </summary>
        private void InternalReadBackground() {
            FastTable oldTable = activeTable;
            IDisposable handle = null;
            try {
                try {
                    IDataReader activeReader = DbDataAdapter.SelectCommand.ExecuteReader();
                    lock(this) {
                        this.activeReader = activeReader;
                    }
                    // The handle is kept so the finally below disposes it whatever the outcome.
                    if(started != null)
                        handle = started(this, this);
                    int idx = 0;
                    do {
                        rowsRead = 0;
                        if(this.activeReader.FieldCount > 0) {
                            FastReadOptions options = new FastReadOptions(spoolData,true);
                            activeTable = conversion.CreateTable(this.activeReader, options);
                            // idx counts only result sets that have columns.
                            activeTable.TableIndex = idx++;
                            if(oldTable != null) {
                                if(activeTable.TableIndex == oldTable.TableIndex) {
                                    bool allTypesEqual;
                                    if(activeTable.Columns.Count == oldTable.Columns.Count) {
                                        allTypesEqual = true;
                                        for(int i = 0; i < activeTable.Columns.Count;i++) {
                                            if(activeTable.Columns[i].DataType != oldTable.Columns[i].DataType) {
                                                allTypesEqual = false;
                                                break;
                                            }
                                        }
                                    } else allTypesEqual = false;
                                    // Same column count and the same DataType at each position:
                                    // the caller's table is reused with its rows cleared, and no
                                    // SchemaReady is raised because its shape is unchanged.
                                    if(allTypesEqual) {
                                        activeTable = oldTable;
                                        activeTable.Rows.Clear();
                                    } else {
                                        // A column-less caller's table takes the new schema so
                                        // references to it stay valid; a table with different
                                        // columns is replaced by the new one, which SchemaReady
                                        // announces.
                                        if(oldTable.Columns.Count == 0) {
                                            activeTable.CloneTo(oldTable);
                                            activeTable = oldTable;
                                        }
                                        RaiseSchemaReady(this, new FastTableArgs(activeTable));
                                    }
                                    // Cleared so result sets after this one follow the no-table
                                    // path.
                                    oldTable = null;
                                } else {
                                    // A result set before the caller's index: no table, so its
                                    // rows are not read.
                                    activeTable = null;
                                }
                            } else {
                                RaiseSchemaReady(this, new FastTableArgs(activeTable));
                            }
                            if(activeTable != null) {
                                while(true) {
                                    Monitor.Enter(this);
                                    // At the cap the loop publishes progress and PausingRead
                                    // outside the monitor, then re-enters and checks again,
                                    // because a handler may have raised ReadRows or cancelled; the
                                    // recheck also covers a pulse sent before Wait is reached.
                                    // Monitor.Wait releases the lock until ReadRows or Cancel
                                    // pulses. Example: ReadRows = 100 pauses after row 100;
                                    // setting it to 200 pulses, and reading resumes until rowsRead
                                    // is 200.
                                    if((readRows >= 0 && rowsRead >= readRows)) {
                                        Monitor.Exit(this);
                                        activeTable.SignalChanged();
                                        RaisePausingRead(this, new FastTableArgs(activeTable));
                                        Monitor.Enter(this);
                                        if(rowsRead >= readRows && readRows >= 0 && !cancel) Monitor.Wait(this);
                                    }
                                    if(cancel) {
                                        Monitor.Exit(this);
                                        break;
                                    }
                                    Monitor.Exit(this);
                                    if(!this.activeReader.Read()) break;
                                    rowsRead++;
                                    conversion.ReadRow(this.activeReader, activeTable, options);
                                }

                            }
                        }
                    } while(!cancel && this.activeReader.NextResult());
                    CheckCancel();
                } catch {
                    // On failure the caller's table is restored as activeTable before rethrowing.
                    if(oldTable != null)
                        activeTable = oldTable;
                    throw;
                }
            } finally {
                if(handle != null)
                    handle.Dispose();
                // This is the field; the local of the same name is scoped to the inner try.
                if(activeReader != null) {
                    try {
                        activeReader.Close();
                        activeReader.Dispose();
                    } finally {
                        lock(this) {
                            activeReader = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called after each reader loop so a cancelled read ends with an exception rather than
        /// returning normally.
        /// </summary>
        private void CheckCancel() {
            if(cancel)
                throw new FastDataException(Resources.CommandCancelled);
        }

        /// <summary>
        /// Thread entry for FillBackground. Done is raised whatever the outcome, and then
        /// backgroundThread and alive are cleared under lock so BackgroundProcessing and IsAlive
        /// report the end and the adapter can run again.
        /// </summary>
        private void InternalFillBackground() {
            try {
                InternalReadBackground();
            } catch(Exception) {
                // A background read ends with Done; the thread must not end the process.
            } finally {
                RaiseDone(this, new EventArgs());
                lock(this) {
                    backgroundThread = null;
                    alive = false;
                }
            }
        }

        /// <summary>
        /// When the first open form is created and the call comes from another thread, the method
        /// re-enters itself through Invoke, which blocks the reader thread until the UI-thread
        /// handlers return; otherwise handlers run on the calling thread. RaiseDone and
        /// RaiseSchemaReady follow the same pattern, and all of them pass this as sender.
        /// </summary>
        private void RaisePausingRead(object sender, FastTableArgs args) {
            if(pausingRead != null) {
                if(Application.OpenForms.Count > 0 && Application.OpenForms[0].Created && Application.OpenForms[0].InvokeRequired) {
                    Application.OpenForms[0].Invoke(new FastTableHandler(RaisePausingRead), new object[] { this, args });
                    return;
                }
                pausingRead(this, args);
            }
        }

        private void RaiseDone(object sender, EventArgs args) {
            if(done != null) {
                if(Application.OpenForms.Count > 0 && Application.OpenForms[0].Created && Application.OpenForms[0].InvokeRequired) {
                    Application.OpenForms[0].Invoke(new EventHandler(RaiseDone), new object[] { this, args });
                    return;
                }
                done(this, args);
            }
        }


        private void RaiseSchemaReady(object sender, FastTableArgs args) {
            if(schemaReady != null) {
                if(Application.OpenForms.Count > 0 && Application.OpenForms[0].Created && Application.OpenForms[0].InvokeRequired) {
                    Application.OpenForms[0].Invoke(new FastTableHandler(RaiseSchemaReady), new object[] { this, args });
                    return;
                }
                schemaReady(this, args);
            }
        }

        /// <summary>
        /// Allows one query per adapter: a second start while alive throws. The entry points, or
        /// the background thread when it ends, clear alive again.
        /// </summary>
        private void SetActive() {
            lock(this) {
                if(alive) throw new FastDataException("Tried executing query an already active adapter");
                alive = true;
            }
        }

        /// <summary>
        /// Handlers are kept in plain delegate fields that Dispose clears.
        /// </summary>
        public event EventHandler Done {
            add { done += value; }
            remove { done -= value; }
        }

        public event FastTableHandler PausingRead {
            add { pausingRead += value; }
            remove { pausingRead -= value; }
        }

        public event FastTableHandler SchemaReady {
            add { schemaReady += value; }
            remove { schemaReady -= value; }
        }
        
        public IFastConversion Conversion { get { return conversion; } }

        /// <summary>
        /// Neither argument is checked for null here.
        /// </summary>
        public FastDataAdapter(DbDataAdapter adapter, IFastConversion conversion) {
            this.adapter = adapter;
            this.conversion = conversion;
        }

        public FastDataAdapter(DbDataAdapter adapter):this(adapter, new DefaultFastConversion()) {
        }
        

        public IDbDataAdapter DbDataAdapter { get { return adapter; } }

        /// <summary>
        /// True only while a background read's thread is set; InternalFillBackground clears it at
        /// the end.
        /// </summary>
        public bool BackgroundProcessing { get { return backgroundThread != null; } }

        public object Tag { get { return tag; } set { tag = value; } }


        /// <summary>
        /// Cancel runs first so a running query stops and a paused background reader wakes. Setting
        /// adapter to null makes any later call a no-op.
        /// </summary>
        public void Dispose() {
            if(adapter != null) {
                Cancel();
                adapter.Dispose();
                adapter = null;
                done = null;
                schemaReady = null;
                pausingRead = null;
            }
        }

        public int ReadRows {
            get { return readRows; }
            // Raising the cap above rowsRead, or making it negative, pulses a background reader
            // paused at the cap. Example: rowsRead = 100 and value 200 gives 200 > 100, so a pulse
            // is sent; value 80 sends none and the reader stays paused.
            set {
                if(readRows != value) {
                    lock(this) {
                        readRows = value;
                        if(readRows < 0 || readRows > rowsRead) {
                            Monitor.Pulse(this);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True when a query is alive but rowsRead has reached readRows, that is, the background
        /// read is held at the cap.
        /// </summary>
        public bool IsPaused {
            get { return IsAlive && !((IFastTask)this).Processing;}
        }

        public bool Cancelled {
            get { return cancel; }
        }

        public bool IsAlive {
            get {
                lock(this) {
                    return alive;
                }
            }
        }

        /// <summary>
        /// Read whenever a FastReadOptions is built, so a change applies to result sets that start
        /// afterwards.
        /// </summary>
        public bool SpoolData {
            get { return spoolData; }
            set { spoolData = value; }
        }

        /// <summary>
        /// Synchronous; alive is cleared in finally even when the read throws.
        /// </summary>
        public List<FastTable> FillSchema() {
            SetActive();
            activeTable = null;
            cancel = false;
            try {
                return InternalFillSchema();
            } finally {
                alive = false;
            }
        }

        /// <summary>
        /// Copies the tables into a new list typed by the interface.
        /// </summary>
        List<IFastTable> IFastDataAdapter.FillSchema() {
            List<IFastTable> ret = new List<IFastTable>();
            foreach(FastTable table in FillSchema())
                ret.Add(table);
            return ret;
        }

        /// <summary>
        /// Runs on the calling thread, and Done is raised in finally, even on failure.
        /// </summary>
        public List<FastTable> Fill() {
            SetActive();
            activeTable = null;
            cancel = false;
            try {
                List<FastTable> ret = new List<FastTable>();
                InternalFill(ret);
                return ret;
            } finally {
                RaiseDone(this, new EventArgs());
                alive = false;
            }
           
        }

        List<IFastTable> IFastDataAdapter.Fill() {
            List<IFastTable> ret = new List<IFastTable>();
            foreach(FastTable table in Fill())
                ret.Add(table);
            return ret;
        }

        /// <summary>
        /// The cast means any IFastTable that is not a FastTable fails with InvalidCastException
        /// before reading.
        /// </summary>
        public void Fill(IFastTable table) {
            SetActive();
            activeTable = null;
            cancel = false;
            try {
                InternalFill((FastTable)table);
            } finally {
                RaiseDone(this, new EventArgs());
                alive = false;
            }
            
        }

        /// <summary>
        /// Sends only the changes GetChanges produces; when there are none, it returns 0 without
        /// calling the adapter.
        /// </summary>
        public int Update(IFastTable table) {
            DataTable dt = table.GetChanges(conversion);
            if(dt == null || dt.Rows.Count == 0) return 0;
            return adapter.Update(dt);
        }

        public void FillBackground() {
            FillBackground(null, null);
        }

        public void FillBackground(IFastTable table) {
            FillBackground(table, null);
        }

        /// <summary>
        /// Returns at once: the read runs on a background thread, and the given table becomes the
        /// one InternalReadBackground reuses or fills.
        /// </summary>
        public void FillBackground(IFastTable table, FastDataTaskStartedHandled started) {
            SetActive();
            this.activeTable = (FastTable)table;
            this.started = started;
            cancel = false;
            lock(this) {
                backgroundThread = new Thread(InternalFillBackground);
                backgroundThread.Name = "Context = Quest.FastData.FastTable; Method = SignalThread";
                backgroundThread.IsBackground = true;
                backgroundThread.Start();
            }
        }

        /// <summary>
        /// Uses CommandText when the adapter exists, and picks the rows-read or paused format from
        /// Processing.
        /// </summary>
        public string Description {
            get {
                string description;
                if(adapter != null) {
                    IDbConnection c = adapter.SelectCommand.Connection;
                    description = adapter.SelectCommand.CommandText;
                } else {
                    description = Resources.UnknownStatement;
                }
                string readDescribe;
                if(((IFastTask)this).Processing) {
                    readDescribe = string.Format(Resources.RowsRead, rowsRead);
                } else {
                    readDescribe = string.Format(Resources.PausedRead, rowsRead);
                }
                if(backgroundThread != null)
                    return string.Format(Resources.BackgroundQuery, description, readDescribe);
                return string.Format(Resources.ActiveQuery, description, readDescribe);
            }
        }


        bool IFastTask.CanCancel {
            get { return true; }
        }

        int IFastTask.TotalSteps {
            get { return -1; }
        }

        /// <summary>
        /// True while alive and rowsRead differs from readRows; with readRows at -1, rowsRead can
        /// never equal it, so this is true for the whole query.
        /// </summary>
        bool IFastTask.Processing {
            get {
                lock(this) {
                    if(!alive) return false;
                    return readRows != rowsRead;
                }
            }
        }

        int IFastTask.FinishedSteps {
            get { return 0; }
        }

        /// <summary>
        /// Only the first call acts. It cancels the command while a query is alive and pulses the
        /// monitor so a reader waiting at the cap wakes and sees cancel.
        /// </summary>
        public void Cancel() {
            lock(this) {
                if(!cancel) { 
                    cancel = true;
                    if(IsAlive)
                        adapter.SelectCommand.Cancel();
                    Monitor.Pulse(this);
                    if(backgroundThread != null) {
                        lock(backgroundThread)
                            Monitor.Pulse(backgroundThread);
                    }
                }
            }
        }
    }

}
