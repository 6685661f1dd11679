/*
 * Holds the process-wide path of the options file, and defines the abstract SQL connection base
 * that implementations of IJMConnect derive from. Derived classes supply the connection details
 * and query execution. They can call the protected helper to map a live server's version number to
 * an SQLVer value.
 */
namespace Quest.JobManagement
{
	using System;
	public class Common
	{
		/// <summary>
		/// The default is JMOptions.xml in the current user's roaming application data folder. The
		/// field is static, so a new path set through ConfigFile applies to the whole process.
		/// </summary>
		private static string m_strConfigFile = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)+"\\JMOptions.xml";
		public static string ConfigFile 
		{
			get 
			{
				return m_strConfigFile;
			}
			set { m_strConfigFile = value; }
		}
		public Common()
		{
		}
		
	}

	public abstract class Connection : IJMConnect
	{
		
		public abstract string ConnectionName {get;}
		public abstract string ConnectionString {get;}
		public abstract string Database { get; set; }
		public abstract string Server {get; set; }
		public abstract string Login {get; set; }
		public abstract string Password {get; set; }
		public abstract bool IsWinAuthentication {get; set;}
		public abstract string ConnStr {get;}
		public abstract SQLVer GetSQLVer ();
		public abstract bool IsOpenConnection();
		public abstract void ExecuteNonQuery(string strCommand);
		public abstract System.Data.DataTable ExecuteTableQuery(string strCommand);
		public abstract System.Data.DataSet ExecuteDataSetQuery(string strCommand);
		public abstract object ExecuteScalarQuery(string strCommand);
		public abstract void ExecuteReaderQuery(string strCommand);


		public delegate void ResultParseDelegate(object sender, System.Data.IDataReader dataReader);
		public abstract event ResultParseDelegate ParseResult;
		/// <summary>
		/// Opens the connection, reads ServerVersion (formatted ##.##.####) and parses its first
		/// two characters as the major version: "08.00.2039" gives 8, which maps to SQL2000. Majors
		/// above 11 give Future, and those below 7 give Unknown. The finally block closes the
		/// connection even when Open or the parse throws; those exceptions are not caught and reach
		/// the caller.
		/// </summary>
		protected SQLVer GetSQLVer(System.Data.SqlClient.SqlConnection cn)
		{
			SQLVer sqlVer = SQLVer.Unknown;
			try
			{
				sqlVer = SQLVer.Unknown;
				cn.Open();
 				string s = cn.ServerVersion;
				string s1 = s.Substring(0, 2);
				int iVer = Convert.ToInt32(s1);
				switch (iVer)
				{
					case 7 :
						sqlVer = SQLVer.SQL70;
						break;
					case 8 :
						sqlVer = SQLVer.SQL2000;
						break;
					case 9 :
						sqlVer = SQLVer.Yukon;
						break;
					case 10 :
						sqlVer = SQLVer.SQL2008;
						break;
					case 11 :
						sqlVer = SQLVer.SQL2011;
						break;
					default:
						if (iVer > 11)
							sqlVer = SQLVer.Future;
						else
							sqlVer = SQLVer.Unknown;
						break;
				}
				return sqlVer;
			}
			finally
			{
				cn.Close();
			}
		}
	}


}
