/*
 * Holds one date condition: how to compare (MLB), one or two bounds, and a switch that turns the
 * condition on. JMFilter.IsMatchDate reads it and passes every date while IsUseDateFilter is
 * false. Clone copies all four values into a new instance.
 */
using System;
using Quest.JobManagement;

namespace Quest.JobManagement.PL
{
	public class DateFilter :  IDateFilter
    {
		MoreLessBetween m_MLB;
		DateTime m_dBeginDate;
		DateTime m_dEndDate;
        bool m_IsUseDateFilter;

        #region IDateFilter Members

        public MoreLessBetween MLB
        {
            set { m_MLB = value; }
            get { return m_MLB; }
        }

        public DateTime BeginDate
        {
            set { m_dBeginDate = value; }
            get { return m_dBeginDate; }
        }

        /// <summary>
        /// Read only when MLB is Between; the other comparisons use BeginDate alone.
        /// </summary>
        public DateTime EndDate
        {
            set { m_dEndDate = value; }
            get { return m_dEndDate; }
        }

         public bool IsUseDateFilter
        {
            set { m_IsUseDateFilter = value; }
            get { return m_IsUseDateFilter; }
        }

        public IDateFilter Clone()
        {
            var newFilter = new JobManagement.PL.DateFilter() { MLB = MLB, BeginDate = BeginDate, EndDate = EndDate, IsUseDateFilter = IsUseDateFilter };
            return newFilter;
        }
        #endregion       
    }
}
