/*
 * Bundles one actual plan result: its XML, its rows as a DataTable, the SQL text and its cost, all
 * set together by the constructor and each replaceable later.
 */
using System.Data;

namespace Quest.Toad.ExplainPlan
{
	public sealed class ActualPlanData
	{
		private string planXml = string.Empty;
		private DataTable plan;
		private string sql = string.Empty;
		private double cost;

		/// <summary>
		/// Arguments are stored as given, so a null xml or Sql replaces the empty-string defaults.
		/// </summary>
		public ActualPlanData(string xml, DataTable actPlan, string Sql, double ActCost)
		{
			this.planXml = xml;
			this.plan = actPlan;
			this.sql = Sql;
			this.cost = ActCost;
		}

		public string PlanXml
		{
			get { return planXml; }
			set { this.planXml = value; }
		}

		public DataTable Plan
		{
			get { return plan; }
			set { this.plan = value; }
		}

		public string SqlStmt
		{
			get { return sql; }
			set { this.sql = value; }
		}

		public double Cost
		{
			get { return cost; }
			set { this.cost = value; }
		}		
	}
}
