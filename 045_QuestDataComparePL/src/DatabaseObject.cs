/*
 * Holds an object name together with its owner name and database name.
 */
namespace Quest.DataCompare.PL
{
	public class DatabaseObject
	{
		private string m_ObjectName;
		private string m_OwnerName;
		private string m_DatabaseName;
  
		public string ObjectName		
		{
			get{return m_ObjectName;}
			set{m_ObjectName = value;}
		}

		public string OwnerName
		{
			get{return m_OwnerName;}
			set{m_OwnerName = value;}
		}

		public string DatabaseName
		{
			get{return m_DatabaseName;}
			set{m_DatabaseName = value;}
		}
	}
}
