using System;
using System.Data.SqlClient;
using System.Xml.Serialization;
using Quest.JobManagement;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils
{
	#region ScriptFormat class
    /// <summary>
    /// Helpers that escape text before it is inserted into generated T-SQL scripts.
    /// </summary>
    public class ScriptFormat
	{
		#region TextFieldsReplaceQuotes
		/// <summary>
		/// Replace character ' to ''
		/// </summary>
		/// <param name="OriginalString">Original string</param>
		/// <returns>String where characters ' replaced to ''</returns>
		public static string TextFieldsReplaceQuotes(string OriginalString)
		{
			// Null input gives null back, so callers must not assume a string comes out.
			string retVal = null;
			// Doubling each quote keeps text valid inside a single-quoted T-SQL literal, for
			// example O'Brien becomes O''Brien.
			if(OriginalString != null)
				retVal = OriginalString.Replace("'","''");
			else
				retVal = null;
			return retVal;
		}
		#endregion

		#region ObjectNameFieldsReplaceBracket
		/// <summary>
		/// Replace ] to ]]
		/// </summary>
		/// <param name="OriginalString">Original string</param>
		/// <returns>String where characters ] replaced to ]]</returns>
		public static string ObjectNameFieldsReplaceBracket(string OriginalString)
		{
			// Null input gives null back, so callers building a name must check for null first.
			string retVal = null;
			// Doubling each closing bracket keeps a name valid inside [ ], for example a]b becomes
			// a]]b, written as [a]]b].
			if(OriginalString != null)
				retVal = OriginalString.Replace("]","]]");
			else
				retVal = null;
			return retVal;
		}
		#endregion
	}
	#endregion
}
