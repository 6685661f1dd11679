/*
 * Defines the job type records used to tag jobs: each holds an icon, a filter string matched
 * against job names, a title and a description. TypeJobBase stores these fields. TypeJob adds a
 * FilterType for SQL Server jobs, while TypeJobWin adds nothing for Windows jobs. Both derived
 * types have a parameterless constructor, which the new() constraint in the type collections uses
 * to create items, and a Clone that builds a new instance from the stored fields.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Quest.JobManagement.UI.Resources;

namespace Quest.JobManagement.UI.Console.JobType
{
    #region TypeJobBase

    /// <summary>
    /// Represent the JobType of SQL Server Jobs
    /// </summary>
    [Serializable]
    public class TypeJobBase : ITypeJobBase
    {
        #region variables

        /// <summary>
        /// Icon of the job
        /// </summary>
        protected Image m_Icon;

        /// <summary>
        /// String filter of the job. This filter is applied to the Job name property. If string is found, Job is classified as this job type
        /// In case of double classification, the closer filter wins.
        /// </summary>
        protected string m_Filter = "";

        /// <summary>
        /// Not set by any constructor; only the Description property assigns it.
        /// </summary>
        protected string m_Description = "";

        protected string m_Title = "";

        #endregion

        #region Constructors

        /// <summary>
        /// Stores the icon reference as given, so several types can share one Image.
        /// </summary>
        public TypeJobBase(Image icon, string filter, string title)
        {
            m_Icon = icon;
            m_Filter = filter;
            m_Title = title;
        }

        /// <summary>
        /// Leaves every field at its initializer, for serialization or for creation followed by
        /// property assignment.
        /// </summary>
        public TypeJobBase()
        {
        }
        #endregion

        #region ITypeJobBase Members

        public Image Icon
        {
            get
            {
                return m_Icon;
            }
            set
            {
                m_Icon = value;
            }
        }
        public string Filter
        {
            get
            {
                return m_Filter;
            }
            set
            {
                m_Filter = value;
            }
        }
        public string Description
        {
            get
            {
                return m_Description;
            }
            set
            {
                m_Description = value;
            }
        }

        public string Title
        {
            get
            {
                return m_Title;
            }
            set
            {
                m_Title = value;
            }
        }

        #endregion
    }

    #endregion

    #region TypeJob
    /// <summary>
    /// Represent the JobType of SQL Server Jobs
    /// </summary>
    [Serializable]
    public class TypeJob : TypeJobBase, ITypeJob
    {
        #region variables

        /// <summary>
        /// Set from the four-argument constructor or the property; the built-in list uses Strict
        /// for most types and Contains for the maintenance plan type.
        /// </summary>
        protected TypeFilter m_FilterType;
            
        #endregion

        #region Constructors
        /// <summary>
        /// Needed so the collection class can create items through its new() constraint.
        /// </summary>
        public TypeJob()
        {
        }

        public TypeJob(Image icon, string filter, TypeFilter filterType, string title)
            : base(icon, filter, title)
        {
            m_FilterType = filterType;
        }

        /// <summary>
        /// FilterType stays at its enum default, the zero value, when this constructor is used.
        /// </summary>
        public TypeJob(Image icon, string filter, string title)
            : base(icon, filter, title)
        {
        }

        #endregion

        #region ITypeJob Members

        public TypeFilter FilterType
        {
            get
            {
                return m_FilterType;
            }
            set
            {
                m_FilterType = value;
            }
        }

        /// <summary>
        /// Copies the icon reference, filter, filter type and title into a new TypeJob; Description
        /// is not passed, so the copy's Description is the empty initializer value.
        /// </summary>
        public ITypeJob Clone()
        {
            ITypeJob newJob = new TypeJob(m_Icon, m_Filter, m_FilterType, m_Title);
            return newJob;
        }

        #endregion
    }

    #endregion

    #region TypeJobWin

    /// <summary>
    /// Represent the JobType of Windows Jobs
    /// </summary>
    [Serializable]
    public class TypeJobWin : TypeJobBase, ITypeJobWin
    {
        #region Constructors

        public TypeJobWin(Image icon, string filter, string title)
            : base(icon, filter, title)
        {
        }

        public TypeJobWin()
        {
        }

        #endregion

        #region ITypeJobWin Members

        /// <summary>
        /// Works like TypeJob.Clone without a filter type; the copy again starts with an empty
        /// Description.
        /// </summary>
        public ITypeJobWin Clone()
        {
            ITypeJobWin newJob = new TypeJobWin(m_Icon, m_Filter, m_Title);
            return newJob;
        }

        #endregion
    }

    #endregion
}
