using System;
using Quest.JobManagement.UI.Console;


namespace Quest.JobManagement.UI.OptionPages
{
	/// <summary>
	/// Wraps a SQL Server job type for display in the grid.
	/// </summary>
	public class TypeJobWrapperSql : TypeJobWrapper
	{
		private ITypeJob m_type;

		/// <summary>
		/// The wrapped job is kept here so the TypeJobs getter can read the original ITypeJob back
		/// from each row.
		/// </summary>
		public TypeJobWrapperSql(ITypeJob type) : base(type)
		{
			m_type = type;
		}

		public ITypeJob Type { get { return m_type; } }
	}
}
