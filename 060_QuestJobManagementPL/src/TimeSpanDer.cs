/*
 * Wraps a TimeSpan so it can be multiplied or divided by an int, and so a plain TimeSpan can be
 * divided by it to get whole counts or tick remainders. It converts back to TimeSpan implicitly.
 */
using System;

namespace Quest.JobManagement.PL
{
    public class TimeSpanDer
    {
        private readonly TimeSpan m_ts;
        public TimeSpanDer(TimeSpan ts)
        {
            m_ts = ts;
        }

        static public implicit operator TimeSpan(TimeSpanDer ts)
        {
            return ts.m_ts;
        } 

        static public TimeSpanDer operator *(int i, TimeSpanDer ts)
        {
            return new TimeSpanDer(TimeSpan.FromTicks((ts.m_ts.Ticks*i)));
        }

        static public TimeSpanDer operator *(TimeSpanDer ts, int i)
        {
            return i * ts;
        }

        static public int operator /(TimeSpan ts1, TimeSpanDer ts2)
        {
            // Tick division truncates: 25 minutes divided by 10 minutes gives 2. A zero-length
            // divisor throws DivideByZeroException.
            return (int)(ts1.Ticks / ts2.m_ts.Ticks);
        }
        static public int operator /(TimeSpanDer ts1, TimeSpan ts2)
        {
            return ts1.m_ts / new TimeSpanDer(ts2);
        }

        static public int operator %(TimeSpan ts1, TimeSpanDer ts2)
        {
            // The remainder is returned as ticks cast to int, not as a TimeSpan.
            return (int)(ts1.Ticks % ts2.m_ts.Ticks);
        }
        static public int operator %(TimeSpanDer ts1, TimeSpan ts2)
        {
            return ts1.m_ts % new TimeSpanDer(ts2);
        }

        static public TimeSpanDer operator /(TimeSpanDer ts1, int i)
        {
            return new TimeSpanDer(new TimeSpan(ts1.m_ts.Ticks / i));
        }
    }
}
