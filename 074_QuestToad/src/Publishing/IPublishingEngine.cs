/*
 * Publishing contract between a source connection and schema and a target connection. It lists and
 * checks data sources, snapshots and datasets, refreshes snapshots, publishes SQL as a named
 * dataset, and runs queued publishing actions. The outcome of these operations is reported as a
 * results text.
 */
using System.Collections.Generic;
using Quest.Toad.Db;

namespace Quest.Toad.Publishing
{
    public interface IPublishingEngine
    {
        List<PublishingAction> CurrentActions { get; set; }
        Quest.Toad.Db.IConnection SourceConnection { get; set; }
        string SourceSchema { get; set; }
        Quest.Toad.Db.IConnection TargetConnection { get; set; }
        string PublishingResults { get; }
        List<string> DatasourceList(bool invalidate);
        bool DatasourceExists(string dbName, bool invalidate);
        List<string> SnapshotList(string dbName);
        bool SnapshotExists(string dbName, string snapshotName);
        List<string> DatasetList();
        bool CanRefreshSnapshot(string dbName, string snapshotName);
        bool RefreshSnapshot(string dbName, string snapshotName);
        bool PublishDataset(string sql, string datasetName, bool overwrite);
        bool PublishAction(PublishingAction action);
        void SetDataSources(PublishingAction action);
    }
}
