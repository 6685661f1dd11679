namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils
{
	/// <summary>
	/// Summary description for Recipient.
	/// </summary>
	public class Recipient
	{
		#region fields
		private string m_Name;
		private string[] m_Emails;

		#endregion

		#region properties
		public string Name { get { return m_Name; } }
		public string[] Emails { get { return m_Emails; } }
		#endregion		

        /// <summary>
        /// Consstructor for Recipient
        /// </summary>
        /// <param name="name">string</param>
        /// <param name="emails">string[]</param>
        public Recipient(string name, string[] emails)
		{
			//init
			m_Name = name;
			// The array is kept as passed, not copied.
			m_Emails = emails;
		}
	}
}
