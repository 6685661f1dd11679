using System.Data.SqlClient;
using Quest.JobManagement.Events;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI
{
    /// <summary>
    /// Operator properties over the PL OperatorProperties.
    /// </summary>
    public class OperatorPropertiesControl : PLPropertiesControl
    {
        public static bool ShowHelp;
        private PL.OperatorProperties.OperatorProperties m_pl;

        public OperatorPropertiesControl(SqlConnection connection, int operatorID, bool withOperatorsList)
            : base(connection, false, SQLServerObjects.Operator, Utils.HelpTopics.PropertiesOperator)
        {
            m_pl = new PL.OperatorProperties.OperatorProperties(connection, operatorID, withOperatorsList);
        }

        public OperatorPropertiesControl(SqlConnection connection, string operatorName, bool isNewOperator, bool withOperatorsList)
            : base(connection, isNewOperator, SQLServerObjects.Operator, Utils.HelpTopics.NewOperator)
        {
            m_pl = isNewOperator ? new PL.OperatorProperties.OperatorProperties(connection, withOperatorsList)
                : new PL.OperatorProperties.OperatorProperties(connection, operatorName, withOperatorsList);
            if (isNewOperator)
                m_pl.Name = operatorName;
        }

        public string OperatorName { get { return m_pl.Name; } }

        protected override object PL { get { return m_pl; } }
        protected override string ObjectName { get { return m_pl.Name; } }
        protected override void Apply() { m_pl.ApplyingChanges(); }
        public override string GenerateScript(bool SilentMode) { return m_pl.GenerateScript(); }
    }
}
