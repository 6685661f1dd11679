/*
 * Holds a stored procedure node whose body text is kept in a TextStorage instance, exposed through
 * Text and reported as a Procedure item.
 */
using Quest.Compare.Schema.Common.Pl;
using Quest.Compare.Schema.Common.PlInterfaces;
using Quest.Compare.General.Sys;
using Quest.Compare.General.SysInterfaces;
using Devart.Data.MySql;

namespace Quest.Compare.Schema.MySQL.DBModel
{
	public class CNSMProcedure : CNSMNode
	{
		private TextStorage m_tsText = new TextStorage();

		public string Text
		{
			get
			{
				return m_tsText.Text;
			}
			set
			{
				m_tsText.Text = value;
			}
		}

		public override SQLObject ItemType
		{
			get
			{
				return SQLObject.Procedure;
			}
		}
	}
}
