/*
 * Holds which comparison result kinds (equal, modified, added, deleted) a view should show,
 * converts between those four flags and a FilterOptions bit set, and notifies listeners whenever a
 * flag changes. Each flag setter calls TryToApplyFilter, which raises OnApplyFilter only while
 * AutoFilter is true, so handlers must be attached before flags are set if they are to see the
 * change. SetFilter and Reset go through the same setters, so one call can raise the event up to
 * four times.
 */
using System;
using System.Windows.Forms;

using Quest.Compare.General.Sys;
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.General.UI;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;

using Quest.Compare.Schema.Common.PlInterfaces;
using Quest.Compare.Schema.Common.Pl;

namespace Quest.Compare.Schema.MySQL.UI
{	
	public class FilterDiff
	{

        /// <summary>
        /// All four flags start true, so a default instance shows every kind and ToFilterOptions
        /// returns all four bits.
        /// </summary>
        private bool m_Equal  = true;
        private bool m_Different  = true;
        private bool m_Added  = true;
        private bool m_Deleted  = true;
        private bool m_AutoFilter = true;

		/// <summary>
		/// Excluded from XML serialization, so a deserialized instance keeps the default true;
		/// changing it raises no event by itself.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public bool AutoFilter
		{
			get { return m_AutoFilter; }
			set
			{
				if(m_AutoFilter != value)
				{
					m_AutoFilter = value;	
				}
			}
		}      

		public FilterDiff()
        {
            
        }
        /// <summary>
        /// No handler can be attached yet, so the setters called from here raise nothing.
        /// </summary>
        public FilterDiff(FilterOptions filteropts)
        {
            SetFilter(filteropts);
        }

        public bool Equal
        {
            get { return m_Equal;}
            set 
            {
                m_Equal = value;
                TryToApplyFilter();
            }
        }
        public bool Modified
        {
            get { return m_Different;}
            set 
            {
                m_Different = value;
                TryToApplyFilter();
            }
        }
        public bool Added
        {
            get { return m_Added;}
            set 
            {
                m_Added = value;
                TryToApplyFilter();
            }
        }
        public bool Deleted
        {
            get { return m_Deleted;}
            set 
            {
                m_Deleted= value;
                TryToApplyFilter();
            }
        }

        /// <summary>
        /// Builds the bit set from the four flags, for example Equal and Added only gives
        /// FilterOptions.Equal | FilterOptions.Added; with every flag false the result is the zero
        /// value.
        /// </summary>
        public FilterOptions ToFilterOptions()
        {
            FilterOptions filteropts = (FilterOptions)0;
            if(Equal)
            {
                filteropts |= FilterOptions.Equal;
            }
            if(Modified)
            {
                filteropts |= FilterOptions.Modified;
            }
            if(Added)
            {
                filteropts |= FilterOptions.Added;
            }
            if(Deleted)
            {
                filteropts |= FilterOptions.Deleted;
            }
            return filteropts;
        }
        /// <summary>
        /// Turns Equal off and the other three on, so identical objects are hidden after a reset.
        /// </summary>
        internal void Reset()
        {
            SetFilter(FilterOptions.Modified | FilterOptions.Added | FilterOptions.Deleted);
        }
		/// <summary>
		/// Each flag becomes true only when its own bit is present in filteropts; other bits have
		/// no effect.
		/// </summary>
		private void SetFilter(FilterOptions filteropts)
		{
            Equal = ((filteropts & FilterOptions.Equal) == FilterOptions.Equal);
			Modified = ((filteropts & FilterOptions.Modified) == FilterOptions.Modified);
			Added = ((filteropts & FilterOptions.Added) == FilterOptions.Added);
			Deleted = ((filteropts & FilterOptions.Deleted) == FilterOptions.Deleted);
		}
      
        public void TryToApplyFilter()
        {
            if (AutoFilter)
            {//if auto apply filter enabled then call handlers
                if(OnApplyFilter != null)
                {
                    OnApplyFilter(this, EventArgs.Empty);
                }
            }
        }
        public event EventHandler OnApplyFilter;
	}



}
