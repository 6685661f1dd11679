using Quest.Compare.Schema.Common.Pl;
using Quest.Compare.Schema.Common.PlInterfaces;
using Quest.Compare.General.Sys;
using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.Schema.MySQL.DBModel
{
	/// <summary>
	/// A stored function node whose definition text lives in a TextStorage.
	/// </summary>
	public class CNSMFunction : CNSMNode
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
				return SQLObject.Function;
			}
		}
	}
}
