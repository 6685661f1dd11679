/*
 * JMException that also carries the affected job's event data and a plan ID string, which defaults
 * to empty.
 */
namespace Quest.JobManagement
{
	public class MaintaintPlanExc : JMException
	{
		private string m_plan_id = "";
		private IJobEventArgs m_job;

		public MaintaintPlanExc(IJobEventArgs job, string  plan_id, JMResult jmResult,  string  strMsg) : base (jmResult, strMsg)
		{
			m_plan_id = plan_id;
			m_job = job;
		}
		public string  Plan_Id
		{
			get { return m_plan_id; }
		}
		public IJobEventArgs Job
		{
			get { return m_job; }
		}
	}
}
