/*
 * Applies a new auto-upload configuration and reports the outcome through the shared
 * SetUpOperationInfo, whose State moves from Processing to Succeeded, Warning or Error. Unless the
 * action is Stop, it first proves that the node's connection options can open a database
 * connection and that internet use is allowed in the settings. Either failure throws before the
 * settings are touched. It then writes the configuration, plus the start date when not stopping,
 * under the settings' SyncRoot lock. A live internet check runs last and can only downgrade the
 * result to Warning, because the settings are already saved by then.
 */
using System;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Db;
using Quest.Toad.Grouping;
using Quest.Toad.Util;

namespace Quest.Toad.ProjectLucy
{
    public class SetUpOperation
    {
        private SetUpOperationInfo m_operationInfo;
        private Node m_node;

        public SetUpOperation(SetUpOperationInfo operationInfo)
        {
            m_operationInfo = operationInfo;
            // The node is read once here, so Run uses the connection options the node had at
            // construction.
            m_node = m_operationInfo.Node;
        }

        public void Run()
        {
            m_operationInfo.State = OperationState.Processing;
            OperationState newState = OperationState.Succeeded;

            try
            {
                // The connection is opened only as a check. The finally block disposes it whether
                // the check passes or throws.
                if (m_operationInfo.UploadAction != SetUpAction.Stop)
                {
                    Connection hosterConnection = null;
                    try
                    {
                        ConnectMediator mediator = ConnectMediator.CreateInstance(m_node.ConnectOptions);
                        mediator.Notification = false; // Disable notifications.
                        hosterConnection = ConnectionFacade.NewConnection(mediator, true);
                        if (hosterConnection == null)
                        {
                            throw new InvalidOperationException(
                                Global.GetString(typeof(SetUpOperation), @"Connection does not contain enough information to connect to database server."));
                        }
                    }
                    finally
                    {
                        if (hosterConnection != null)
                        {
                            hosterConnection.Dispose();
                        }
                    }

                    if (Global.Settings.NoInternet)
                    {
                        throw new InvalidOperationException(
                            Global.GetString(typeof(SetUpOperation), @"Internet access is required for Auto Upload while it is turned off in Toad options."));
                    }
                }

                // Both writes happen under SyncRoot, so code holding the same lock sees the start
                // date and the configuration change together. With Stop, only the configuration is
                // replaced and the earlier start date is kept.
                lock (m_operationInfo.Settings.SyncRoot)
                {
                    if (m_operationInfo.UploadAction != SetUpAction.Stop)
                    {
                        m_operationInfo.Settings.AutoUploadStartDate = DateTime.Now;
                    }
                    m_operationInfo.Settings.Configuration = m_operationInfo.NewConfiguration;
                }

                if (m_operationInfo.UploadAction != SetUpAction.Stop &&
                    !Internet.IsConnectedToInternet())
                {
                    m_operationInfo.ErrorText = Global.GetString(typeof(SetUpOperation),
                        @"Internet access will be required for Auto Upload "+
                        @"while Toad was unable to connect now.");
                    newState = OperationState.Warning;
                }

                m_operationInfo.State = newState;
            }
            catch (Exception ex)
            {
                m_operationInfo.ErrorText = ex.Message;
                m_operationInfo.State = OperationState.Error;
            }
        }
    }
}
