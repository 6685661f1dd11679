/*
 * Decides whether a job passes a set of conditions: name masks, an ID list, schedule and enabled
 * flags, last and next run dates, and the last result. IsMatch(IJob) joins every check with AND,
 * starting with the name and ID check. A check passes when its condition is unset: TrueFalse.All,
 * a date filter or last-result switch left off, or an empty mask or ID list. Setting MaskName
 * rebuilds MaskNames, so Clone sets it before copying the list, and the copy gets its own lists
 * and date filters.
 */
using System.Collections.Generic;

namespace Quest.JobManagement.PL
{
    public class JMFilter : IJMFilter
    {

        /// <summary>
        /// Single mask kept for the MaskName property; IsMatchName tests it as a case-sensitive
        /// substring, while IsMatch uses m_MaskNames instead.
        /// </summary>
        string m_sMaskPrefixToFilterJobs = "";
        /// <summary>
        /// A job name passes if any entry occurs in it, ignoring case; an empty list passes every
        /// name.
        /// </summary>
        List<string> m_MaskNames = new List<string>();
        /// <summary>
        /// Each entry is compared whole with the job ID, ignoring case; an empty list passes every
        /// ID.
        /// </summary>
        List<string> m_IDs = new List<string>();

        TrueFalse m_HasSchedule = TrueFalse.All;

        TrueFalse m_Enabled = TrueFalse.All;

        /// <summary>
        /// A new DateFilter has IsUseDateFilter false, so neither date filter restricts anything
        /// until a caller turns it on.
        /// </summary>
        IDateFilter m_LastRunDate = new DateFilter();

        IDateFilter m_NextRunDate = new DateFilter();

        LastResult m_LastResult = LastResult.Unknown;
        /// <summary>
        /// LastResult is compared only while this is true, so the Unknown default has no effect on
        /// its own.
        /// </summary>
        bool m_IsUseLastResult = false;

        #region IJMFilter Members

        public TrueFalse HasSchedule
        {
            set { m_HasSchedule = value; }
            get { return m_HasSchedule; }
        }

        public TrueFalse Enabled
        {
            set { m_Enabled = value; }
            get { return m_Enabled; }
        }

        public IDateFilter LastRunDate
        {
            set { m_LastRunDate = value; }
            get { return m_LastRunDate; }
        }

        public IDateFilter NextRunDate
        {
            set { m_NextRunDate = value; }
            get { return m_NextRunDate; }
        }

        public LastResult LastResult
        {
            set { m_LastResult = value; }
            get { return m_LastResult; }
        }

        public bool IsUseLastResult
        {
            set { m_IsUseLastResult = value; }
            get { return m_IsUseLastResult; }
        }

        public string MaskName
        {
            get
            {
                return m_sMaskPrefixToFilterJobs;
            }
            set
            {
                m_sMaskPrefixToFilterJobs = value;

                // here we emulate signle-value filter
                m_MaskNames.Clear();
                // Assigning "" leaves the list empty, so every name passes; assigning "back"
                // leaves exactly ["back"] and drops any masks added before.
                if (m_sMaskPrefixToFilterJobs != "")
                    m_MaskNames.Add(value);
            }
        }

        /// <summary>
        /// There is no setter; entries added to the returned list act as extra masks until the next
        /// MaskName assignment clears them.
        /// </summary>
        public List<string> MaskNames
        {
            get { return m_MaskNames; }
        }

        public List<string> IDs
        {
            get
            {
                return m_IDs;
            }
            set
            {
                // Keeps the caller's list itself, so later changes to that list change this
                // filter.
                m_IDs = value;
            }
        }

        public IJMFilter Clone()
        {
            IJMFilter newObject = new JobManagement.PL.JMFilter();
            newObject.MaskName = MaskName; // it has to be first, otherwise Names are cleaned there
            ((JMFilter)newObject).m_MaskNames = new List<string>(m_MaskNames);
            newObject.HasSchedule = HasSchedule;
            newObject.Enabled = Enabled;
            // Copies of the date filters, so changing one filter's dates leaves the other
            // unchanged.
            newObject.LastRunDate = LastRunDate.Clone();
            newObject.NextRunDate = NextRunDate.Clone();
            newObject.LastResult = LastResult;
            newObject.IsUseLastResult = IsUseLastResult;

            newObject.IDs = new List<string>(IDs);

            return newObject;
        }


        public virtual bool IsMatch(IJob job)
        {
            bool IsNameAndIDMatched = IsMatch(job.Name, job.ID);

            // && stops at the first failing check, so the remaining checks are skipped once the
            // name or ID fails.
            bool returnValue = (
                IsNameAndIDMatched
                && IsMatchBool(job.HasSchedule, HasSchedule)
                && IsMatchBool(job.Enabled, Enabled)
                && IsMatchDate(job.LastRunDate, LastRunDate)
                && IsMatchDate(job.NextRunDate, NextRunDate)
                && IsMatchLastResult(job.LastResult)
                );
            return returnValue;
        }

        public virtual bool IsMatch(string jobName, string ID)
        {
            bool returnValue = IsMatchNames(jobName) && IsMatchID(ID);

            return returnValue;
        }


        #region Protected
        protected bool IsMatchBool(bool RealValue, TrueFalse FilterValue)
        {
            var returnValue = true;
            if (FilterValue == TrueFalse.All)
                returnValue = true;
            else
            {
                // Example: FilterValue True and RealValue false give b true and a result of false.
                var b = FilterValue == TrueFalse.False ? false : true;
                returnValue = RealValue == b;
            }
            return returnValue;
        }

        protected bool IsMatchDate(System.DateTime RealValue, IDateFilter FilterValue)
        {
            bool returnValue = true;

            if (!FilterValue.IsUseDateFilter)    // if it is not used FilterValue immeadeately returns true
            {
                returnValue = true;
                return returnValue;
            }

            // Less, LessOrEqual, More and MoreOrEqual compare against BeginDate only. Between
            // includes both bounds, and because DateTime carries a time, an EndDate at midnight
            // rejects later times on that day.
            switch (FilterValue.MLB)
            {
                case MoreLessBetween.Less:
                    returnValue = RealValue < FilterValue.BeginDate;
                    break;
                case MoreLessBetween.LessOrEqual:
                    returnValue = RealValue <= FilterValue.BeginDate;
                    break;
                case MoreLessBetween.More:
                    returnValue = RealValue > FilterValue.BeginDate;
                    break;
                case MoreLessBetween.MoreOrEqual:
                    returnValue = RealValue >= FilterValue.BeginDate;
                    break;
                case MoreLessBetween.Between:
                    returnValue = RealValue >= FilterValue.BeginDate && RealValue <= FilterValue.EndDate;
                    break;
                default:
                    returnValue = true;//e.g. doesn't matter
                    break;
            }
            return returnValue;

        }

        protected bool IsMatchLastResult(LastResult result)
        {
            bool returnValue = true;

            if (!IsUseLastResult)
            {
                returnValue = true;
                return returnValue;
            }

            returnValue = LastResult == result;
            return returnValue;
        }

        protected bool IsMatchName(string jobName)
        {
            // Case-sensitive substring test: mask "Back" matches "Nightly Backup", but "back" does
            // not.
            bool returnValue = (m_sMaskPrefixToFilterJobs == "" || (jobName.IndexOf(m_sMaskPrefixToFilterJobs) != -1));
            return returnValue;
        }

        protected bool IsMatchID(string ID)
        {
            var returnValue = false;
            if (m_IDs.Count == 0)
            {
                returnValue = true;
            }
            else
            {
                foreach (string sID in IDs)
                {
                    // The third argument, true, ignores case, so "ab12" matches "AB12".
                    if (System.String.Compare(sID, ID, true) == 0)
                    {
                        returnValue = true;
                        break;
                    }
                }
            }
            return returnValue;
        }
        protected bool IsMatchNames(string jobName)
        {
            bool returnValue = false;
            if (m_MaskNames.Count == 0)
                returnValue = true;
            else
            {
                foreach (var MaskName in m_MaskNames)
                {
                    // Current-culture, case-insensitive substring test: mask "back" matches
                    // "Nightly Backup".
                    if (jobName.IndexOf(MaskName, System.StringComparison.CurrentCultureIgnoreCase) != -1)
                    {
                        returnValue = true;
                        break;
                    }
                }
            }
            return returnValue;
        }
        #endregion
        #endregion
    }
}
