/*
 * Combines a difference filter and an object-type filter into one serializable schema filter. The
 * AutoFilter setting and the OnApplyFilter event are fanned out to both parts.
 */
using System;
using System.Xml.Serialization;

namespace Quest.Compare.General.UI.SchemaCompareBase
{
    [Serializable]
    public class FilterSchema
    {
        private bool m_AutoFilter = false;



        public FilterSchema(Quest.Compare.Schema.Common.PlInterfaces.SQLObject[] arFilterObjectTypes)
        {
            this.DiffFilter = new FilterDiff();
            // Both sub-filters are created here, and AutoFilter and OnApplyFilter depend on them
            // existing.
            this.ObjFilter = new FilterObjects(arFilterObjectTypes);
        }

       


        #region  Safe Properties 


        /// <summary>
        /// XmlIgnore keeps this flag out of XML serialization.
        /// </summary>
        [XmlIgnore]
        public bool AutoFilter
        {
            get { return (this.m_AutoFilter); }
            set
            {
                if ((this.m_AutoFilter != (value)))
                {
                    this.m_AutoFilter = value;

                }
                // Both sub-filters are updated on every set, even when the value is unchanged, so
                // DiffFilter and ObjFilter must be non-null at this point.
                DiffFilter.AutoFilter = value;
                ObjFilter.AutoFilter= value;
            }
        }

        /// <summary>
        /// Filter for Diff nodes
        /// </summary>
        private FilterDiff m_DiffFilter;

        public FilterDiff DiffFilter
        {
            get
            {
                return this.m_DiffFilter;
            }
            set
            {
                if ((this.m_DiffFilter != value))
                {
                    this.m_DiffFilter = value;
                }
            }
        }




        /// <summary>
        /// Filter for Object nodes
        /// </summary>
        private FilterObjects m_ObjFilter;

        public FilterObjects ObjFilter
        {
            get
            {
                return this.m_ObjFilter;
            }
            set
            {
                if ((this.m_ObjFilter != value))
                {
                    this.m_ObjFilter = value;
                }
            }
        }

        public event EventHandler OnApplyFilter
        {
            add
            {
                // A handler is attached to both sub-filters as they are at that moment. Assigning
                // a new DiffFilter or ObjFilter later does not move existing subscriptions, so a
                // remove must happen before such a swap to reach the old objects.
                DiffFilter.OnApplyFilter += value;
                ObjFilter.OnApplyFilter += value;
                }
            remove
            {
                DiffFilter.OnApplyFilter -= value;
                ObjFilter.OnApplyFilter -= value;
            }
        }
        #endregion

    }
}
