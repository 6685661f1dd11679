/*
 * Holds the lists of known job types and looks them up by filter. TypeJobsBase is a List of type
 * records with a case-insensitive filter indexer and an Add that builds each item through the T2
 * constructor. TypeJobs routes every Add through TypeJob so each entry gets a filter type, and its
 * FillCollection loads the built-in SQL Server job types; TypeJobsWin fills nothing. Clone in both
 * collections makes a new list of cloned entries, with images still shared.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Quest.JobManagement.UI.Resources;
using Image = System.Drawing.Image;

namespace Quest.JobManagement.UI.Console.JobType
{
    #region TypeJobsBase

    [Serializable]
    public abstract class TypeJobsBase<T, T2, T3> : List<T> ,ITypeJobs<T>
        where T : ITypeJobBase
        where T2 : T, new()
        where T3 : ITypeJobs<T>, new()
    {

        #region variables
        /// <summary>
        /// ITypeJobs
        /// </summary>
        protected static ITypeJobs<T> m_TypeJobs;

        #endregion

        #region Constructors
        public TypeJobsBase()
        {
        }

        #endregion

        #region ITypeJobs Members

        /// <summary>
        /// Returns the first entry whose Filter equals the argument ignoring case, or default(T),
        /// which is null for these interface types, when none matches; with duplicate filters the
        /// earlier entry wins.
        /// </summary>
        public T this[string filter]
        {
            get
            {
                foreach (T job in this)
                {
                    if (string.Compare(filter, job.Filter, true) == 0)
                        return job;
                }
                return default(T);
            }
        }
        /// <summary>
        /// Creates the item through T2's parameterless constructor and sets icon, filter and title
        /// through the interface properties.
        /// </summary>
        public virtual void Add(Image icon, string filter, string title)
        {
            T object2Add = new T2();
            object2Add.Icon = icon;
            object2Add.Filter = filter;
            object2Add.Title = title;
            Add(object2Add);
        }

        /// <summary>
        /// This base version forwards to the three-argument Add, so the filter type is dropped
        /// unless a subclass overrides it.
        /// </summary>
        public virtual void Add(Image icon, string filter, TypeFilter filterType, string title)
        {
            Add(icon, filter, title);
        }

        public virtual void FillCollection()
        {
        }

        /// <summary>
        /// Returns null here; TypeJobs and TypeJobsWin override it.
        /// </summary>
        public virtual ITypeJobs<T> Clone()
        {
            return default(ITypeJobs<T>);
        }
#endregion


    }

#endregion

    #region TypeJobs

    [Serializable]
    public class TypeJobs : TypeJobsBase<ITypeJob, TypeJob, TypeJobs>, ITypeJobs<ITypeJob>
    {
        public TypeJobs()
        {
        }

        #region override method

        public override void Add(Image icon, string filter, string title)
        {
            // Three-argument adds get TypeFilter.Strict as their filter type.
            Add(icon, filter, TypeFilter.Strict, title);
        }

        public override void Add(Image icon, string filter, TypeFilter typeFilter, string title)
        {
            ITypeJob job = new TypeJob(icon, filter, typeFilter, title);
            // Resolves to List.Add, adding the finished TypeJob without going back through the
            // overrides above.
            this.Add(job);
        }

        public override void FillCollection()
        {
            // Clearing first makes repeated calls give the same 15 entries instead of duplicates.
            Clear();

            // Each icon is converted to a bitmap once, and that Image is shared by every entry in
            // its group.
            Image imageLogShipping = Resource.LogShipping.ToBitmap();
            string titleLogShipping = Resource.titleLogShipping;

            Image imageLiteSpeed = Resource.LiteSpeed.ToBitmap();
            string titleLiteSpeed = Resource.titleLiteSpeed;

            Image imageCapacityMgr = Resource.CapacityManager.ToBitmap();
            string titleCapacityMgr = Resource.titleCapacityManager;

            Image imageMaintainPlan = Resource.MaintenancePlanControl.ToBitmap();
            string titleMaintainPlan = Resource.titleMaintainPlan;


            Add(imageLogShipping, LogShipping.LSAlert, titleLogShipping);
            Add(imageLogShipping, LogShipping.LSBackup, titleLogShipping);
            Add(imageLogShipping, LogShipping.LSCopy, titleLogShipping);
            Add(imageLogShipping, LogShipping.LSRestore, titleLogShipping);

            Add(imageLiteSpeed, LiteSpeed.LiteSpeed_Backup, titleLiteSpeed);
            Add(imageLiteSpeed, LiteSpeed.LiteSpeed_Restore, titleLiteSpeed);
            // The analysis entry uses its own image but keeps the LiteSpeed title.
            Add((Image)Resource.backup_analyze, LiteSpeed.LiteSpeed_Analysis, titleLiteSpeed);
            Add(imageLiteSpeed, LiteSpeed.LiteSpeed_Log_Shipping_Backup, titleLiteSpeed);
            Add(imageLiteSpeed, LiteSpeed.LiteSpeed_Log_Shipping_File_Cleanup, titleLiteSpeed);
            Add(imageLiteSpeed, LiteSpeed.LiteSpeed_Log_Shipping_File_Copy, titleLiteSpeed);
            Add(imageLiteSpeed, LiteSpeed.LiteSpeed_Log_Shipping_Restore, titleLiteSpeed);
            Add(imageLiteSpeed, LiteSpeed.LiteSpeed_Update_Native_Statistics, titleLiteSpeed);

            Add(imageCapacityMgr, CapacityManager.qcm_CollectDataJob, titleCapacityMgr);
            Add(imageCapacityMgr, CapacityManager.qcm_sgr_Capacity, titleCapacityMgr);

            // The only entry added with TypeFilter.Contains; the other 14 use Strict.
            Add(imageMaintainPlan, MaintainPlan.SQL_MaintainPlan, TypeFilter.Contains, titleMaintainPlan);
        }

        public override ITypeJobs<ITypeJob> Clone()
        {
            // Each entry's Clone gives a separate record, so changing filters or titles in the
            // copy leaves this list unchanged; icons remain shared references.
            ITypeJobs<ITypeJob> newJobs = new TypeJobs();

            foreach (ITypeJob tj in this)
            {
                newJobs.Add(tj.Clone());
            }

            return newJobs;
        }
        #endregion
    }
    #endregion

    [Serializable]
    public class TypeJobsWin : TypeJobsBase<ITypeJobWin, TypeJobWin, TypeJobsWin>
    {
        public TypeJobsWin()
        {
        }

        public override ITypeJobs<ITypeJobWin> Clone()
        {
            ITypeJobs<ITypeJobWin> newJobs = new TypeJobsWin();

            foreach (ITypeJobWin tj in this)
            {
                newJobs.Add(tj.Clone());
            }

            return newJobs;
        }

        /// <summary>
        /// Only empties the list, so it holds no built-in Windows job types.
        /// </summary>
        public override void FillCollection()
        {
            Clear();
        }
    }
}
