using System;

namespace Quest.Compare.Schema.Common.Pl
{
	/// <summary>
	/// Contains full object name in <i>schema.object</i> format.
	/// </summary>
	public class CNSFullName
	{
		#region protected members
		/// <summary>
		/// SchemaName property.
		/// </summary>
		protected string	m_sSchemaName;
		/// <summary>
		/// ObjectName property.
		/// </summary>
		protected string	m_sObjectName;
		#endregion

		#region constructors
		/// <summary>
		/// Default constructor.
		/// </summary>
		public CNSFullName() : base()
		{
		}
		/// <summary>
		/// Parameters driven constructor.
		/// </summary>
		/// <param name="sSchemaName">Schema name.</param>
		/// <param name="sObjectName">Object name.</param>
		public CNSFullName(string sSchemaName, string sObjectName)
		{
			m_sSchemaName = sSchemaName;
			m_sObjectName = sObjectName;
		}
		#endregion

		#region public properties
		/// <summary>
		/// Schema Name.
		/// </summary>
		public string Schema
		{
			get	{return m_sSchemaName;}
			set	{m_sSchemaName = value;}
		}

		/// <summary>
		/// Object Name.
		/// </summary>
		public string Name
		{
			get	{return m_sObjectName;}
			set	{m_sObjectName = value;}
		}

		/// <summary>
		/// Returns script full name.
		/// </summary>
		/// <param name="sThisSchemaName">Default schema delimitted name.</param>
		/// <returns>schema.object formed name.</returns>
		public string ScriptFullName(string sThisSchemaName)
		{
			return ScriptFullName(sThisSchemaName, false);
		}
		/// <summary>
		/// Returns script full name.
		/// </summary>
		/// <param name="sThisSchemaName">Default schema delimitted name.</param>
		/// <param name="bWithoutQuotes">No quotes.</param>
		/// <returns>schema.object formed name.</returns>
		public virtual string ScriptFullName(string sThisSchemaName, bool bWithoutQuotes)
		{
			// A null schema falls back to sThisSchemaName, which then must not be null; the object
			// name must never be null.
			if (m_sSchemaName == null)
			{
				// Embedded quotes are doubled, so schema dbo and object a"b give "dbo"."a""b".
				// bWithoutQuotes is not read here; quotes are always added.
				return "\"" + sThisSchemaName.Replace("\"", "\"\"") + "\".\"" + m_sObjectName.Replace("\"", "\"\"")  + "\"";
			}
			return "\"" + m_sSchemaName.Replace("\"", "\"\"") + "\".\"" + m_sObjectName.Replace("\"", "\"\"") + "\"";
		}

		/// <summary>
		/// Compares ObjectName + SchemaName.
		/// </summary>
		/// <param name="cnsFullName">Schema.Object object.</param>
		public virtual bool IsEquals(CNSFullName cnsFullName)
		{
			if (cnsFullName == null)
				return false;
			// Ordinal, case-sensitive comparison; two null parts count as equal.
			return ((m_sSchemaName == cnsFullName.m_sSchemaName) && (m_sObjectName == cnsFullName.m_sObjectName));
		}
		#endregion
	}
}
