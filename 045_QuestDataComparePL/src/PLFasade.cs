using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Text;
using Quest.DataCompare.PL.DataCompareOptions;
using Quest.DataCompare.PL.Enumerators;
using Quest.DataCompare.PL.Progress;

namespace Quest.DataCompare.PL
{
    /// <summary>
    /// The engine's entry for a project: reads both servers, pairs their tables and views, maps
    /// columns, and writes and runs the synchronization script.
    /// </summary>
    public class PLFasade
    {
        private readonly Server m_sourceServer;
        private readonly Server m_targetServer;
        private readonly List<ObjectWithColumnsPair> m_objectPairsList = new List<ObjectWithColumnsPair>();
        /// <summary>
        /// The server the last generated script is meant for; ExecuteScript runs it there.
        /// </summary>
        private Server m_destinationServer;

        public PLFasade(Server sourceServer, Server targetServer)
        {
            m_sourceServer = sourceServer;
            m_targetServer = targetServer;
        }

        /// <summary>
        /// Types of the servers last refreshed; the comparison reads them to treat Excel values.
        /// </summary>
        public static ServerType SourceServerType { get; private set; }
        public static ServerType TargetServerType { get; private set; }

        public IList<ObjectWithColumnsPair> ObjectPairsList
        {
            get { return m_objectPairsList; }
        }

        /// <summary>
        /// Reads both servers' models again; a null list reads every object.
        /// </summary>
        public void RefreshServers(ICommandProgress progress, List<DatabaseObject> objectList)
        {
            SourceServerType = m_sourceServer.ServerType;
            TargetServerType = m_targetServer.ServerType;
            m_sourceServer.ClearData();
            m_targetServer.ClearData();
            m_sourceServer.FillData(progress, objectList);
            m_targetServer.FillData(progress, objectList);
        }

        /// <summary>
        /// Pairs source and target tables and views by name (case-insensitive). When each side holds
        /// one object (a grid, a sheet against a table), the two are paired whatever their names.
        /// </summary>
        public void CreateObjectPairs()
        {
            m_objectPairsList.Clear();
            List<ObjectWithColumns> sources = objectsOf(m_sourceServer);
            List<ObjectWithColumns> targets = objectsOf(m_targetServer);
            foreach (ObjectWithColumns source in sources)
            {
                ObjectWithColumns target = targets.Find(t => string.Equals(t.Name, source.Name, StringComparison.OrdinalIgnoreCase));
                if (target == null && sources.Count == 1 && targets.Count == 1)
                    target = targets[0];
                if (target == null)
                    continue;
                ObjectWithColumnsPair pair = new ObjectWithColumnsPair();
                pair.Source = source;
                pair.Target = target;
                source.PairObject = pair;
                target.PairObject = pair;
                m_objectPairsList.Add(pair);
            }
        }

        private static List<ObjectWithColumns> objectsOf(Server server)
        {
            List<ObjectWithColumns> objects = new List<ObjectWithColumns>();
            foreach (Database schema in server.SchemaList)
            {
                foreach (DatabaseEntity table in schema.Tables)
                    objects.Add((ObjectWithColumns)table);
                foreach (DatabaseEntity view in schema.Views)
                    objects.Add((ObjectWithColumns)view);
            }
            return objects;
        }

        public void AutoMapAll()
        {
            foreach (ObjectWithColumnsPair pair in m_objectPairsList)
                AutoMapObject(pair);
        }

        /// <summary>
        /// Maps the pair's columns again from scratch: by name, keys from primary key or unique columns.
        /// </summary>
        public void AutoMapObject(ObjectWithColumnsPair pair)
        {
            pair.ColumnPairs.Clear();
            pair.CreatePairColumnsWithSources();
            pair.AutoMapColumns();
        }

        /// <summary>
        /// Writes the script into the caller's stream, keeping statement positions in tempFolder so
        /// that ExecuteScript can run it.
        /// </summary>
        public ScriptKeeper GenerateScript(Stream stream, Encoding encoding, string tempFolder, bool syncForward,
            List<ObjectWithColumnsPair> pairs, RowsLimitType rowsLimitType, int rowsLimit, SynchOptions syncOptions, ICommandProgress progress)
        {
            return generateScript(new ScriptKeeper(stream, encoding, tempFolder), false, syncForward, pairs, rowsLimitType, rowsLimit, syncOptions, progress);
        }

        /// <summary>
        /// Writes the script into the caller's stream only; the keeper notes where the first
        /// bytesToLoad bytes end.
        /// </summary>
        public ScriptKeeper GenerateScript(Stream stream, Encoding encoding, int bytesToLoad, bool syncForward,
            List<ObjectWithColumnsPair> pairs, RowsLimitType rowsLimitType, int rowsLimit, SynchOptions syncOptions, ICommandProgress progress)
        {
            return generateScript(new ScriptKeeper(stream, encoding, bytesToLoad), true, syncForward, pairs, rowsLimitType, rowsLimit, syncOptions, progress);
        }

        private ScriptKeeper generateScript(ScriptKeeper sk, bool isUsedByGenerateDataScript, bool syncForward,
            List<ObjectWithColumnsPair> pairs, RowsLimitType rowsLimitType, int rowsLimit, SynchOptions syncOptions, ICommandProgress progress)
        {
            Server source = syncForward ? m_sourceServer : m_targetServer;
            m_destinationServer = syncForward ? m_targetServer : m_sourceServer;

            long rowsToSync = 0;
            RowCounts counts = new RowCounts();
            foreach (ObjectWithColumnsPair pair in pairs)
            {
                ComparisonKeeper keeper = pair.DataDiff.ComparisonKeeper;
                rowsToSync += keeper.RowCountCheckedForSync;
                counts.SourceOnly += keeper.SourceOnlyRowCountForSync;
                counts.TargetOnly += keeper.TargetOnlyRowCountForSync;
                counts.Different += keeper.DifferentRowCountForSync;
            }
            progress.SetStepInterval(0, (int)rowsToSync);
            progress.SetIndexInterval(0, (int)rowsToSync);

            OperationScripter.SynchronizationState state = new OperationScripter.SynchronizationState();
            state.SynchForward = syncForward;
            state.ScriptingType = rowsLimitType;
            state.ScriptingLimit = rowsLimit;
            state.SynchOptions = syncOptions;
            state.ScriptKeeper = sk;
            state.DestinationServer = m_destinationServer;
            state.Progress = progress;
            state.RowsInTrans = syncOptions.StatementsInTransaction;
            if (rowsLimitType == RowsLimitType.RecordsFromTop)
                state.RowLimit = rowsLimit;
            else if (rowsLimitType == RowsLimitType.PercentsFromTop)
                state.RowLimit = rowsToSync * rowsLimit / 100;

            // The header is a comment outside every statement, so running the script skips it.
            if (syncOptions.ScriptHeader)
                sk.Write(m_destinationServer.ScriptHeader(source.Connection.Parameters.DataSource, syncOptions,
                    m_destinationServer.Connection.Parameters.CurrentDB, source.Connection.Parameters.CurrentDB, isUsedByGenerateDataScript) + Environment.NewLine);
            writeStatement(sk, m_destinationServer.ScriptInit(syncOptions));
            if (syncOptions.ScriptUseDatabase)
                writeStatement(sk, m_destinationServer.ScriptUseDatabase());
            if (syncOptions.DisableTriggers)
                writeStatements(sk, m_destinationServer.SelectedDatabase.ScriptDisableDDLTriggers());
            OperationScripter.ScriptBeginTran(state, TranType.WholeScriptInTransaction);

            int scriptedTotal = 0;
            foreach (ObjectWithColumnsPair pair in pairs)
            {
                ObjectWithColumns table = syncForward ? pair.Target : pair.Source;
                state.TablePair = pair;
                state.RowLimitPerTable = rowsLimit;
                if (syncOptions.DisableTriggers)
                    writeStatements(sk, table.ScriptDisableTriggers());
                if (syncOptions.DisableForeignKeys)
                    writeStatements(sk, table.ScriptDisableForeignKeys());
                if (syncOptions.DropCreatePrimaryKeysIndexesUniqueConstraints)
                    writeStatements(sk, table.ScriptDropPrimaryKeyIndexes());
                OperationScripter.ScriptBeginTran(state, TranType.EachTableInTransaction);

                new DeleteScripter().Script(state, ref scriptedTotal);
                new UpdateScripter().Script(state, ref scriptedTotal);
                new InsertScripter().Script(state, ref scriptedTotal);

                OperationScripter.ScriptCommit(state, TranType.EachTableInTransaction);
                if (syncOptions.DropCreatePrimaryKeysIndexesUniqueConstraints)
                    writeStatements(sk, table.ScriptCreatePrimaryKeyIndexes());
                if (syncOptions.DisableForeignKeys)
                    writeStatements(sk, table.ScriptEnableForeignKeys());
                if (syncOptions.DisableTriggers)
                    writeStatements(sk, table.ScriptEnableTriggers());
            }

            // A last batch of fewer than N statements is still open here.
            OperationScripter.ScriptCommit(state, TranType.WholeScriptInTransaction | TranType.EachNOperationsInTransaction);
            if (syncOptions.DisableTriggers)
                writeStatements(sk, m_destinationServer.SelectedDatabase.ScriptEnableDDLTriggers());

            sk.CloseScriptFile();
            syncOptions.GeneratedRowCounts = counts;
            syncOptions.GeneratedScriptSize = sk.GetScriptFileSize();
            syncOptions.ScriptSizeInMemory = sk.ScriptSizeInMemory;
            return sk;
        }

        private static void writeStatement(ScriptKeeper sk, string statement)
        {
            if (!string.IsNullOrEmpty(statement))
                sk.WriteStatement(statement + Environment.NewLine);
        }

        private static void writeStatements(ScriptKeeper sk, List<string> statements)
        {
            foreach (string statement in statements)
                writeStatement(sk, statement);
        }

        /// <summary>
        /// Runs the script's statements on the server it was generated for. With useTransactions the
        /// script's transaction statements open and commit a transaction of the connection (where it
        /// supports them); otherwise they run as text. A failing statement throws when abortOnError is
        /// set (an open transaction is rolled back); else its error is collected and the run goes on.
        /// </summary>
        /// <returns>The errors, one a line; empty when every statement ran.</returns>
        public string ExecuteScript(bool useTransactions, ScriptKeeper scriptKeeper, SynchOptions syncOptions, bool abortOnError, ICommandProgress progress)
        {
            Server server = m_destinationServer;
            BaseConnection connection = server.Connection;
            if (!connection.Connected)
                connection.Connect();
            useTransactions = useTransactions && connection.SupportTransactions;
            StringBuilder errors = new StringBuilder();
            IDbTransaction tran = null;
            progress.SetStepInterval(0, scriptKeeper.StatementCount);
            try
            {
                bool isTransactionStatement;
                string block;
                for (int i = 0; (block = scriptKeeper.GetBlock(i, out isTransactionStatement)) != null; i++)
                {
                    progress.CurrentStep = i;
                    if (isTransactionStatement && useTransactions)
                    {
                        if (tran == null)
                            tran = server.BeginTransaction();
                        else
                        {
                            tran.Commit();
                            tran = null;
                        }
                        continue;
                    }
                    string statement = block.Trim();
                    if (statement.Length == 0 || (statement.StartsWith("/*") && statement.EndsWith("*/")))
                        continue;
                    try
                    {
                        connection.ExecuteNonQuery(statement, tran);
                    }
                    catch (Exception e)
                    {
                        if (abortOnError || !(e is DbException || server.IsSpecificSqlException(e)))
                            throw;
                        errors.AppendLine(e.Message + " : " + statement);
                    }
                }
                if (tran != null)
                    tran.Commit();
                tran = null;
            }
            finally
            {
                if (tran != null)
                    tran.Rollback();
            }
            return errors.ToString();
        }
    }
}
