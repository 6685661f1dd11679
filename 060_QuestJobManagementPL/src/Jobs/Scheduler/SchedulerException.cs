/*
 * Error type the scheduler code throws for invalid date ranges, unsupported interval values and
 * unmapped enum values.
 */
using System;

namespace Quest.JobManagement.PL.Jobs.Scheduler
{
    public class SchedulerException : Exception
    {
        public SchedulerException(string message)
            : base(message)
        {

        }
    }
}
