/*
 * Builds the data for a schema report on a background thread and delivers it on the UI thread. The
 * public GenerateDataSet wraps the dataset, items and default settings in FillDataSetArgs and
 * starts a worker. The worker expands list items into their child objects, drops system objects
 * unless they are included, and calls FillDataSet. FillDataSet numbers categories and items and
 * asks a view from ViewFactory to write each object into the dataset. FillDataSetArgs also serves
 * as the IBackgroundTask behind the progress display, and its Position and cancel flag are shared
 * between the worker and that display. When the run finishes without a cancel, DataSetGenerated is
 * raised, or a ReportForm is opened when no handler is attached.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Text;
using System.Windows.Forms;
using Quest.Toad.Util;
using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.Toad.Settings;
using Quest.Toad.Exceptions;
using Quest.Toad.Notification;
using Quest.Toad.Processing;
using Quest.Toad.Presentation;
using Quest.Toad.DataReport;

namespace Quest.Toad.SchemaReport
{
    /// <summary>
    /// CreateDataSet, FillDataSet, AddCategory and CreateReport are virtual. A generator for a
    /// specific connection type, found through GetReportGenerator, can change how the dataset and
    /// report are built.
    /// </summary>
    public class ReportGenerator : IDisposable
    {
        /// <summary>
        /// Delegate use to fire an event when the DataSet is generated or altered
        /// </summary>
        /// <param name="sender">The sending instance</param>
        /// <param name="args">FillDataSetArgs</param>
        public delegate void DataSetGeneratedHandler(object sender, FillDataSetArgs args);

        #region Constructor

        /// <summary>
        /// This constructor provides a default way
        /// to create and report
        /// </summary>
        public ReportGenerator()
        {
        }
        #endregion

        #region FillDataSetArgs
        /// <summary>
        /// Provides an Event argument to fill the DataSet.
        /// </summary>
        public sealed class FillDataSetArgs : EventArgs, IBackgroundTask
        {
            #region Constructor
            /// <summary>
            /// The items are copied into a new list. The worker's expansion step appends to this
            /// copy and leaves the caller's list unchanged.
            /// </summary>
            internal FillDataSetArgs(BaseReportDataSet dataSet, List<ReportItem> items, ReportSettings defaultReportSettings)
            {
                this.dataSet = dataSet;
                this.defaultReportSettings = defaultReportSettings;

                this.items = new List<ReportItem>();
                this.items.AddRange(items);
            }
            #endregion

            #region itemsRef
            private BaseReportDataSet dataSet;

            /// <summary>
            /// Gets a reference to the DataSet
            /// </summary>
            public BaseReportDataSet DataSet
            {
                get { return dataSet; }
            }
            #endregion

            #region items
            private List<ReportItem> items;

            /// <summary>
            /// gets the items
            /// </summary>
            public List<ReportItem> Items
            {
                get { return items; }
            }
            #endregion

            #region position
            /// <summary>
            /// This is the index of the next item FillDataSet will process. It is also reported as
            /// FinishedSteps and picks the item named in Description.
            /// </summary>
            private int position;

            /// <summary>
            /// gets the current position
            /// </summary>
            public int Position
            {
                get { return position; }
                set { position = value; }
            }
            #endregion

            #region cancelled
            /// <summary>
            /// The field is volatile so that a Cancel made on another thread is seen by the
            /// worker's loop in FillDataSet without a lock.
            /// </summary>
            private volatile bool cancelled;

            /// <summary>
            /// gets the cancelled flag
            /// </summary>
            public bool Cancelled
            {
                get { return cancelled; }
            }
            #endregion

            #region defaultReportSettings
            private ReportSettings defaultReportSettings;

            /// <summary>
            /// gets the defaultReportSettings
            /// </summary>
            public ReportSettings DefaultReportSettings
            {
                get { return defaultReportSettings; }
            }
            #endregion


            #region IBackgroundTask Members

            string IBackgroundTask.Description
            {
                get
                {
                    try
                    {
                        // Once Position reaches the item count the check fails, and Description
                        // returns an empty string.
                        if (items.Count > position)
                        {
                            ReportItem item = items[position];
                            return Global.GetString(typeof(ReportGenerator), "Generating schema report: {0}", TrlScheme.ObjectName(item.Trl));
                        }
                    }
                    catch (IndexOutOfRangeException)
                    {
                    }
                    return string.Empty;
                }
            }

            bool IBackgroundTask.CanCancel
            {
                get { return true; }
            }

            /// <summary>
            /// This reads the live item count, which grows while the worker appends expanded items.
            /// The total shown can therefore rise during a run.
            /// </summary>
            int IBackgroundTask.TotalSteps
            {
                get { return this.Items.Count; }
            }

            bool IBackgroundTask.Processing
            {
                get { return true; }
            }

            int IBackgroundTask.FinishedSteps
            {
                get { return this.position; }
            }

            void IBackgroundTask.Cancel()
            {
                this.cancelled = true;
            }

            #endregion
        }
        #endregion

        #region GetReportGenerator
        /// <summary>
        /// Returns the Report Generator to use for the specified connection
        /// </summary>
        /// <param name="connection">The connection to get the generator for</param>
        /// <returns>The generator to use for the specified connection</returns>
        public static ReportGenerator GetReportGenerator(IConnection connection)
        {
            // The connection type fills all three parts of the section name, so type X gives
            // "Database:X/Connection:X/SchemaReport:X". If no facility exists for that name, the
            // Any/Any/Any section is tried. The result is null when that is missing too or when
            // its instance is not a ReportGenerator.
            string sectionName = string.Format("Database:{0}/Connection:{1}/SchemaReport:{2}", connection.Type, connection.Type, connection.Type);
            Facility facility = FacilityFactory.GetFacility(sectionName);
            if (facility == null)
            {
                sectionName = string.Format("Database:Any/Connection:Any/SchemaReport:Any");
                facility = FacilityFactory.GetFacility(sectionName);
            }
            if (facility != null)
            {
                return facility.Instance as ReportGenerator;
            }

            return null;
        }
        #endregion

        #region CreateDataSet
        /// <summary>
        /// Creates a new dataset
        /// </summary>
        /// <returns>The DataSet</returns>
        public virtual BaseReportDataSet CreateDataSet()
        {
            return new ReportDataSet();
        }
        #endregion

        #region GenerateDataSet

        /// <summary>
        /// Generate the DataSet
        /// </summary>
        /// <param name="dataset">the DataSet</param>
        /// <param name="items">items to add to the DataSet</param>
        /// <param name="defaultReportSettings">The default report settings</param>
        public void GenerateDataSet(BaseReportDataSet dataset, List<ReportItem> items, ReportSettings defaultReportSettings)
        {
            FillDataSetArgs args = new FillDataSetArgs(dataset, items, defaultReportSettings);

            // The work runs on a thread from Plugin.CreateThread, so this method returns at once.
            // Results arrive later through DataSetGenerated or a new ReportForm.
            Thread t = Plugin.Plugin.CreateThread(new ParameterizedThreadStart(GenerateDataSet));
            t.Start(args);
        }
        #endregion

        #region GenerateDataSet

        private void GenerateDataSet(object tag)
        {
            FillDataSetArgs args = tag as FillDataSetArgs;

            if (args != null)
            {
                using (BackgroundProcess bgProcess = new BackgroundProcess(args))
                {

                    try
                    {
                        List<ReportItem> itemsToVisit = new List<ReportItem>();
                        // The loop appends to args.Items while walking it through IterIsolate. A
                        // plain foreach over the List would throw on the first append.
                        foreach (ReportItem item in new Util.Iterators.IterIsolate(args.Items))
                        {
                            // A list item adds each child trl as a new ReportItem that shares the
                            // list item's ReportSettings. The list item itself stays in the list.
                            if (item.ListItem)
                            {
                                ITrlList listTrl = item.Trl as ITrlList;
                                if (listTrl != null)
                                {
                                    foreach (ITrl trl in listTrl.GetTrls())
                                    {
                                        ObjectTrl objectTrl = trl as ObjectTrl;
                                        // An entry passes if it is not an ObjectTrl, if system
                                        // objects are included, or if it is not a system object.
                                        if (objectTrl == null || args.DefaultReportSettings.IncludeSystemObjects || !objectTrl.SystemObject)
                                        {
                                            args.Items.Add(new ReportItem(trl, item.ReportSettings));
                                        }
                                    }
                                }
                            }
                            else
                            {
                                ObjectTrl objectTrl = item.Trl as ObjectTrl;
                                if (objectTrl == null || args.DefaultReportSettings.IncludeSystemObjects || !objectTrl.SystemObject)
                                {
                                    args.Items.Add(item);
                                }
                            }
                        }
                        // FillDataSet runs inside the using block, so the BackgroundProcess tracks
                        // progress and allows cancelling for the whole fill.
                        FillDataSet(args);
                    }
                    catch (Exception ex)
                    {
                        // On any error the exception is reported and the method returns before the
                        // completion step. A failed run never raises DataSetGenerated or opens a
                        // report.
                        NotificationManager.Exception(this, ex);
                        return;
                    }
                }
                // This runs after the BackgroundProcess is disposed. Only runs that were not
                // cancelled are marshalled to the UI thread through Global.BeginInvoke.
                if (!args.Cancelled)
                {
                    Global.BeginInvoke(new DataSetGeneratedHandler(this.InternalDataSetGenerated), this, args);
                }
            }
        }
        #endregion

        #region FillDataSet
        /// <summary>
        /// Protectecd method to create the DataSet, calling
        /// the CreateReportItem method for each item.
        /// </summary>
        protected virtual void FillDataSet(FillDataSetArgs args)
        {
            // Category numbers start at 1 and go up for each new category in this run.
            // dictionaryEnumeration maps each category prefix to the last item number that
            // actually wrote a row.
            int enumerationIndex = 1;

            Dictionary<string, int> dictionaryEnumeration = new Dictionary<string, int>();

            // The loop is driven by args.Position, so progress and Description follow it. A cancel
            // stops the loop before the next item and leaves the dataset partly filled.
            while (args.Position < args.Items.Count && !args.Cancelled)
            {
                ReportItem item = args.Items[args.Position];
                // An item whose location already has a DatabaseObject row is skipped, so repeated
                // entries for the same object are written only once.
                if (args.DataSet.DatabaseObject.FindByTrl(item.Trl.Location) == null)
                {
                    ITrl trl = item.Trl;

                    ObjectTrl objectTrl = trl as ObjectTrl;
                    // The same system-object rule as in the expansion step is applied here, so
                    // derived callers of FillDataSet get the same filtering.
                    if (objectTrl != null && !args.DefaultReportSettings.IncludeSystemObjects && objectTrl.SystemObject)
                    {
                        args.Position++;
                        continue;
                    }

                    ITrlType typeTrl = trl as ITrlType;
                    TrlParser parser;

                    // An object is grouped by its schema when it is not a type, is flagged
                    // InSchema, or is located under the connection's schema trl. Otherwise it is
                    // grouped by its type. The parser's string then becomes the item's category
                    // key.
                    if (typeTrl == null || typeTrl.InSchema || trl.Location.StartsWith(trl.Connection.SchemaTrl.Location + "/"))
                    {
                        parser = new TrlParser(trl.Connection.SchemaTrl);
                        parser.Schema = trl.Parser.Schema;
                    }
                    else
                    {
                        parser = new TrlParser(trl.Connection.TypeTrl);
                        parser.Type = trl.Parser.Type;
                    }

                    item.Category = parser.ToString();

                    item.Level = 1;

                    string enumeration;
                    BaseReportDataSet.CategoryRow catRow = args.DataSet.Category.FindByCategoryID(item.Category);
                    // The first item of a new category creates that category's row with the next
                    // number, so the third new category gets "3.". Later items in the category
                    // reuse the enumeration stored in the row.
                    if (catRow == null)
                    {
                        ITrl catTrl = TrlScheme.CreateTrl(item.Category, trl.Connection);
                        enumeration = Global.GetString(typeof(ReportGenerator), "{0}.", enumerationIndex++);
                        AddCategory(args.DataSet, item.Category, enumeration, catTrl.Description);
                    }
                    else
                    {
                        enumeration = catRow.Enumeration;
                    }

                    // Item numbers continue from the last item in the category that wrote a row.
                    // If category "2." has already written two items, the next one is numbered
                    // "2.3.". A view that writes nothing does not use up a number, so the next
                    // item gets the same val.
                    int val;
                    if (dictionaryEnumeration.ContainsKey(enumeration))
                    {
                        val = dictionaryEnumeration[enumeration] + 1;
                    }
                    else
                    {
                        val = 1;
                    }

                    item.Enumeration = Global.GetString(typeof(ReportGenerator), "{0}{1}.", enumeration, val);

                    // here creates the eprortview
                    IReportView view = (IReportView)ViewFactory.CreateView(ReportViewTypes.SchemaReport, trl, item);

                    if (view != null)
                    {
                        // Change the value in case the settings changed and need to be included.
                        if (item.ReportSettings != args.DefaultReportSettings)
                        {
                            // Only ExcludePropertyItems and IncludeComments are copied from the
                            // defaults. The item's other settings are left as they are.
                            item.ReportSettings.ExcludePropertyItems.Clear();
                            foreach (string propName in args.DefaultReportSettings.ExcludePropertyItems)
                            {
                                item.ReportSettings.ExcludePropertyItems.Add(propName);
                            }
                            item.ReportSettings.IncludeComments = args.DefaultReportSettings.IncludeComments;
                        }

                        //Generate Schema Report
                        view.GenerateItem(args.DataSet);

                        // if generator saved dataset entry
                        if (args.DataSet.DatabaseObject.FindByTrl(trl.Location) != null)
                            dictionaryEnumeration[enumeration] = val;
                    }
                }
                // Position advances for every item, including skipped items and items with no
                // view, so FinishedSteps reaches TotalSteps.
                args.Position++;
            }
        }
        #endregion

        #region AddCategory
        /// <summary>
        /// Creates the row in the category table
        /// </summary>
        protected virtual void AddCategory(BaseReportDataSet dataset, string category, string enumeration, string description)
        {
            // Derived generators can override this to add category rows their own way.
            dataset.Category.AddCategoryRow(category, enumeration, description, null);
        }
        #endregion

        #region DataSetGenerated
        /// <summary>
        /// Handle this event if you need to be notify of the dataset being generated
        /// </summary>
        public event DataSetGeneratedHandler DataSetGenerated;
        #endregion

        #region InternalDataSetGenerated
        private void InternalDataSetGenerated(object sender, FillDataSetArgs args)
        {
            // When any handler is attached, it receives the result and no ReportForm is opened.
            // Otherwise the SchemaReport from CreateReport is added to the main form as a new
            // document.
            if (DataSetGenerated != null)
            {
                DataSetGenerated(this, args);
            }
            else
            {
                if (!args.Cancelled)
                {
                    Global.MainForm.AddDocument(new ReportForm(CreateReport(args.DataSet, args.DefaultReportSettings)));
                }                
            }
        }
        #endregion

        #region CreateReport

        /// <summary>
        /// Creates the report to send to the user
        /// </summary>
        /// <param name="dataset">DataSet to use in the report</param>
        /// <param name="settings">The report inclusion settings</param>
        /// <returns>The SchemaReport</returns>
        public virtual SchemaReport CreateReport(BaseReportDataSet dataset, ReportSettings settings)
        {
            // The report takes the given settings and dataset by reference. A derived generator
            // can override this to return its own SchemaReport.
            SchemaReport report = new SchemaReport();
            report.ReportSettings = settings;
            report.DataSet = dataset;

            return report;
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // Dispose only detaches the DataSetGenerated handlers. It does not cancel a generation
            // that is already running.
            DataSetGenerated = null;
        }

        #endregion
    }
}
