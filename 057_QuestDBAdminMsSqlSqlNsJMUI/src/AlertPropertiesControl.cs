/*
 * Alert properties editor that hands all loading, applying and scripting to an AlertProperties
 * object chosen by the constructor. The name-based constructor serves both new and existing
 * alerts, the id-based one only existing alerts, and the overrides simply pass through to m_pl.
 */
using System.Data.SqlClient;
using Quest.JobManagement.Events;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI
{
    /// <summary>
    /// Alert properties over the PL AlertProperties.
    /// </summary>
    public class AlertPropertiesControl : PLPropertiesControl
    {
        public static bool ShowHelp;
        private PL.AlertProperties.AlertProperties m_pl;

        public AlertPropertiesControl(SqlConnection connection, string alertName, bool isNewAlert, bool withAlertsList)
            : base(connection, isNewAlert, SQLServerObjects.Alert, Utils.HelpTopics.NewJobAlert)
        {
            // A new alert is built without a name and gets alertName afterwards; an existing alert
            // is loaded by that name.
            m_pl = isNewAlert ? new PL.AlertProperties.AlertProperties(connection, withAlertsList)
                : new PL.AlertProperties.AlertProperties(connection, alertName, withAlertsList);
            if (isNewAlert)
                m_pl.Name = alertName;
        }

        public AlertPropertiesControl(SqlConnection connection, int id, bool withAlertsList)
            : base(connection, false, SQLServerObjects.Alert, Utils.HelpTopics.PropertiesJobAlert)
        {
            m_pl = new PL.AlertProperties.AlertProperties(connection, id, withAlertsList);
        }

        protected override object PL { get { return m_pl; } }
        protected override string ObjectName { get { return m_pl.Name; } }
        protected override void Apply() { m_pl.ApplyingChanges(); }
        public override string GenerateScript(bool SilentMode) { return m_pl.GenerateScript(); }
    }
}
