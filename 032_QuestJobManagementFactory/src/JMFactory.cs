/*
 * Supplies one lazily created, shared factory that returns new job-management objects through
 * interfaces: servers, server, job and history collections, scheduled-task servers, filters,
 * schedule properties and operator properties. Each creation method builds a new object on every
 * call, so only the factory itself is shared. Operator creation wraps the given connection in a
 * SQLNSConnection first.
 */
using Quest.JobManagement.PL.Jobs;
using Quest.JobManagement.PL.Servers;
using Quest.JobManagement.ScheduledTasks.PL.Servers;
using Quest.DBAdmin.MsSql.SqlNsJM.Helper;

namespace Quest.JobManagement.Factory
{
    public class JMFactory : IFactory
    {
        static JMFactory m_Instance; //Singleton

        /// <summary>
        /// This is a singleton. Get the one instance of JMFactory
        /// </summary>
        public static JMFactory Factory
        {
            get
            {
                // The first access creates the instance, and later accesses return that same
                // object.
                if (m_Instance == null)
                    m_Instance = new JMFactory();

                return m_Instance;
            }
        }

        /// <summary>
        /// Being protected, the constructor stops outside callers from creating instances, so they
        /// go through the Factory property.
        /// </summary>
        protected JMFactory()
        {
        }

        public IServer ServerCreate(Connection cn)
        {
            return new JMServer.JMServerUnknown(cn);
        }

        public IServerCol ServerColCreate()
        {
            var res = new JMServerCol();
            return res;
        }

        public IJobCol JobColCreate()
        {
            var res = new JMJobCol();
            return res;
        }

        public IJobHistoryCol JobHistoryColCreate()
        {
            var res = new JMJobHistoryCol();
            return res;
        }

        public ISTServer STServerCreate(string strName)
        {
            return new STServer(strName);
        }

        public ISTServerCol STServerColCreate()
        {
            return new STServerCol();
        }

        public IJMFilter JMFilterCreate()
        {
            return new PL.JMFilter();
        }

        public IScheduleProperties EditSchedule(string schedulerXml)
        {
            // The schedule is built from existing scheduler XML, while CreateSchedule passes a
            // name with a true flag.
            return new ScheduleProperties(schedulerXml);
        }

        public IScheduleProperties CreateSchedule(string schedulerName)
        {
            return new ScheduleProperties(schedulerName, true);
        }

        public IOperatorProperties CreateOperator(IJMConnect connect)
        {
            // This overload passes an empty name with flags true, false, while the named overload
            // passes false, false.
            OperatorProperties op = new OperatorProperties(new SQLNSConnection(connect), string.Empty, true, false);
            return op;
        }

        public IOperatorProperties CreateOperator(IJMConnect connect, string name)
        {
            OperatorProperties op = new OperatorProperties(new SQLNSConnection(connect), name, false, false);
            return op;
        }
    }
}
