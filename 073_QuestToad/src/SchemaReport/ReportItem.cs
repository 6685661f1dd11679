using Quest.Toad.Trl;

namespace Quest.Toad.SchemaReport
{
	/// <summary>
	/// This is an data only object
	/// </summary>
	public sealed class ReportItem
	{
		/// <summary>
		/// Holds one item of a schema report: the attached ITrl, the report settings and its list
		/// and level details.
		/// </summary>
		private string enumeration = string.Empty;
		public string Enumeration
		{
			get { return enumeration; }
			set { enumeration = value; }
		}
		private int level = 0;
		internal int Level
		{
			get { return level; }
			set { level = value; }
		}
		private bool listItem = false;
		public bool ListItem
		{
			get { return listItem; }
			set { listItem = value; }
		}
		private ReportSettings reportSettings = null;
		public ReportSettings ReportSettings
		{
			get { return reportSettings; }
			set { reportSettings = value; }
		}

		/// <summary>
		/// ToString reads Description from this field, so it must be non-null whenever the item is
		/// turned into text.
		/// </summary>
		private ITrl trl = null;
		/// <summary>
		/// The trl that is attached to this item
		/// </summary>
		public ITrl Trl
		{
			get { return trl; }
			set { trl = value; }
		}

		private string category;
		public string Category
		{
			get { return category; }
			set { category = value; }
		}

		/// <summary>
		/// Create a report item
		/// </summary>
		public ReportItem(ITrl trl, ReportSettings reportSettings)
		{
			this.trl = trl;
			this.reportSettings = reportSettings;
		}
		/// <summary>
		/// Returns Trl.Description
		/// </summary>
		public override string ToString()
		{
			return this.trl.Description;
		}
	}
}
