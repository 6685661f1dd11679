/*
 * Fills a tree list with one row per column of a database object, loading the column list on a
 * background worker while the tree shows its column headers at once. Initialize records the
 * object's location, rebuilds the tree's columns, starts the worker and arms a 500 ms timer that
 * shows a "Fetching data..." message only if loading is still running. The worker fetches the
 * column trls and reads each datatype off the UI thread. The completion handler drops any result
 * whose location is no longer the latest, then rebuilds the columns and adds a node per column.
 * Column objects are kept by name with their visible index and width, so a layout saved through
 * SaveColumnsInformation comes back on every rebuild.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using Quest.Toad.Exceptions;
using Quest.Toad.TreeList;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.DatabaseBrowser
{
    /// <summary>
    /// Columns Browser Controller for DAM
    /// </summary>
    public class ColumnListController
    {
        /// <summary>
        /// Remembers a column object together with the visible index and width that AddColumn
        /// restores when a column of the same name is added again.
        /// </summary>
        private class ColumnInformation
        {
            public DevExpress.XtraTreeList.Columns.TreeListColumn Column
            {
                get;
                set;
            }
            public int VisibleIndex
            {
                get;
                set;
            }
            public int Width
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Keyed by column Name; entries are never removed, so a column built once is reused on
        /// every later rebuild.
        /// </summary>
        private Dictionary<string, ColumnInformation> columnCollections = new Dictionary<string, ColumnInformation>();
        /// <summary>
        /// Image hint per trl location; AddNode keeps the first hint stored for a location.
        /// </summary>
        private IDictionary<string, string> imageHints = new Dictionary<string, string>();
        /// <summary>
        /// Location of the object most recently passed to Initialize; ColumnData_Done discards any
        /// result whose object has another location.
        /// </summary>
        private string latestTrlLocation = string.Empty;
        private Timer timerFetchingData = new Timer();
        private object syncFillingObject = new object();
        private ToadTreeList columnList;
        private BackgroundWorker asyncWorker;

        /// <summary>
        /// The initialize function
        /// </summary>
        /// <param name="treeList">reference for current column list TreeList control</param>
        /// <param name="trl">trl element</param>
        public void Initialize(ToadTreeList treeList, ITrl trl)
        {
            columnList = treeList;
            // The previous timer is stopped before it is replaced below, so it cannot tick again
            // and set the message during this load.
            timerFetchingData.Stop();

            // Set before the new worker starts, so a result from an earlier worker that still
            // completes fails the location check in ColumnData_Done.
            latestTrlLocation = trl.Location;
            // CancelAsync only raises CancellationPending; the old worker stops at its next check,
            // or its result is dropped by the location check.
            if (asyncWorker != null && asyncWorker.IsBusy)
                asyncWorker.CancelAsync();

            // Columns are rebuilt now, before any data arrives, so the tree shows its headers
            // while the rows load.
            ClearPreviousNodes(trl);

            // A new worker is made for each call, which lets ColumnData_Done tell the old worker's
            // completion apart by reference.
            asyncWorker = new BackgroundWorker();
            asyncWorker.WorkerSupportsCancellation = true;
            asyncWorker.DoWork += ColumnData_Processing;
            asyncWorker.RunWorkerCompleted += ColumnData_Done;
            asyncWorker.RunWorkerAsync(trl);

            // One-shot: the tick handler stops the timer, so the message can appear at most once,
            // and only when loading takes longer than 500 ms.
            timerFetchingData = new Timer { Interval = 500 };
            timerFetchingData.Tick += TimerFetchingData_Tick;
            timerFetchingData.Start();
        }

        /// <summary>
        /// Removes sorting, columns and nodes, then re-adds the columns from FillColumnList plus
        /// the hidden "#" column. AddColumn reuses stored column objects, so saved widths and
        /// positions come back, and BeginUpdate/EndUpdate make the tree redraw once.
        /// </summary>
        private void ClearPreviousNodes(ITrl trl)
        {
            columnList.BeginUpdate();
            columnList.ClearSorting();
            columnList.Columns.Clear();
            columnList.Nodes.Clear();

            FillColumnList(trl);

            AddSortingColumn();

            columnList.EndUpdate();
        }

        /// <summary>
        /// Asks a running worker to stop; the worker only polls CancellationPending between steps,
        /// so a GetColumnTrls call already under way runs to its end.
        /// </summary>
        internal void Cancel()
        {
            if (asyncWorker != null && asyncWorker.IsBusy && !asyncWorker.CancellationPending)
                asyncWorker.CancelAsync();
        }


        private void TimerFetchingData_Tick(object sender, System.EventArgs e)
        {
            timerFetchingData.Stop();

            // Checked against the current worker, so nothing is shown once loading has finished or
            // is being cancelled.
            if (asyncWorker != null && asyncWorker.IsBusy && !asyncWorker.CancellationPending)
                columnList.TextMessage = Global.GetString(typeof(ObjectPaletteControl), "Fetching data...");
        }

        /// <summary>
        /// Returns every column recorded so far, including any that the latest rebuild did not
        /// re-add to the tree.
        /// </summary>
        internal List<TreeListColumn> GetColumnCollection()
        {
            List<TreeListColumn> columnList = new List<TreeListColumn>();
            foreach (ColumnInformation columnInfo in columnCollections.Values)
            {
                columnList.Add(columnInfo.Column);
            }

            return columnList;
        }

        /// <summary>
        /// Snapshots each column's current visible index and width by Name, overwriting earlier
        /// values; the next rebuild restores them through AddColumn.
        /// </summary>
        internal void SaveColumnsInformation(TreeListColumnCollection columns)
        {
            ColumnInformation columnInfo;
            foreach (TreeListColumn col in columns)
            {
                if (columnCollections.TryGetValue(col.Name, out columnInfo))
                {
                    columnInfo.Column = col;
                    columnInfo.VisibleIndex = col.VisibleIndex;
                    columnInfo.Width = col.Width;
                }
                else
                {
                    columnCollections[col.Name] = new ColumnInformation
                    {
                        Column = col,
                        Width = col.Width,
                        VisibleIndex = col.VisibleIndex
                    };
                }
            }
        }

        /// <summary>
        /// Empty string when no hint was stored for the locator.
        /// </summary>
        internal string GetImageHint(string trlLocator)
        {
            return imageHints.ContainsKey(trlLocator) ? imageHints[trlLocator] : string.Empty;
        }

        /// <summary>
        /// Runs on a pool thread and does not touch the tree. It returns early with e.Cancel set on
        /// a pending cancellation, or when GetColumnTrls throws BaseException or
        /// InvalidOperationException; any other exception reaches ColumnData_Done as e.Error. On
        /// success the result pairs the parent trl with its columns.
        /// </summary>
        [UsableFromNonMainThread("Called from pool thread")]
        private void ColumnData_Processing(object oWorker, DoWorkEventArgs e)
        {
            var worker = (BackgroundWorker)oWorker;

            if (worker.CancellationPending)
            {
                e.Cancel = true;
                return;
            }

            ITrl trl =(ITrl)e.Argument;

            TrlCollection columns;
            try
            {
                columns = trl.GetColumnTrls();
            }
            catch (BaseException)
            {
                // Ignore model exceptions since the tree already has enough information provided by the nodes.
                e.Cancel = true;
                return;
            }
            catch (System.InvalidOperationException)
            {
                // Ignore invalid operation exceptions since it could be thrown because user is not allowed to use db.
                e.Cancel = true;
                return;
            }

            if (worker.CancellationPending)
            {
                e.Cancel = true;
                return;
            }

            // An exception thrown by a Datatype getter here ends the work and reaches
            // ColumnData_Done as e.Error; cancellation is checked after each column.
            foreach (ITrl column in columns)
            {
                ITrlDatatype c = column as ITrlDatatype;
                if (c != null)
                {
                    string name = c.Datatype; // For populating for possible errors.
                }

                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
            }

            e.Result = new object[] { trl, columns };
        }

        /// <summary>
        /// Runs when the worker ends. It clears asyncWorker only while that field still refers to
        /// this worker, so a newer worker started by Initialize is kept.
        /// </summary>
        private void ColumnData_Done(object oWorker, RunWorkerCompletedEventArgs e)
        {
            if (asyncWorker == oWorker)
                asyncWorker = null;

            // Nothing is shown for a cancelled or failed load, and e.Result would throw if it were
            // read after a cancellation or an error.
            if ((!columnList.IsHandleCreated && columnList.IsDisposed) || e.Cancelled || e.Error != null)
                return;

            timerFetchingData.Stop();

            lock (syncFillingObject)
            {
                object[] res = (object[])e.Result;
                ITrl parentTrl = (ITrl)res[0];
                TrlCollection columns = (TrlCollection)res[1];

                // A result for an object other than the last one passed to Initialize is stale and
                // ignored.
                if (parentTrl.Location != latestTrlLocation)
                    return;

                // Rebuilt after the location check, so a stale result leaves the columns and
                // nodes as they are.
                ClearPreviousNodes(parentTrl);

                columnList.TextMessage = string.Empty;

                // One node per column, in the order GetColumnTrls returned them; FillFields can be
                // overridden to change the row contents.
                foreach (ITrl column in columns)
                {
                    FillFields(parentTrl, column);
                }

                // Numbers are written only after all nodes exist: rows get 1, 2, 3 and so on in
                // node order in the hidden "#" column.
                FillSortingColumn();

                foreach (TreeListNode row in columnList.Nodes)
                {
                    row.Visible = true;
                }
            }
        }

        /// <summary>
        /// The hidden "#" column holds each row's position, so the third row gets 3; -1 keeps the
        /// default width.
        /// </summary>
        private void AddSortingColumn()
        {
            AddColumn("#", "#", false, -1);
        }

        private void FillSortingColumn()
        {
            TreeListColumn col = columnList.Columns["#"];
            int i = 1;
            foreach (TreeListNode row in columnList.Nodes)
            {
                row.SetValue(col, i++);
            }
        }

        /// <summary>
        /// When a column with this name was built before, the stored object is re-added with its
        /// saved visible index and width, and visible is ignored. Otherwise a new column is made
        /// with the default width.
        /// </summary>
        protected void AddColumn(string name, string fieldName, bool visible)
        {
            ColumnInformation info;
            if (!columnCollections.TryGetValue(name, out info))
            {
                AddNewColumn(name, fieldName, visible, -1);
                return;
            }

            var column = info.Column;
            columnList.Columns.AddRange(new TreeListColumn[] { column  });
            column.VisibleIndex = info.VisibleIndex;
            column.Width = info.Width;
        }

        /// <summary>
        /// Same as the overload above, except that a newly created column gets the given width
        /// unless it is -1.
        /// </summary>
        protected void AddColumn(string name, string fieldName, bool visible, int width)
        {
            ColumnInformation info;
            if (!columnCollections.TryGetValue(name, out info))
            {
                AddNewColumn(name, fieldName, visible, width);
                return;
            }

            var column = info.Column;
            columnList.Columns.AddRange(new TreeListColumn[] { column });
            column.VisibleIndex = info.VisibleIndex;
            column.Width = info.Width;
        }

        /// <summary>
        /// Creates a read-only column and records it under its name; a width of -1 leaves the
        /// tree's default width.
        /// </summary>
        private void AddNewColumn(string name, string fieldName, bool visible, int width)
        {
            TreeListColumn col = columnList.Columns.Add();
            if (width != -1)
                col.Width = width;
            col.Name = name;
            col.FieldName = fieldName;
            col.OptionsColumn.AllowEdit = false;
            col.OptionsColumn.ReadOnly = true;
            col.Visible = visible;

            // The visible index stored here is the one the column has right after Visible is set.
            columnCollections[col.Name] = new ColumnInformation
            {
                Column = col,
                VisibleIndex = col.VisibleIndex,
                Width = col.Width
            };
        }

        protected void AddNode(object[] nodeParams, int imageIndex, ITrl trl)
        {
            AddNode(nodeParams, imageIndex, string.Empty, trl);
        }

        /// <summary>
        /// Appends a root-level node (null parent) whose values fill the tree's columns in order;
        /// the node's Tag carries the trl.
        /// </summary>
        protected void AddNode(object[] nodeParams, int imageIndex, string imageHint, ITrl trl)
        {
            var node = columnList.AppendNode(nodeParams, (TreeListNode)null);
            node.ImageIndex = node.SelectImageIndex = imageIndex;
            // The first hint stored for a location wins; later hints for the same location are not
            // kept.
            if (!string.IsNullOrEmpty(imageHint) && !imageHints.ContainsKey(trl.Location))
                imageHints[trl.Location] = imageHint;

            node.Tag = trl;
        }

        /// <summary>
        /// Defines the columns whose order matches the values FillFields passes to AddNode: name,
        /// datatype, comment and number.
        /// </summary>
        protected virtual void FillColumnList(ITrl trl)
        {
            AddColumn("nameColumn", Global.GetString(typeof(ColumnListController), "Name"), true);
            AddColumn("datatypeColumn", Global.GetString(typeof(ColumnListController), "Datatype"), true);
            AddColumn("commentColumn", Global.GetString(typeof(ColumnListController), "Comment"), true);
            AddColumn("numberColumn", "#", false);
        }

        /// <summary>
        /// Builds one row with image -1 for unknown or 57 for a primary key column; a trl without
        /// the datatype or comment interface gets a null cell there.
        /// </summary>
        protected virtual void FillFields(ITrl parentTrl, ITrl trl)
        {
            ITrlComment comment = trl as ITrlComment;
            ITrlDatatype datatype = trl as ITrlDatatype;
            ITrlColumn column = trl as ITrlColumn;

            int imageIndex = -1; //'Unknown' image index
            // count starts at 0 on each call, so the number cell is 1 for every row; the running
            // numbers come from FillSortingColumn.
            int count = 0;
            if (column != null)
            {
                if (column.PrimaryKey)
                    imageIndex = 57; //'Primary key' image index
            }

            AddNode(new object[] {
                                    trl.Name,
                                    datatype != null ? datatype.Datatype : null,
                                    comment != null ? comment.Comment : null,
                                    ++count,
                                  }, imageIndex, trl);
        }
    }
}
