/*
 * View node whose definition text lives in a TextStorage object created with the node. Text reads
 * and writes pass through that object, and ItemType is always View.
 */
using Quest.Compare.Schema.Common.Pl;
using Quest.Compare.Schema.Common.PlInterfaces;
using Quest.Compare.General.Sys;
using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.Schema.MySQL.DBModel
{
	public class CNSMView:CNSMNode
	{
		//View  text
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

		//Item type
		public override SQLObject ItemType
		{
			get
			{
				return SQLObject.View;
			}
		}
		private TextStorage m_tsText = new TextStorage();
		public CNSMView():base(){}
	}
}
