/*
 * Parses a version string into major, minor and build integers whenever Value is set, and orders
 * versions by comparing those three numbers in turn. The text itself is kept and returned
 * unchanged by Value and ToString, while comparison uses only the parsed numbers, so two strings
 * that differ only after the build part compare as equal.
 */
using System;
using System.Text.RegularExpressions;

namespace Quest.DataCompare.PL
{
	/// <summary>
	/// Версия сервера
	/// </summary>
	public class ServerVersion
	{
		/// <summary>
		/// Конструктор
		/// </summary>
		public ServerVersion()
		{
		}

		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="version"></param>
		public ServerVersion(string version)
		{
			Value = version;
		}
        
        private int m_nVersionMajor;
		private int m_nVersionMinor;
		private int m_nVersionBuildNumber;
		/// <summary>
		/// The default constructor leaves this text unparsed, so the three numbers stay zero.
		/// </summary>
		private string m_sValue = "0.0.00-xxxxxxx";
		/// <summary>
		/// Значение
		/// </summary>
		public string Value
		{
			get { return m_sValue; }
			set
			{
                // The text is stored and the numbers reset before parsing, so after a format
                // exception Value already holds the rejected text with all numbers zero; blank or
                // whitespace text is accepted as 0.0.0.
                m_sValue = value;
                m_nVersionMajor = 0;
				m_nVersionMinor = 0;
				m_nVersionBuildNumber = 0;
				// The pattern is anchored only at the start, so trailing text is ignored:
				// "5.7.21-log" gives 5, 7 and 21, and "8" gives 8, 0, 0. A digit run past Int32
				// range makes Convert.ToInt32 throw OverflowException, and a null value throws
				// from Regex.Match.
				System.Text.RegularExpressions.Match mPossibleVersion = System.Text.RegularExpressions.Regex.Match(m_sValue, @"\A *(?<major>[\d]+)( *. *(?<minor>[\d]+)( *. *(?<build>[\d]+)){0,1}){0,1}", RegexOptions.Singleline | RegexOptions.Compiled);
				if (mPossibleVersion.Success)
				{
				    if (mPossibleVersion.Groups["major"].Success)
				    {
				        m_nVersionMajor = Convert.ToInt32(mPossibleVersion.Groups["major"].Value);
				        if (mPossibleVersion.Groups["minor"].Success)
				        {
				            m_nVersionMinor = Convert.ToInt32(mPossibleVersion.Groups["minor"].Value);
				            if (mPossibleVersion.Groups["build"].Success)
				                m_nVersionBuildNumber = Convert.ToInt32(mPossibleVersion.Groups["build"].Value);
				        }
				    }
                }else if( m_sValue.Trim() != string.Empty)
                    throw new ApplicationException("Wrong version format.");
            }
        }

        /// <summary>
		/// Версия server-side
		/// </summary>
		public int Major
		{
			get { return m_nVersionMajor;}
		}

		/// <summary>
		/// Версия server-side
		/// </summary>
		public int Minor
		{
			get { return m_nVersionMinor;}
		}

		/// <summary>
		/// Версия server-side
		/// </summary>
		public int BuildNumber
		{
			get { return m_nVersionBuildNumber; }
		}

        #region Compare Overloads
        /// <summary>
		/// CompareBy
		/// </summary>
		/// <param name="version"></param>
		/// <returns></returns>
		public virtual int CompareTo(ServerVersion version)
		{
			// A null argument ranks below any instance, giving int.MaxValue rather than 1.
			if (version == null)
				return int.MaxValue;

			// Minor is checked only when the majors tie, and build only when the minors tie:
			// 5.7.21 against 5.10.0 returns a negative value from the minor step.
			if (this.m_nVersionMajor.CompareTo(version.Major) != 0)
				return this.m_nVersionMajor.CompareTo(version.Major);

			if (this.m_nVersionMinor.CompareTo(version.Minor) != 0)
				return this.m_nVersionMinor.CompareTo(version.Minor);

			return this.m_nVersionBuildNumber.CompareTo(version.BuildNumber);
		}

		/// <summary>
		/// CompareBy
		/// </summary>
		/// <param name="version"></param>
		/// <returns></returns>
		public virtual int CompareTo(string version)
		{
			if (version == null)
				return int.MaxValue;

			// Parsing the argument can throw the same format exception as the Value setter.
			return this.CompareTo(new ServerVersion(version));
		}

		/// <summary>
		/// Compare two versions
		/// </summary>
		/// <param name="versionSource"></param>
		/// <param name="versionTarget"></param>
		/// <returns></returns>
		public static int Compare(string versionSource, string versionTarget)
		{
			return new ServerVersion(versionSource).CompareTo(versionTarget);
		}
        #endregion

		/// <summary>
		/// ToString
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return Value;
		}
	}
}
