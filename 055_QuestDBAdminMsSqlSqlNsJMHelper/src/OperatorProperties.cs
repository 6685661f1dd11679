/*
 * Operator dialog object that also implements IOperatorProperties. Each constructor passes the
 * connection to SqlNsObjectADO by reference, so the base may replace it. It then builds an
 * OperatorPropertiesControl on the resulting SqlConnection, either for an operator ID or for an
 * operator name that may be new.
 */
using Quest.DBAdmin.MsSql.SqlNsJM.UI;
using Quest.JobManagement;

namespace Quest.DBAdmin.MsSql.SqlNsJM.Helper
{
    /// <summary>
    /// Operator Properties class
    /// </summary>
    public class OperatorProperties : SqlNsObjectADO, IOperatorProperties
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public OperatorProperties(SQLNSConnection connection, int OperatorID, bool WithOperatorsList)
            : base(ref connection)
        {
            // Selects the operator by its numeric ID.
            m_control = new OperatorPropertiesControl(connection.SqlConnection, OperatorID, WithOperatorsList);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public OperatorProperties(SQLNSConnection connection, string OperatorName, bool IsNewOperator, bool WithOperatorsList)
            : base(ref connection)
        {
            // IsNewOperator decides whether OperatorName names an operator to create or one to
            // edit.
            m_control = new OperatorPropertiesControl(connection.SqlConnection, OperatorName, IsNewOperator, WithOperatorsList);
        }


        /// <summary>
        /// Name of the operator
        /// </summary>
        public string OperatorName
        {
            // Reads the name from the control each time, so it reflects what the control currently
            // holds, such as a name typed for a new operator.
            get { return ((OperatorPropertiesControl)m_control).OperatorName; }
        }

    }
}
