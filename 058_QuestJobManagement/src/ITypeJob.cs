namespace Quest.JobManagement
{
	/// <summary>
	/// Type job base rule.
	/// </summary>
	public interface ITypeJobBase
	{
		/// <summary>
		/// Type job icon (16x16)
		/// </summary>
		System.Drawing.Image Icon { get; set; }

		/// <summary>
		/// Type job filter
		/// </summary>
		string Filter { get; set; }

		/// <summary>
		/// Type job description
		/// </summary>
		string Description { get; set; }

		/// <summary>
		/// Type job title
		/// </summary>
		string Title { get; set; }
	}

	/// <summary>
	/// Unix type job rule.
	/// </summary>
	public interface ITypeJob : ITypeJobBase
	{
		/// <summary>
		/// Filter type (Use QDT_Jobs.Filter or QDT_MaintenancePlans.list_of_plans)
		/// </summary>
		TypeFilter FilterType { get; set; }

		/// <summary>
		/// Type job copy
		/// </summary>
		/// <returns></returns>
		ITypeJob Clone();
	}

	/// <summary>
	/// Windows type job
	/// </summary>
	public interface ITypeJobWin : ITypeJobBase
	{
		/// <summary>
		/// Type job copy
		/// </summary>
		/// <returns></returns>
		ITypeJobWin Clone();
	}
}
