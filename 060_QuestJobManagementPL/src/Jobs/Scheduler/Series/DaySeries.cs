namespace Quest.JobManagement.PL.Jobs.Scheduler.Series
{
    /// <summary>
    /// Adds no slot bounds or scale, so only the day-unite path groups usefully.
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
