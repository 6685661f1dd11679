/*
 * Holds one run of a job: its start, duration, success flag and owning history. It is also exposed
 * as an IJMAppointment that carries an appointment object, a subject and a series flag, so merged
 * runs can be shown as single entries.
 */
using System;



namespace Quest.JobManagement.PL.Jobs
{
	internal class JMJobExecute : IJobExecute, IJMAppointment
	{
		#region Constructors

		/// <summary>
		/// Subject is copied from Owner.JobName, so Owner must not be null.
		/// </summary>
		public JMJobExecute(DateTime dtStart, TimeSpan tsDuration, bool bResult, IJobHistory Owner)
		{	
			m_bResult = bResult;
			m_dtStart = dtStart;
			m_Owner = Owner;
			m_tsDuration = tsDuration;
            m_Subject = Owner.JobName;
		}

		/// <summary>
		/// IsSeries marks an entry that stands for several merged runs.
		/// JMJobHistory.GetAppointments creates these entries with false and sets the flag to true
		/// when it extends one.
		/// </summary>
		public JMJobExecute(DateTime dtStart, TimeSpan tsDuration, bool bResult, IJobHistory Owner, bool IsSeries)
			:this(dtStart, tsDuration, bResult, Owner)
		{
			m_IsSeries = IsSeries;
		}

		#endregion

		#region Private data members

        protected DateTime m_dtStart;
		protected TimeSpan m_tsDuration; 
		protected bool m_bResult;	
		protected IJobHistory m_Owner;
		/// <summary>
		/// This object is stored and read through Appointment; the class never inspects it.
		/// </summary>
		protected object m_App;
		protected string m_Subject;
		protected bool m_IsSeries;

		#endregion

		#region IJobExecute Members

		public DateTime Start
		{
			get{return m_dtStart;}
			set{m_dtStart = value;}
		}

		public TimeSpan Duration
		{
			get{return m_tsDuration;}
			set{m_tsDuration = value;}
		}

		public bool Result
		{
			get{return m_bResult;}
			set{m_bResult = value;}
		}
        
		/// <summary>
		/// Owner is fixed at construction and has no setter.
		/// </summary>
		public IJobHistory Owner
		{
			get{return m_Owner;}
		}

		#endregion

		#region IJMAppointment Members

		public object Appointment
		{
			get
			{
				return m_App;
			}
			set
			{
				m_App = value;
			}
		}

		public string Subject
		{
			get
			{
				return m_Subject;
			}
			set
			{
				m_Subject = value;
			}
		}

		public bool IsSeries
		{
			get
			{
				return m_IsSeries;
			}
			set
			{
				m_IsSeries = value;
			}
		}

		#endregion
	}
}
