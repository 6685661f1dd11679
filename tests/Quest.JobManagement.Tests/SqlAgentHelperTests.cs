using System;
using Quest.JobManagement;
using Quest.JobManagement.Factory;
using Xunit;

namespace Quest.JobManagement.Tests
{
    /// <summary>
    /// The SQL Agent dialog helpers that JMFactory hands out, from creation to disposal.
    /// </summary>
    public class SqlAgentHelperTests
    {
        [Fact]
        public void ScheduleHelperThatWasNeverShownIsDisposed()
        {
            IScheduleProperties schedule = JMFactory.Factory.CreateSchedule("nightly");
            ((IDisposable)schedule).Dispose();
        }
    }
}
