/*
 * Workflow activity that refreshes a named snapshot either in Local Storage, by database and
 * snapshot name, or on Intelligence Central, by connection, datasource and snapshot name.
 * DestinationType chooses which group of properties is used. The attributes register the designer,
 * toolbox entry, validator and a dedicated property editor for each field. Execute logs the start,
 * checks that the target can be refreshed, refreshes it and logs success. Every failure is raised
 * as an exception that is passed to HandleException, and the activity then reports itself closed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.ComponentModel.Serialization;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Design;
using System.Workflow.Runtime;
using System.Workflow.Activities;

using Quest.Toad.Properties;
using Quest.Toad.Automation;
using Quest.Toad.Util;
using Quest.Toad.Workflow.UI;
using Quest.Toad.ActionManagement;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Db;
using System.Drawing.Design;
using Quest.Toad.Publishing;

namespace Quest.Toad.Workflow.Activities.Database
{
    /// <summary>
    /// Toad RefreshSnapshotActivity class.
    /// This activity refreshes a snapshot in Local Storage or Toad Intelligence Central.
    /// </summary>
    [InstanceNameBase("RefreshSnapshot_")]
    [ToolboxBitmap(typeof(RefreshSnapshotActivity), "RefreshSnapshot.RefreshSnapshotActivityImage.png")]
    [Designer(typeof(RefreshSnapshotActivityDesigner))]
    [Snippet(typeof(RefreshSnapshotActivitySnippet))]
    [ToolboxItem(typeof(DatabaseToolBoxItem))]
    [ToolBoxOrder( 12 )]
    [ToolboxCaption(typeof(RefreshSnapshotActivity), "Refresh a Snapshot")]
    [Description("Refresh a snapshot in Local Storage or Toad Intelligence Central")]
    [ActivityValidator(typeof(RefreshSnapshotActivityValidator))]
    public sealed class RefreshSnapshotActivity : BaseActivity
    {
        #region Class fields and accessors
        /// <summary>
        /// Local Storage names start empty rather than null, so the log messages format as "'.'"
        /// until they are set.
        /// </summary>
        private string databaseName = String.Empty;
        private string snapshotName = String.Empty;

        /// <summary>
        /// Holds the enum's default value until set; only LocalStorage selects the Local Storage
        /// branch in Execute.
        /// </summary>
        private StorageType destinationType;
        /// <summary>
        /// Defines where the snapshot is refreshed: Local Storage or Intelligence Central.
        /// </summary>
        [PropertyOrder(1)]
        [TypeConverter(typeof(EnumDescriptionConverter))]
        [Description("Please specify where to refresh a snapshot.")]
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), DisplayName("Target"), Category("Run In")]
        public StorageType DestinationType
        {
            get { return this.destinationType; }
            set { this.destinationType = value; }
        }

        /// <summary>
        /// Local Storage database name.
        /// </summary>
        [PropertyOrder(2)]
        [Editor(typeof(DatabaseNamePropertyEditor), typeof(UITypeEditor))]
        [Description("Please specify Local Storage database name containing snapshot to refresh.")]
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), DisplayName("Database name"), Category("Run in Local Storage")]
        public string DatabaseName
        {
            get { return this.databaseName; }
            set { this.databaseName = value; }
        }

        /// <summary>
        /// Local Storage snapshot name.
        /// </summary>
        [PropertyOrder(3)]
        [Editor(typeof(SnapshotNamePropertyEditor), typeof(UITypeEditor))]
        [Description("Please specify Local Storage snapshot name.")]
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), DisplayName("Snapshot name"), Category("Run in Local Storage")]
        public string SnapshotName
        {
            get { return this.snapshotName; }
            set { this.snapshotName = value; }
        }


        /// <summary>
        /// Intelligence Central names also start empty rather than null.
        /// </summary>
        private string datasourceTSName = String.Empty;
        private string snapshotTSName = String.Empty;

        /// <summary>
        /// Stays null until a connection is chosen; Execute treats null as "Intelligence Central
        /// connection is not defined".
        /// </summary>
        private ConnectionDescription connectionDescriptionTS;
        /// <summary>
        /// Intelligence Central connection.
        /// </summary>
        [PropertyOrder(4)]
        [Editor(typeof(ConnectionTSPropertyEditor), typeof(UITypeEditor))]
        [DisplayName("Intelligence Central Connection")]
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Category("Run on Intelligence Central")]
        [Description("Please specify connection to Intelligence Central to refresh a snapshot on.")]
        public ConnectionDescription ConnectionDescriptionTS
        {
            get { return this.connectionDescriptionTS; }
            set { this.connectionDescriptionTS = value; }
        }

        /// <summary>
        /// Intelligence Central datasource name.
        /// </summary>
        [PropertyOrder(5)]
        [Editor(typeof(DatasourceTSNamePropertyEditor), typeof(UITypeEditor))]
        [DisplayName("Datasource")]
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Category("Run on Intelligence Central")]
        [Description("Please specify Intelligence Central datasource name.")]
        public string DatasourceTSName
        {
            get { return this.datasourceTSName; }
            set { this.datasourceTSName = value; }
        }

        /// <summary>
        /// Intelligence Central snapshot name.
        /// </summary>
        [PropertyOrder(6)]
        [Editor(typeof(SnapshotTSNamePropertyEditor), typeof(UITypeEditor))]
        [DisplayName("Snapshot name")]
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Category("Run on Intelligence Central")]
        [Description("Please specify Intelligence Central snapshot name.")]
        public string SnapshotTSName
        {
            get { return this.snapshotTSName; }
            set { this.snapshotTSName = value; }
        }
        #endregion

        #region Class constructor
        public RefreshSnapshotActivity()
            : base()
        {
        }
        #endregion

        #region Execution method
        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            // In batch mode, an entry named after the activity type, such as
            // "Automation.RefreshSnapshotActivity", is added to the action log before any work
            // starts.
            if( Global.BatchMode )
            {
                ActionInvoker.AppendLogEntry( "Automation." + executionContext.Activity.GetType().Name, null);
            }

            // Get workflow service
            ToadWorkflowService srv = executionContext.GetService<ToadWorkflowService>();

            // Both branches run inside this try, so their own failure messages and any error from
            // the storage or publishing calls all end in HandleException.
            try
            {
                // Any DestinationType value other than LocalStorage falls through to the
                // Intelligence Central branch.
                if( this.DestinationType == StorageType.LocalStorage )
                {
                    // Messages name the target as 'database.snapshot', for example
                    // 'Sales.Monthly'.
                    srv.LogMessage( 487, Global.GetString( GetType(), "Refreshing snapshot in Local Storage: '{0}.{1}'.", this.DatabaseName, this.SnapshotName ) );

                    // Check if can refresh
                    if( LocalStorage.LocalStorage.Provider.CanRefreshObject( this.DatabaseName, this.SnapshotName ) )
                    {
                        // Refresh
                        LocalStorage.LocalStorage.Provider.RefreshObject( this.DatabaseName, this.SnapshotName, true );
                    }
                    else
                        throw new Exception( Global.GetString( GetType(), "'{0}.{1}' cannot be refreshed. Please make sure database and/or snapshot exists.", this.DatabaseName, this.SnapshotName ) );

                    // Success is logged only after RefreshObject returns without throwing.
                    srv.LogMessage( 487, Global.GetString( GetType(), "'{0}.{1}' in Local Storage was refreshed successfully.", this.DatabaseName, this.SnapshotName ) );
                }
                else
                {
                    srv.LogMessage( 487, Global.GetString( GetType(), "Refreshing snapshot on Intelligence Central: '{0}.{1}'.", DatasourceTSName, SnapshotTSName ) );

                    if (this.connectionDescriptionTS != null)
                    {
                        // Resolves the stored description to a node in the connection tree; the
                        // result is null when that connection no longer exists.
                        Grouping.Node node = connectionDescriptionTS.GetNode(connectionDescriptionTS);

                        IPublishingEngine ts = PublishingEngineFactory.CreatePublishingEngine();

                        // The engine's target connection is built from the node's connect options
                        // and assigned only when both the node and the engine exist.
                        if (node != null && ts != null)
                        {
                            ts.TargetConnection = (IConnection)ConnectionFacade.GetConnection(node.ConnectOptions, false);
                        }

                        // Two steps: a failed check throws a message that names the connection's
                        // description, while a refresh that returns false throws the "not defined"
                        // message.
                        if (ts.CanRefreshSnapshot(this.DatasourceTSName, this.SnapshotTSName))
                        {
                            if (ts.RefreshSnapshot(this.DatasourceTSName, this.SnapshotTSName))
                                srv.LogMessage(487, Global.GetString(GetType(), "'{0}.{1}' on Intelligence Central was refreshed successfully.", DatasourceTSName, SnapshotTSName));
                            else
                                throw new Exception(Global.GetString(GetType(), "'{0}.{1}' cannot be refreshed. Intelligence Central connection is not defined.", DatasourceTSName, SnapshotTSName));
                        }
                        else
                            throw new Exception(Global.GetString(GetType(), "'{0}.{1}' cannot be refreshed. Please make sure datasource and/or snapshot exists on '{2}'.", DatasourceTSName, SnapshotTSName, connectionDescriptionTS.Description));
                    }
                    else
                        throw new Exception(Global.GetString(GetType(), "'{0}.{1}' cannot be refreshed. Intelligence Central connection is not defined.", DatasourceTSName, SnapshotTSName));
                }
            }
            catch (Exception e)
            {
                // The workflow service is passed along with the exception so the handler can
                // report through it.
                HandleException(e, srv);
            }
            // Work is done synchronously, and Closed is returned both after success and after a
            // handled failure.
            return ActivityExecutionStatus.Closed;
        }
        #endregion
    }
}
