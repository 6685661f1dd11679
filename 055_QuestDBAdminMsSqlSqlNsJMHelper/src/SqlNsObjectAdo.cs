/*
 * Base for helpers whose form is an SqlNSADOForm. It keeps the connection passed in and exposes
 * the shared control field as an IPageAbleADOControl, which CreateForm wraps together with the
 * database name.
 */
using System.Windows.Forms;
using Quest.DBAdmin.MsSql.SqlNsJM.UI;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils;

namespace Quest.DBAdmin.MsSql.SqlNsJM.Helper
{
	public abstract class SqlNsObjectADO : SqlNsObjectBase
	{
		#region Fields

		protected SQLNSConnection m_con;
		protected IPageAbleADOControl m_control
		{
			get
			{
				if (m_ctr == null)
				{
					return null;
				}
				// Null when the stored control is not an ADO control.
				return m_ctr as IPageAbleADOControl;
			}
			set
			{
				m_ctr = value;
			}
		}

		#endregion Fields

		#region Constructors

		public SqlNsObjectADO(ref SQLNSConnection sqlNSConnection)
		{
			m_con = sqlNSConnection;
		}

		public SqlNsObjectADO()
		{
		}

		#endregion Constructors

		#region Methods

		protected override SqlNSFormBase CreateForm()
		{
			return new SqlNSADOForm(m_control, m_databaseName);
		}

		#endregion Methods
	}
}
