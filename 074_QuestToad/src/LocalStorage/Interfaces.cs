/*
 * Contracts for keeping query results in local storage. A factory is asked whether it supports a
 * connection mediator and, if so, creates a provider. The provider creates, fills, refreshes,
 * lists and drops stored objects addressed by string identifiers, optionally inside a named
 * database, and builds star-schema tables and queries from FastColumns. A fill can draw from an
 * active source, synchronously or in the background. That source exposes its connection,
 * definition, row counters, cancellation and a Done event.
 */
using System;

using Quest.FastData;
using Quest.Toad.Db;
using System.Collections.Generic;
using System.Xml.Linq;
using Quest.Toad.LocalStorage.Dialogs;

namespace Quest.Toad.LocalStorage
{
    public interface IActiveStorageSource
    {
        event ToadDataAdapter.PrePostProcessHandler PrePostProcess;
        event EventHandler Done;

        bool IsAlive { get; }
        /// <summary>
        /// ReadRows has a setter, while RowsRead is read-only. Callers can assign the first but can
        /// only observe the second.
        /// </summary>
        int ReadRows { get; set; }
        int RowsRead { get; }

        void Cancel();

        IConnection Connection { get; }
        XElement Definition { get; }

        FastTable GetInitialTable();
    }

    public interface ILocalObjectInfo
    {
        string Identifier { get; }
        string Description { get; }

        DateTime Created { get; }
        DateTime Accessed { get; }
    }

    /// <summary>
    /// Entity knowledgable about halding IConnect's associated with a IConnectMediator, and returning
    /// ILocalStorageProvider's 
    /// </summary>
    public interface ILocalStorageFactory
    {
        bool SupportsConnection(IConnectMediator mediator);

        ILocalStorageProvider CreateProvider(IConnectMediator mediator);
    }

    public interface IDimensionGrouping
    {
        bool SupportColumn(FastColumn column);

        object RoundObject(object value);

        bool CanGroupBy(IDimensionGrouping dimensionGrouping);
    }

    public interface ILocalStorageProvider
    {
        string IdentifierToObject(string identifier);

        bool CanRefreshObject(string identifier);

        bool CanRefreshObject(string database, string identifier);

        void RefreshObject(string identifier);

        void RefreshObject(string database, string identifier);

        void RefreshObject(string identifier, bool inAutomation);

        void RefreshObject(string database, string identifier, bool inAutomation);

        /// <summary>
        /// This is the only overload that returns a string and the only one not given an
        /// identifier. The other overloads take the identifier from the caller.
        /// </summary>
        string CreateObject(IConnection connection, FastTable fastTable, string description);

        void CreateObject(string identifier, IConnection connection, FastTable fastTable, string description);

        void CreateObject(string databaseName, string identifier, IConnection connection, FastTable fastTable, bool dropTable, LocalStorageAction localStorageAction);

        IEnumerable<ILocalObjectInfo> GetAvailableObjects();

        void DropObject(string identifier);

        long FillObject(string identifier, FastTable fastTable);

        long FillObject(string identifier, FastTable fastTable, IActiveStorageSource source, bool destructive);

        /// <summary>
        /// Returns at once with an IAsyncResult. Callers can poll IsCompleted or block on
        /// AsyncWaitHandle to learn when the fill has ended.
        /// </summary>
        IAsyncResult BackgroundFillObject(string identifier, FastTable fastTable, IActiveStorageSource source, bool destructive);

        IAsyncResult BackgroundFillObject(string databaseName, string identifier, FastTable fastTable, IActiveStorageSource source, bool destructive);

        /// <summary>
        /// Differs from the overload above only by the NotifyOnComplete flag.
        /// </summary>
        IAsyncResult BackgroundFillObject(string databaseName, string identifier, FastTable fastTable, IActiveStorageSource source, bool destructive, bool NotifyOnComplete);

        FastTable CreateStarDimensionTable(FastColumn dimensionColumn);

        FastTable CreateStarDistinctTable(FastColumn[] dimensionColumns, FastColumn measurementColumn);

        FastTable CreateStarMeasurementTable(FastColumn[] dimensionColumns, FastColumn[] measurementColumns, MeasurementTypeEnum[] measurementTypes);

        void AddMeasurement(StarSchemaAdapter starAdapter, FastTable sourceTable, object[] dimensions, object[] values, object[] distinctValues);

        void FinishStarObjectLoad(StarSchemaAdapter adapter);

        ToadDataAdapter StarSchemaQuery(
            ResultStarSchema starSchema,
            FastColumn[] dimensions,
            DimensionSpecification[] dimensionSpecifications,
            FastColumn[] measurements,
            MeasurementTypeEnum[] measurementTypes);

        IConnection Connection { get; }

        /// <summary>
        /// In the event that the given type needs to be remapped to something else for compatibility
        /// with this data store, return the remapped type here. Return an empty string if no remapping 
        /// is necessary.
        /// </summary>
        string GetColumnMappedDataType(IConnection connection, FastColumn column);
        /// <summary>
        /// This method and GetScheduledException are both keyed by the import FastTable, so callers
        /// ask about exceptions per table rather than per provider.
        /// </summary>
        void HideScheduledExceptions(FastTable importTable);

        Exception GetScheduledException(FastTable importTable);
    }
}
