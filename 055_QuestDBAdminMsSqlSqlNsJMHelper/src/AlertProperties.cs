/*
 * Builds an alert properties helper whose form hosts an AlertPropertiesControl on the connection's
 * SqlConnection, opened either by alert name (new or existing) or by numeric ID.
 */
using System.Windows.Forms;
using Quest.DBAdmin.MsSql.SqlNsJM.UI;
using Quest.DBAdmin.MsSql.SqlNsJM.Helper;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils;

namespace Quest.DBAdmin.MsSql.SqlNsJM.Helper
{
	public class AlertProperties: SqlNsObjectADO
	{
		public AlertProperties( SQLNSConnection conection, string AlertName, bool IsNewAlert, bool WithAlertsList):base(ref conection)
		{
			m_control = new AlertPropertiesControl(conection.SqlConnection, AlertName, IsNewAlert, WithAlertsList);
		}


		public AlertProperties(SQLNSConnection conection, int ID, bool withAlertsList):base(ref conection)
		{
			m_control = new AlertPropertiesControl(conection.SqlConnection, ID, withAlertsList);
		}
	}
}
