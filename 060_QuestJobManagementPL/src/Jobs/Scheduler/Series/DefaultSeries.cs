namespace Quest.JobManagement.PL.Jobs.Scheduler.Series
{
    /// <summary>
    /// Keeps no behaviour of its own; the base groups by day.
    /// </summary>
    class DefaultSeries : BaseSeries
    {
        private BaseSchedulerDer m_schDer; 

        public DefaultSeries(BaseSchedulerDer sch) : base(sch)
        {
            m_schDer = sch; 
        }      
    }
}
