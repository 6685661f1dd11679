namespace Quest.JobManagement.PL.Jobs.Scheduler.Series
{
    /// <summary>
    /// Adds no slot bounds or scale of its own: the base groups by day.
    /// </summary>
    class DaySeries : BaseSeries
    {
        private BaseSchedulerDer m_schDer; 
        
        public DaySeries(BaseSchedulerDer sch) : base(sch)
        {
            m_schDer = sch; 
        }       
    }
}
