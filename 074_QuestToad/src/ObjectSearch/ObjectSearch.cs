/*
 * Runs a text search over object names, column names and source code on a worker thread, and fills
 * searchCriteria.resultTable with matching rows. Search stores the criteria and starts
 * ThreadObjectSearch, which sizes the progress count in CalculateTicks and then runs SearchTrls.
 * SearchTrls first searches schema-scoped items under every chosen schema, then searches the items
 * that live outside schemas. In the schema pass, connection-wide column and source queries are
 * tried first, and only the items they leave are walked child by child through AppendToDataTable
 * and AppendToDataTableColumn, which match text and add keyed rows. Progress is kept in
 * finishedSteps and totalSteps, status text in description, and the volatile cancel flag is polled
 * throughout. When the work ends or fails, Finished posts the results, the error and the collected
 * per-item exceptions back to the caller control's thread.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Quest.Toad.Trl;
using Quest.Toad.Db;
using System.Threading;
using System.Windows.Forms;
using System.Data;
using System.Linq;
using System.Globalization;
using Quest.Toad.Util;

namespace Quest.Toad.ObjectSearch
{
    sealed class ObjectSearch : Processing.IBackgroundTask
    {
        /// <summary>
        /// A parsed schema equal to this value is treated as no schema, and the Add*Result methods
        /// then write null in the schema cell.
        /// </summary>
        private const string QUEST_SCHEMA_PLACE_HOLDER = "QUEST_SCHEMA_PLACE_HOLDER";

        /// <summary>
        /// Signature of the completion callback; Finished invokes it on the caller control's thread
        /// with this instance as sender.
        /// </summary>
        public delegate void SearchDone(object sender, ObjectSearchEventArgs e);

        /// <summary>
        /// Separator placed between the parent location and the column location in a result row's
        /// key, so a column row never collides with the plain object row keyed by the parent's
        /// location alone.
        /// </summary>
        public const string columnTag = "//COLUMNS//";
        /// <summary>
        /// Separator used in source-code result keys, either after the object location or between
        /// parent and child locations, keeping source rows distinct from object and column rows.
        /// </summary>
        private const string sourceTag = "//SOURCE//";

        /// <summary>
        /// Localized templates for the status text shown through Description and for captions and
        /// error messages; their {0} and {1} slots are filled with String.Format where they are
        /// used.
        /// </summary>
        private string TITLE_FMT0 = Global.GetString(typeof(ObjectSearch), "Object Search {0}");
        private string RETRIEVING_CACHE = Global.GetString(typeof(ObjectSearch), "Checking/retrieving data cache");
        private string SEARCHING_FMT0 = Global.GetString(typeof(ObjectSearch), "Searching {0}");
        private string SEARCHING_FMT1 = Global.GetString(typeof(ObjectSearch), "Searching {0} in {1}");
        private string SEARCHING_COLUMNS_FMT0 = Global.GetString(typeof(ObjectSearch), "Searching columns for {0}");
        private string SEARCHING_COLUMNS_FMT1 = Global.GetString(typeof(ObjectSearch), "Searching columns of {0} in {1}");
        private string SEARCHING_SOURCE_FMT0 = Global.GetString(typeof(ObjectSearch), "Searching source for {0}");
        private string SEARCHING_SOURCE_FMT1 = Global.GetString(typeof(ObjectSearch), "Searching source for {0} in {1}");
        private string COLUMN_CAPTION_FMT0 = Global.GetString(typeof(ObjectSearch), "{0} Column");
        private string SOURCE_CODE_CAPTION_FMT0 = Global.GetString(typeof(ObjectSearch), "{0} Source Code");
        private string ERROR_TICKS_FMT0 = Global.GetString(typeof(ObjectSearch), "Error calculating object count for {0}");
        private string ERROR_TRL_FMT0 = Global.GetString(typeof(ObjectSearch), "Error searching {0}, search results may be incomplete");


        /// <summary>
        /// Current status line read through Description; each search phase overwrites it before
        /// doing its work.
        /// </summary>
        private string description = String.Empty;

        /// <summary>
        /// Worker thread created by Search; CanCancel reports whether it exists.
        /// </summary>
        private Thread thread;
        private SearchCriteria searchCriteria;
        private Control callerControl;
        private SearchDone callerDelegate;
        private Exception searchException;
        /// <summary>
        /// True unless the criteria disable caching. It selects how progress is counted: per child
        /// item, from CalculateTicks, when true, and per list and schema when false.
        /// </summary>
        private bool cache;

        /// <summary>
        /// Progress counters exposed through FinishedSteps and TotalSteps for the background task;
        /// both are reset at the start of ThreadObjectSearch.
        /// </summary>
        private int finishedSteps;
        private int totalSteps;

        /// <summary>
        /// Set by Cancel from another thread and polled by every loop of the worker, so it is
        /// volatile to make each read see the latest write.
        /// </summary>
        private volatile bool cancel;

        public ObjectSearch()
        {
        }

        /// <summary>
        /// Stores the criteria, control and callback for the worker and starts it, returning at
        /// once; results arrive later through the delegate. With no control, the status starts as
        /// the unformatted title template and Finished makes no callback.
        /// </summary>
        public void Search(SearchCriteria criteria, Control c, SearchDone d)
        {
            // SetApartmentState has to be called before Start, which is why the thread is
            // configured here and started only at the end.
            thread = Plugin.Plugin.CreateThread(new ThreadStart(ThreadObjectSearch));
            thread.SetApartmentState(ApartmentState.MTA);
            searchCriteria = criteria;
            cache = !criteria.CachingDisabled;
            callerControl = c;

            if (c != null)
            {
                description = c.Text;
            }
            else
            {
                description = TITLE_FMT0;
            }

            callerDelegate = d;

            thread.Start();
        }

        /// <summary>
        /// Clears a previous Cancel so the same instance can run another search; nothing else in
        /// the class resets the flag.
        /// </summary>
        internal void ResetCancelFlag()
        {
            cancel = false;
        }

        /// <summary>
        /// Worker entry point. Counting runs before searching because the search loops step against
        /// totalSteps. Any exception, including a thread abort, is stored for the callback instead
        /// of escaping. The finally block always disposes the process and reports completion, and
        /// the outer empty catch keeps a failure inside that finally block from ending the thread
        /// with an unhandled exception.
        /// </summary>
        private void ThreadObjectSearch()
        {
            try
            {
                finishedSteps = 0;
                totalSteps = 0;

                // This task is handed to BackgroundProcess through its IBackgroundTask members.
                // The process lives only while the work runs and is disposed in the finally block
                // below.
                Processing.BackgroundProcess process = new Processing.BackgroundProcess(this);

                try
                {

                    CalculateTicks();
                    SearchTrls();
                }
                catch (ThreadAbortException ex)
                {
                    searchException = ex;
                }
                catch (Exception ex)
                {
                    searchException = ex;
                }
                finally
                {
                    process.Dispose();
                    Finished();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Notify UI the search is complete.
        /// </summary>
        private void Finished()
        {
            // Both the control and the delegate must be set, or the results stay only in
            // searchCriteria.resultTable. BeginInvoke posts the callback to the control's thread
            // without waiting, so the worker can exit while the handler runs.
            if (callerControl != null && callerDelegate != null)
            {
                // The event args carry the filled table, the Append flag, the connection, any
                // fatal exception and the per-item exceptions collected during counting and
                // searching.
                ObjectSearchEventArgs args = new ObjectSearchEventArgs(searchCriteria.resultTable, searchCriteria.Append, (Connection)searchCriteria.Connection, searchException, searchCriteria.Exceptions);
                callerControl.BeginInvoke(callerDelegate, new object[] { this, args });
            }
        }

        /// <summary>
        /// Sizes the progress bar. Without caching, the size is a formula over list counts. With
        /// caching, every child object is counted, so each item that is searched can advance one
        /// step.
        /// </summary>
        private void CalculateTicks()
        {
            description = RETRIEVING_CACHE;

            // Initially set it way too high so the progress bar doesn't go over if it reaches a cache
            totalSteps = searchCriteria.SearchTypes.Count + searchCriteria.SearchSources.Count + searchCriteria.SearchColumns.Count;
            
            int searchTicks = 0;

            // Without caching, each type and source is stepped once per schema and once more in
            // the no-schema pass. For 3 schemas, 2 types and 1 source the total is (3 + 1) * (2 +
            // 1) = 12. Column lists are not part of this formula.
            if (!cache)
            {
                finishedSteps = 0;
                totalSteps = (searchCriteria.SearchSchemas.Count + 1) * (searchCriteria.SearchTypes.Count + searchCriteria.SearchSources.Count);
                return;
            }

            // types
            searchTicks += CalculateItemTicks(searchCriteria.SearchTypes, SearchType.ObjectName);
            // On cancel, the early return keeps the oversized first estimate and the partly
            // advanced finishedSteps. The search methods then do no more work because they check
            // the same flag.
            if (cancel)
            {
                return;
            }

            // sources
            searchTicks += CalculateItemTicks(searchCriteria.SearchSources, SearchType.SourceCode);
            if (cancel)
            {
                return;
            }

            // columns
            searchTicks += CalculateItemTicks(searchCriteria.SearchColumns, SearchType.ColumnName);
            if (cancel)
            {
                return;
            }

            // finishedSteps was advanced once per item while counting; it is zeroed so the real
            // search starts the bar at the beginning of the computed total.
            finishedSteps = 0;
            totalSteps = searchTicks;
        }

        /// <summary>
        /// Counts the steps one group of search items will take in cached mode, advancing
        /// finishedSteps by one per item as it goes. An item served by one filtered or
        /// connection-wide query counts as a single step. Otherwise its children are counted, under
        /// each chosen schema when the item is schema-scoped. Counting failures are added to
        /// searchCriteria.Exceptions and skipped, so the total may come out low but the search
        /// still runs.
        /// </summary>
        private int CalculateItemTicks(TrlCollection trls, SearchType searchType)
        {
            int searchTicks = 0;

            foreach (ITrl trl in new Util.Iterators.IterIsolate(trls))
            {
                if (cancel)
                {
                    return searchTicks;
                }

                finishedSteps++;

                ITrlType typeTrl = trl as ITrlType;
                FilteredSqlTrl fTrl = trl as FilteredSqlTrl;
                // A filtered list used for name search gets one tick because AppendToDataTable
                // does not step its children: SearchText receives doStep false whenever fTrl is
                // set.
                if (searchType == SearchType.ObjectName && fTrl != null)
                {
                    searchTicks++;
                    continue;
                }
                // When the connection supports a single column query, or (in the next check) a
                // single source query, for this parser type, the whole item is one tick.
                if (searchType == SearchType.ColumnName && ((Connection)trl.Connection).SearchColumnQuerySupported(trl.Parser.Type))
                {
                    searchTicks++;
                    continue;
                }
                if (searchType == SearchType.SourceCode && ((Connection)trl.Connection).SearchSourceQuerySupported(trl.Parser.Type))
                {
                    searchTicks++;
                    continue;
                }
                // Schema-scoped items, and items that are not ITrlType at all, are counted under
                // each chosen schema by building the location item/schema. With schemas holding 10
                // and 5 objects, the item adds 15 ticks. GetTrlCount is used when the list offers
                // it; otherwise the children are fetched and counted.
                if (typeTrl == null || typeTrl.InSchema)
                {
                    foreach (string schema in new Util.Iterators.IterIsolate(searchCriteria.SearchSchemas))
                    {
                        try
                        {
                            if (cancel)
                            {
                                return searchTicks;
                            }

                            // The schema name is encoded before it is appended to the location
                            // path. A result that is not an ITrlList adds nothing.
                            ITrlList schemaListTrl = TrlScheme.CreateTrl((trl.Location + "/" + TrlParser.Encode(schema)), searchCriteria.Connection) as ITrlList;
                            ITrlListExtended listTrlExtended = schemaListTrl as ITrlListExtended;
                            if (listTrlExtended != null)
                            {
                                searchTicks += listTrlExtended.GetTrlCount();
                            }
                            else if (schemaListTrl != null)
                            {
                                searchTicks += schemaListTrl.GetTrls().Count;
                            }
                            continue;
                        }
                        catch (Exception ex)
                        {
                            // A failing schema is recorded and the loop moves on to the next
                            // schema, so one bad schema does not stop the count.
                            if (searchCriteria.Exceptions == null)
                            {
                                searchCriteria.Exceptions = new List<Exceptions.InformationException>();
                            }
                            searchCriteria.Exceptions.Add(new Exceptions.InformationException(MessageBoxIcon.Stop, String.Format(ERROR_TICKS_FMT0, trl.Description), ex));
                        }
                    }
                    // The schema loop already covered this item, so the direct count below is
                    // skipped.
                    continue;
                }
                
                // Items outside any schema are counted by their own children, with the same
                // preference for GetTrlCount.
                try
                {
                    if (cancel)
                    {
                        return searchTicks;
                    }

                    ITrlList listTrl = trl as ITrlList;
                    ITrlListExtended listTrlExtended = listTrl as ITrlListExtended;
                    if (listTrlExtended != null)
                    {
                        searchTicks += listTrlExtended.GetTrlCount();
                    }
                    else if (listTrl != null)
                    {
                        searchTicks += listTrl.GetTrls().Count;
                    }
                }
                catch (Exception ex)
                {
                    if (searchCriteria.Exceptions == null)
                    {
                        searchCriteria.Exceptions = new List<Exceptions.InformationException>();
                    }
                    searchCriteria.Exceptions.Add(new Exceptions.InformationException(MessageBoxIcon.Stop, String.Format(ERROR_TICKS_FMT0, trl.Description), ex));
                }
            }

            return searchTicks;
        }

        /// <summary>
        /// Runs the schema-scoped pass and then the schema-free pass, skipping either one once
        /// cancelled. The status is set to the connection title before and after.
        /// </summary>
        private void SearchTrls()
        {
            description = String.Format(TITLE_FMT0, searchCriteria.Connection);

            if (!cancel)
            {
                SearchTrlsInSchemas();
            }

            if (!cancel)
            {
                SearchTrlsNoSchemas();
            }

            description = String.Format(TITLE_FMT0, searchCriteria.Connection);
        }

        /// <summary>
        /// Performs queries against trls that have schemas.
        /// </summary>
        private void SearchTrlsInSchemas()
        {
            // Only the first column item and the first source item are passed on, and each is used
            // for its Connection. The connection query itself receives the whole criteria.
            ITrl schemaSearchColumnTrl = searchCriteria.SearchColumns.Count > 0 ? searchCriteria.SearchColumns[0] : null;

            // If cancel was pressed prior to search
            if (cancel)
            {
                return;
            }

            // Query
            // Populate columns for schemas
            TrlCollection searchColumns = QuerySchemaForColumns(schemaSearchColumnTrl);

            // The collections returned by the two queries hold the items the connection query left
            // for per-schema searching. They are the full criteria lists when no query ran or the
            // query failed.
            ITrl schemaSearchSourceTrl = searchCriteria.SearchSources.Count > 0 ? searchCriteria.SearchSources[0] : null;

            // If cancel was pressed prior to search
            if (cancel)
            {
                return;
            }

            // Query
            // Populate sources for schemas
            TrlCollection searchSources = QuerySchemaForSource(schemaSearchSourceTrl);

            // Loop through the schemas
            foreach (string schema in searchCriteria.SearchSchemas)
            {
                // Based on the type
                foreach (ITrl searchTypeTrl in searchCriteria.SearchTypes)
                {
                    // Each type is searched under every schema as the location type/schema, unless
                    // it is an ITrlType that lives outside schemas, which the no-schema pass
                    // handles.
                    ITrlType typeTrl = searchTypeTrl as ITrlType;
                    if (typeTrl == null || typeTrl.InSchema)
                    {
                        description = String.Format(SEARCHING_FMT1, searchTypeTrl.Name, schema);

                        // Search objects
                        AppendToDataTable(searchTypeTrl.Location + "/" + TrlParser.Encode(schema), false);
                    }
                    if (cancel)
                    {
                        return;
                    }

                    // In uncached mode each type counts one step per schema, matching the (schemas
                    // + 1) factor in CalculateTicks. Cached mode steps per child inside the search
                    // methods instead.
                    if (!cache)
                    {
                        finishedSteps++;
                    }
                }


                // Only ITrlListSource items are searched here; other schema-scoped source items
                // are passed over in this pass.
                foreach (ITrl searchSourceTrl in searchSources)
                {
                    ITrlType sourceTrl = searchSourceTrl as ITrlType;
                    if (sourceTrl == null || sourceTrl.InSchema)
                    {
                        ITrlListSource listTrl = searchSourceTrl as ITrlListSource;
                        if (listTrl != null)
                        {
                            description = String.Format(SEARCHING_SOURCE_FMT1, listTrl.Caption, schema);

                            // Search sources
                            AppendToDataTable(searchSourceTrl.Location + "/" + TrlParser.Encode(schema), true);
                        }
                    }
                    // Cancel leaves only this inner loop. The following loops and schemas then
                    // stop at their own cancel checks.
                    if (cancel)
                    {
                        break;
                    }

                    // The cast to object makes this a reference-identity test: is the collection
                    // still the criteria's own list? When the connection query supplied a
                    // different one, QuerySchemaForSource has already advanced finishedSteps for
                    // the sources it covered.
                    if (!cache && (object)searchSources == (object)searchCriteria.SearchSources)
                    {
                        finishedSteps++;
                    }
                }

                foreach (ITrl searchColumnTrl in searchColumns)
                {
                    ITrlType columnTrl = searchColumnTrl as ITrlType;
                    if (columnTrl == null || columnTrl.InSchema)
                    {
                        description = String.Format(SEARCHING_COLUMNS_FMT1, searchColumnTrl.Name, schema);

                        // Search columns
                        TrlParser tempParser = new TrlParser(searchColumnTrl);
                        // A copy of the column item's parser gets the encoded schema name as its
                        // schema, and the item it yields is the one searched.
                        tempParser.Schema = TrlParser.Encode(schema);
                        AppendToDataTableColumn(tempParser.Trl);
                    }
                    if (cancel)
                    {
                        break;
                    }

                    if (!cache && (object)searchColumns == (object)searchCriteria.SearchColumns)
                    {
                        finishedSteps++;
                    }
                }
            }
        }

        /// <summary>
        /// Runs the connection's source-text query once for all schemas, adds each returned hit as
        /// a source result, and returns the source items still to be searched one schema at a time.
        /// It returns null if cancelled before starting. It returns the full criteria list when
        /// there is no item, when the query returns null, or when the query throws.
        /// </summary>
        private TrlCollection QuerySchemaForSource(ITrl searchSourceTrl)
        {
            List<ObjectSearchResultItem> returnItems = new List<ObjectSearchResultItem>();
            TrlCollection searchSources = null;

            if (cancel)
            {
                return searchSources;
            }

            try
            {
                if (searchSourceTrl != null)
                {
                    description = String.Format(SEARCHING_SOURCE_FMT0, searchSourceTrl.Connection.Name);
                    searchSources = ((Connection)searchSourceTrl.Connection).SearchSourceQuery(searchCriteria, ref returnItems);
                    foreach (ObjectSearchResultItem item in returnItems)
                    {
                        AddSourceResult(item.ParentTrl, item.ChildTrl);
                    }

                    // Items the query covered are counted as finished: with 5 source items and 2
                    // left over, finishedSteps grows by 3.
                    finishedSteps = finishedSteps + searchCriteria.SearchSources.Count - ((searchSources != null) ? searchSources.Count : 0);
                }
            }
            catch
            {
                // Any failure falls back to searching every source item per schema; results
                // already added before the failure stay in the table.
                return searchCriteria.SearchSources;
            }

            return (searchSources != null) ? searchSources : searchCriteria.SearchSources;
        }

        /// <summary>
        /// Does the same as QuerySchemaForSource for column names: it runs the connection-wide
        /// column query, records its hits, advances progress for the column items it covered, and
        /// returns those still needing a per-schema walk.
        /// </summary>
        private TrlCollection QuerySchemaForColumns(ITrl searchColumnTrl)
        {
            List<ObjectSearchResultItem> returnItems = new List<ObjectSearchResultItem>();
            TrlCollection searchColumns = null;

            if (cancel)
            {
                return searchColumns;
            }

            try
            {
                if (searchColumnTrl != null)
                {
                    description = String.Format(SEARCHING_COLUMNS_FMT0, searchColumnTrl.Connection.Name);
                    searchColumns = ((Connection)searchColumnTrl.Connection).SearchColumnQuery(searchCriteria, ref returnItems);
                    foreach (ObjectSearchResultItem item in returnItems)
                    {
                        AddColumnResult(item.ParentTrl, item.ChildTrl);
                    }

                    finishedSteps = finishedSteps + searchCriteria.SearchColumns.Count - ((searchColumns != null) ? searchColumns.Count : 0);
                }
            }
            catch
            {
                return searchCriteria.SearchColumns;
            }

            return (searchColumns != null) ? searchColumns : searchCriteria.SearchColumns;
        }

        /// <summary>
        /// Performs queries against trls that don't have schemas.
        /// </summary>
        private void SearchTrlsNoSchemas()
        {
            // The per-item loops here take only ITrlType items with InSchema false, the complement
            // of the schema pass's condition, so each item is walked in only one of the two
            // passes.
            ITrl schemaSearchColumnTrl = searchCriteria.SearchColumns.Count > 0 ? searchCriteria.SearchColumns[0] : null;
            ITrl schemaSearchSourceTrl = searchCriteria.SearchSources.Count > 0 ? searchCriteria.SearchSources[0] : null;

            // Based on the type
            foreach (ITrl searchTypeTrl in searchCriteria.SearchTypes)
            {
                ITrlType typeTrl = searchTypeTrl as ITrlType;
                if (typeTrl != null && !typeTrl.InSchema)
                {
                    description = String.Format(SEARCHING_FMT0, searchTypeTrl.Name);

                    // Search objects
                    AppendToDataTable(searchTypeTrl, false);
                }
                if (cancel)
                {
                    return;
                }

                if (!cache)
                {
                    finishedSteps++;
                }
            }

            // The same list collects the column results and then, once cleared, the source results,
            // so column results are not handled again by the source loop.
            List<ObjectSearchResultItem> items = new List<ObjectSearchResultItem>();

            // The connection-wide column query runs again here without the try/catch of
            // QuerySchemaForColumns, so a failure ends the search and is reported through
            // searchException. Its returned collection is not used. Hits are added as column
            // results, and keys already present are skipped by AddColumnResult.
            if (schemaSearchColumnTrl != null)
            {
                description = String.Format(SEARCHING_COLUMNS_FMT0, schemaSearchColumnTrl.Name);
                ((Connection)schemaSearchColumnTrl.Connection).SearchColumnQuery(searchCriteria, ref items);
                foreach (ObjectSearchResultItem item in items)
                {
                    AddColumnResult(item.ParentTrl, item.ChildTrl);
                }
            }

            foreach (ITrl searchColumnTrl in searchCriteria.SearchColumns)
            {
                ITrlType columnTrl = searchColumnTrl as ITrlType;
                if (columnTrl != null && !columnTrl.InSchema)
                {
                    description = String.Format(SEARCHING_COLUMNS_FMT0, searchColumnTrl.Name);

                    // Search columns
                    AppendToDataTableColumn(searchColumnTrl);
                }
                if (cancel)
                {
                    return;
                }

                if (!cache)
                {
                    finishedSteps++;
                }
            }

            // The status caption prefers the list-source caption and falls back to the item name.
            if (schemaSearchSourceTrl != null)
            {
                ITrlListSource sourceTmp = schemaSearchSourceTrl as ITrlListSource;
                if (sourceTmp != null)
                {
                    description = String.Format(SEARCHING_SOURCE_FMT0, sourceTmp.Caption);
                }
                else
                {
                    description = String.Format(SEARCHING_SOURCE_FMT0, schemaSearchSourceTrl.Name);
                }

                items.Clear();
                ((Connection)schemaSearchSourceTrl.Connection).SearchSourceQuery(searchCriteria, ref items);
                foreach (ObjectSearchResultItem item in items)
                {
                    AddSourceResult(item.ParentTrl, item.ChildTrl);
                }
            }

            // Schema-free source items are searched directly. The ITrlListSource cast only
            // supplies a caption, so items that are not list sources are searched here too.
            foreach (ITrl searchSourceTrl in searchCriteria.SearchSources)
            {
                ITrlType sourceTrl = searchSourceTrl as ITrlType;
                if (sourceTrl != null && !sourceTrl.InSchema)
                {
                    ITrlListSource listTrl = searchSourceTrl as ITrlListSource;
                    description = String.Format(SEARCHING_SOURCE_FMT0, listTrl != null ? listTrl.Caption : searchSourceTrl.Name);

                    // Search sources
                    AppendToDataTable(searchSourceTrl, true);
                }
                if (cancel)
                {
                    return;
                }

                if (!cache)
                {
                    finishedSteps++;
                }
            }
        }

        /// <summary>
        /// Adds childTrl as an object row when its name matches. doStep decides whether this item
        /// advances progress; AppendToDataTable sets it only for cached, unfiltered name searches.
        /// </summary>
        private void SearchText(ITrl childTrl, bool doStep)
        {
            if (childTrl != null)
            {
                if (MatchText(childTrl.Name))
                {
                    AddTypeResult(childTrl);
                }
            }

            if (doStep)
                finishedSteps++;
        }

        /// <summary>
        /// Walks the column children of a table-like item and adds a row for each matching column
        /// name; items that are not ITrlColumnList add nothing. In cached mode the parent counts
        /// one step whether or not anything matched, and a cancel returns before that step.
        /// </summary>
        private void SearchColumn(ITrl parentTrl)
        {
            if (parentTrl != null)
            {
                ITrlColumnList tempTrl = parentTrl as ITrlColumnList;
                if (tempTrl != null)
                {
                    foreach (ITrl childTrl in tempTrl.GetColumnTrls())
                    {
                        if (CanCancel && cancel)
                        {
                            return;
                        }

                        if (MatchText(childTrl.Name))
                        {
                            AddColumnResult(parentTrl, childTrl);
                        }
                    }
                }
            }

            if (cache)
            {
                finishedSteps++;
            }
        }

        private void SearchSourceCode(ITrl childTrl)
        {
            SearchSourceCode(childTrl, null);
        }

        /// <summary>
        /// Reads the object's source text, taking TextFromServer for ITrlCode items and Source
        /// otherwise, and matches it with the same rules as names. System objects are never added.
        /// parentTrl, when given, becomes the parent of the result row. One cached step is taken
        /// per item.
        /// </summary>
        private void SearchSourceCode(ITrl childTrl, ITrl parentTrl)
        {
            ITrlSource srcTrl = childTrl as ITrlSource;
            ObjectTrl objTrl = childTrl as ObjectTrl;
            string sourceText = null;
            if (srcTrl is ITrlCode)
                sourceText = (childTrl as ITrlCode).TextFromServer;
            else if (srcTrl != null)
                sourceText = srcTrl.Source;
            if (objTrl == null || !objTrl.SystemObject)
            {
                if (srcTrl != null && MatchSourceCode(sourceText))
                {
                    AddSourceResult(parentTrl, childTrl);
                }
            }

            if (cache)
            {
                finishedSteps++;
            }
        }

        /// <summary>
        /// Adds one object row keyed by the item's location, and skips the item if that key is
        /// already in the table. Row values are schema, parent (null for objects), name, display
        /// type, key, image index and comment, in the table's column order.
        /// </summary>
        private void AddTypeResult(ITrl childTrl)
        {
            if (searchCriteria.resultTable.Rows.Contains(childTrl.Location))
            {
                return;
            }
                        
            TrlParser parser = new TrlParser(childTrl);

            // The image index stays -1 unless the item implements ITrlImages; the other Add*Result
            // methods follow the same rule.
            int index = -1;
            ITrlImages type = childTrl as ITrlImages;
            if (type != null)
            {
                index = type.ImageIndex;
            }
            
            // The schema is written only when the parser found a database object and the schema is
            // not the placeholder; otherwise the schema cell is null.
            if (parser.DatabaseObject != null && parser.Schema != QUEST_SCHEMA_PLACE_HOLDER)
            {
                // LoadDataRow with false leaves the changes unaccepted. It finds a row by primary
                // key and updates it, or adds a new row when none matches.
                searchCriteria.resultTable.LoadDataRow(new object[] 
                { 
                    parser.Schema,
                    null,
                    childTrl.Name, 
                    TrlScheme.ResolveDisplayName(parser.Type, childTrl.Connection), 
                    childTrl.Location,
                    index,
                    childTrl.Comment()
                }, false);
            }
            else
            {
                searchCriteria.resultTable.LoadDataRow(new object[] 
                { 
                    null,
                    null,
                    childTrl.Name, 
                    TrlScheme.ResolveDisplayName(parser.Type, childTrl.Connection), 
                    childTrl.Location,
                    index,
                    childTrl.Comment()
                }, false);
            }
        }

        /// <summary>
        /// Adds one column row keyed as parent location + column tag + column location. A key
        /// already present is skipped, so a column found by both the connection query and a
        /// per-table walk appears once.
        /// </summary>
        private void AddColumnResult(ITrl parentTrl, ITrl childTrl)
        {
            if (searchCriteria.resultTable.Rows.Contains(parentTrl.Location + columnTag + childTrl.Location))
            {
                return;
            }

            ITrlParser parser = childTrl.Parser;

            int index = -1;
            ITrlImages type = childTrl as ITrlImages;
            if (type != null)
            {
                index = type.ImageIndex;
            }

            // The type caption falls back from the column's own type to the parent's type and then
            // to a localized 'Unknown', before being placed in the '{0} Column' template.
            string resolvedDisplayName = TrlScheme.ResolveDisplayName(parser.Type, childTrl.Connection);
            if (String.IsNullOrEmpty(resolvedDisplayName))
            {
                resolvedDisplayName = TrlScheme.ResolveDisplayName(parentTrl.Parser.Type, childTrl.Connection);
                if (String.IsNullOrEmpty(resolvedDisplayName))
                {
                    resolvedDisplayName = Global.GetString(typeof(ObjectSearch), "Unknown");
                }
            }
            string caption = String.Format(COLUMN_CAPTION_FMT0, resolvedDisplayName);

            // The last cell combines datatype and comment: the datatype alone, the comment alone,
            // or both through the '{0} - {1}' template.
            ITrlDatatype trlType = childTrl as ITrlDatatype;
            string additional = null;
            if (trlType != null)
            {
                additional = trlType.Datatype;
            }
            string comment = childTrl.Comment();
            if (!String.IsNullOrEmpty(comment))
            {
                if (String.IsNullOrEmpty(additional))
                {
                    additional = comment;
                }
                else
                {
                    additional = Global.GetString(typeof(ObjectSearch), "{0} - {1}", additional, comment);                
                }
            }

            if (parser.DatabaseObject != null && parser.Schema != QUEST_SCHEMA_PLACE_HOLDER)
            {
                searchCriteria.resultTable.LoadDataRow(new object[] 
                { 
                    parser.Schema,
                    parentTrl.Name,
                    childTrl.Name, 
                    caption, 
                    parentTrl.Location + columnTag + childTrl.Location,
                    index,
                    additional
                }, false);
            }
            else
            {
                searchCriteria.resultTable.LoadDataRow(new object[] 
                { 
                    null,
                    parentTrl.Name,
                    childTrl.Name, 
                    caption, 
                    parentTrl.Location + columnTag + childTrl.Location,
                    index,
                    additional
                }, false);
            }
        }

        /// <summary>
        /// Adds one source-code row. With a parent, the key is parent location + source tag + child
        /// location and the type cell holds the raw parser type. Without one, the key is child
        /// location + source tag and the type cell holds the '{0} Source Code' caption. The
        /// existence check looks up the parentless key form.
        /// </summary>
        private void AddSourceResult(ITrl parentTrl, ITrl childTrl)
        {
            if (!searchCriteria.resultTable.Rows.Contains(childTrl.Location + sourceTag))
            {
                ITrlParser parser = childTrl.Parser;

                int index = -1;
                ITrlImages type = childTrl as ITrlImages;
                if (type != null)
                {
                    index = type.ImageIndex;
                }

                if (parentTrl != null)
                {
                    searchCriteria.resultTable.LoadDataRow(new object[] 
                    { 
                        parser.Schema != QUEST_SCHEMA_PLACE_HOLDER ? parser.Schema : null, 
                        parentTrl.Name, 
                        childTrl.Name,
                        parser.Type,
                        parentTrl.Location + sourceTag + childTrl.Location,
                        index
                    }, false);
                }
                else
                {
                    searchCriteria.resultTable.LoadDataRow(new object[] 
                    { 
                        parser.Schema != QUEST_SCHEMA_PLACE_HOLDER ? parser.Schema : null, 
                        null, 
                        childTrl.Name,
                        String.Format(SOURCE_CODE_CAPTION_FMT0, TrlScheme.ResolveDisplayName(parser.Type, childTrl.Connection)),
                        childTrl.Location + sourceTag,
                        index
                    }, false);
                }
            }
        }

        /// <summary>
        /// Matches target against searchCriteria.Text using the current culture's comparison rules
        /// and honors CaseSensitive. For text 'EMP' and target 'EMPLOYEES', StartsWith and Contains
        /// match while Exact does not. Null or empty targets, and any comparison type not listed
        /// here, give false.
        /// </summary>
        private bool MatchText(string target)
        {
            if (target == null || target.Length == 0)
            {
                return false;
            }

            CompareInfo info = CultureInfo.CurrentCulture.CompareInfo;
            bool match = false;

            switch (searchCriteria.SearchType)
            {
                case ComparisonType.StartsWith:
                    if (searchCriteria.CaseSensitive)
                    {
                        match = info.IsPrefix(target, searchCriteria.Text, CompareOptions.None);
                    }
                    else
                    {
                        match = info.IsPrefix(target, searchCriteria.Text, CompareOptions.IgnoreCase);
                    }
                    break;

                case ComparisonType.Contains:
                    if (searchCriteria.CaseSensitive)
                    {
                        match = info.IndexOf(target, searchCriteria.Text, CompareOptions.None) != -1;
                    }
                    else
                    {
                        match = info.IndexOf(target, searchCriteria.Text, CompareOptions.IgnoreCase) != -1;
                    }
                    break;

                case ComparisonType.Exact:
                    if (searchCriteria.CaseSensitive)
                    {
                        match = info.Compare(target, searchCriteria.Text, CompareOptions.None) == 0;
                    }
                    else
                    {
                        match = info.Compare(target, searchCriteria.Text, CompareOptions.IgnoreCase) == 0;
                    }
                    break;
            }

            return match;
        }

        /// <summary>
        /// Source text is matched with the same rules as names.
        /// </summary>
        private bool MatchSourceCode(string test)
        {
            return MatchText(test);
        }
        
        #region Populate Trls
        /// <summary>
        /// Builds the item for a location path such as type/schema and searches it; a path that
        /// yields no item is ignored.
        /// </summary>
        private void AppendToDataTable(string path, bool source)
        {
            ITrl childTrl = TrlScheme.CreateTrl(path, searchCriteria.Connection);
            if (childTrl != null)
            {
                AppendToDataTable(childTrl, source);
                return;
            }
        }

        /// <summary>
        /// Searches the children of a list item, by name or by source text, and adds matching rows.
        /// The table's row collection is locked and put in load mode for the whole walk.
        /// EndLoadData always runs in the finally block, including on the early returns taken when
        /// cancelled. A failure is recorded against this item in searchCriteria.Exceptions, and the
        /// caller moves on to the next item.
        /// </summary>
        private void AppendToDataTable(ITrl trl, bool source)
        {
            if (cancel)
            {
                return;
            }

            lock (searchCriteria.resultTable.Rows.SyncRoot)
            {
                searchCriteria.resultTable.BeginLoadData();

                try
                {
                    if (cancel)
                    {
                        return;
                    }

                    ITrlList listTrl = trl as ITrlList;
                    FilteredSqlTrl fTrl = trl as FilteredSqlTrl;
                    ITrlListSource sTrl = trl as ITrlListSource;

                    if (listTrl != null)
                    {
                        ITrlUpdate up = trl as ITrlUpdate;
                        if (up != null)
                        {
                            up.BackgroundProcessing = false;
                        }

                        TrlCollection trls = null;
                        Filter.SqlFilterInfo fInfo = null;

                        // For name searches on a filtered list, the criteria become a filter
                        // object created from the list's FilterInfoType, so only matching children
                        // come back. StartsWith, Contains and Exact map to the starts-with,
                        // contains and equals like types. If that type does not produce an
                        // SqlFilterInfo, all children are read instead.
                        if (fTrl != null && !source)
                        {
                            fInfo = Activator.CreateInstance(fTrl.FilterInfoType) as Filter.SqlFilterInfo;
                            if (fInfo != null)
                            {
                                fInfo.CaseSensitive = searchCriteria.CaseSensitive;
                                fInfo.Criteria = searchCriteria.Text;
                                switch (searchCriteria.SearchType)
                                {
                                    case ComparisonType.Contains:
                                        fInfo.CriteriaType = Filter.FilterCriteriaType.ContainsLike;
                                        break;
                                    case ComparisonType.StartsWith:
                                        fInfo.CriteriaType = Filter.FilterCriteriaType.StartWithLike;
                                        break;
                                    case ComparisonType.Exact:
                                        fInfo.CriteriaType = Filter.FilterCriteriaType.EqualsLike;
                                        break;
                                }

                                trls = fTrl.GetFilteredTrls(fInfo);
                            }
                            else
                            {
                                trls = listTrl.GetTrls();
                            }
                        }
                        else
                        {
                            trls = listTrl.GetTrls();
                        }

                        foreach (ITrl childTrl in trls)
                        {
                            if (cancel)
                            {
                                return;
                            }

                            if (source)
                            {
                                // A source item without a deeper location has its children
                                // searched as they are. Otherwise the deeper location is appended
                                // to each child's string form, and every item found there is
                                // searched with the child as its parent. A single non-list item at
                                // that location is searched on its own.
                                if (sTrl == null || sTrl.DeeperTrlLocation == null || sTrl.DeeperTrlLocation.Length == 0)
                                {
                                    SearchSourceCode(childTrl);
                                }
                                else
                                {
                                    ITrl tempObjTrl = TrlScheme.CreateTrl(childTrl + "/" + sTrl.DeeperTrlLocation, searchCriteria.Connection);
                                    ITrlList tempObjListTrl = tempObjTrl as ITrlList;
                                    if (tempObjListTrl != null)
                                    {
                                        TrlCollection tempTrls = tempObjListTrl.GetTrls();
                                        foreach (ITrl tempObjChildTrl in tempTrls)
                                        {
                                            if (cancel)
                                            {
                                                return;
                                            }

                                            SearchSourceCode(tempObjChildTrl, childTrl);
                                        }
                                        // A child with no deeper items still takes one cached
                                        // step, since CalculateItemTicks counted it as a child.
                                        if (cache && tempTrls.Count == 0)
                                        {
                                            finishedSteps++;
                                        }
                                    }
                                    else
                                    {
                                        SearchSourceCode(tempObjTrl, childTrl);
                                    }
                                }
                            }
                            else
                            {
                                // Children of a filtered list do not step, since
                                // CalculateItemTicks gave the whole filtered list one tick.
                                SearchText(childTrl, cache && fTrl == null && !source);
                            }

                            if (cache)
                            {
                                // Yields the thread each time finishedSteps reaches a multiple of
                                // a tenth of the total. With 250 steps it yields at 25, 50 and so
                                // on; below 10 steps the divisor becomes 1 and it yields on every
                                // child.
                                int tenth = totalSteps / 10;
                                if (finishedSteps % ((tenth == 0) ? 1 : tenth) == 0)
                                {
                                    Thread.Sleep(0);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (searchCriteria.Exceptions == null)
                    {
                        searchCriteria.Exceptions = new List<Exceptions.InformationException>();
                    }
                    searchCriteria.Exceptions.Add(new Exceptions.InformationException(MessageBoxIcon.Stop, String.Format(ERROR_TRL_FMT0, trl.Description), ex));
                }
                finally
                {
                    searchCriteria.resultTable.EndLoadData();
                }
            }
        }

        /// <summary>
        /// Adds columns to the data table that match based on the search criteria.
        /// </summary>
        private void AppendToDataTableColumn(string path)
        {
            // Builds the item from a path without a connection argument and walks its columns; a
            // path that yields no item is ignored.
            ITrl childTrl = TrlScheme.CreateTrl(path);
            if (childTrl != null)
            {
                AppendToDataTableColumn(childTrl);
                return;
            }
        }

        /// <summary>
        /// Walks a list whose children are tables and matches each child's columns through
        /// SearchColumn. It uses the same locking, load mode, yielding and error recording as
        /// AppendToDataTable, but checks cancel only inside the loop.
        /// </summary>
        private void AppendToDataTableColumn(ITrl trl)
        {
            lock (searchCriteria.resultTable.Rows.SyncRoot)
            {
                searchCriteria.resultTable.BeginLoadData();

                try
                {
                    ITrlList listTrl = trl as ITrlList;
                    if (listTrl != null)
                    {
                        ITrlUpdate up = trl as ITrlUpdate;
                        if (up != null)
                        {
                            up.BackgroundProcessing = false;
                        }

                        TrlCollection trls = listTrl.GetTrls();
                        foreach (ITrl childTrl in trls)
                        {
                            if (CanCancel && cancel)
                            {
                                return;
                            }

                            SearchColumn(childTrl);

                            if (cache)
                            {
                                int tenth = totalSteps / 10;
                                if (finishedSteps % ((tenth == 0) ? 1 : tenth) == 0)
                                {
                                    Thread.Sleep(0);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (searchCriteria.Exceptions == null)
                    {
                        searchCriteria.Exceptions = new List<Exceptions.InformationException>();
                    }
                    searchCriteria.Exceptions.Add(new Exceptions.InformationException(MessageBoxIcon.Stop, String.Format(ERROR_TRL_FMT0, trl.Description), ex));
                }
                finally
                {
                    searchCriteria.resultTable.EndLoadData();
                }
            }
        }
        #endregion

        public string Description
        {
            get { return description; }
        }

        public bool CanCancel
        {
            // True once Search has created the worker thread; the column loops stop on cancel only
            // when this holds.
            get { return thread != null; }
        }

        public int TotalSteps
        {
            // Reported as one more than the counted steps so the total is never zero: before
            // counting, totalSteps is 0 and 1 is reported.
            get { return totalSteps + 1; }
        }

        public bool Processing
        {
            get { return true; }
        }

        public int FinishedSteps
        {
            get { return finishedSteps; }
        }

        public void Cancel()
        {
            // Only sets the flag. The worker stops at its next check and still reports completion
            // through Finished, with the rows found so far.
            cancel = true;
        }
    }
}
