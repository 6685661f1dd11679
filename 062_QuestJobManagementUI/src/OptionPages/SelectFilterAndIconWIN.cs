/*
 * Shows the Windows-task job types in the grid inherited from SelectFilterAndIconSQL, with each
 * type wrapped in a TypeJobWrapperWin. The working list m_TypeJobs starts from
 * Options.Instance.TypeJobsWinTask.Clone(). RefreshList rebuilds the grid rows from that list, and
 * the TypeJobsWin getter rebuilds the list from the grid rows. Loading the control triggers the
 * first refresh.
 */
using System;
using System.Windows.Forms;

using Quest.JobManagement.UI.Console;
using Quest.JobManagement.UI.Console.JobType;
using System.Drawing;

namespace Quest.JobManagement.UI.OptionPages
{
	public partial class SelectFilterAndIconWIN : SelectFilterAndIconSQL
	{
		public SelectFilterAndIconWIN()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

        /// <summary>
        /// The field initializer runs before the constructor body, so creating this control also
        /// accesses Options.Instance, which may load the options from disk.
        /// </summary>
        private ITypeJobs<ITypeJobWin> m_TypeJobs = Options.Instance.TypeJobsWinTask.Clone();
        public ITypeJobs<ITypeJobWin> TypeJobsWin
        {
            get
            {
                // Clears the list and then re-adds every row's job type, so the getter always
                // returns the same instance, filled with the grid's current rows in order.
                m_TypeJobs.Clear();
                foreach (TypeJobWrapperWin rule in m_Source)
                {
                    m_TypeJobs.Add(rule.Type);
                }
                return m_TypeJobs;
            } 
        }
        /// <summary>
        /// Refresh Filters list
        /// </summary>
        public override void RefreshList()
        {
            // An empty source before filling means the grid has no rows yet, either on first load
            // or after an empty list, so it is bound anew.
            bool _bFirstFill = m_Source.Count == 0;
            fillList(m_TypeJobs);   
            if(_bFirstFill)
            {
                // Setting the data source to null first forces a full rebind, so BestFitColumns
                // sizes the freshly built columns.
                m_Grid.DataSource = null;
                m_Grid.DataSource = m_Source;
                m_View.BestFitColumns();
            }
            else
            {
                // Once the grid is bound, only a data refresh is needed, because m_Source is the
                // same object filled in place.
                m_Grid.RefreshDataSource();
            }
            m_Grid.Refresh();
        }
        // Create new type job wrapper
        protected override TypeJobWrapper CreateTypeJobWrapper()
        {
            // Each new row starts from the jobs icon bitmap and the newMask and newTitle resource
            // strings.
            TypeJobWrapper ret = new TypeJobWrapperWin(new Quest.JobManagement.UI.Console.JobType.TypeJobWin(
                 (Image)Quest.JobManagement.UI.Resources.Resource.jobs.ToBitmap(),
                    Quest.JobManagement.UI.Resources.Resource.newMask,
                    Quest.JobManagement.UI.Resources.Resource.newTitle
                ));
	        return ret;
        }
        // Fill filters list
        protected void fillList(ITypeJobs<ITypeJobWin> typeJobs)
        {
            // The source is cleared before the null check, so a null list leaves the grid with no
            // rows.
            m_Source.Clear();
            
            if (typeJobs == null)
            {
                return;
            }
            
            TypeJobWrapper typeWr;
            foreach (ITypeJobWin rule in typeJobs)
            {

                typeWr = new TypeJobWrapperWin(rule);
                m_Source.Add(typeWr);
            }
        }

        protected override void SelectFilterAndIcon_Load(object sender, EventArgs e)
        {
            RefreshList();
        }
	}

    public class TypeJobWrapperWin : TypeJobWrapper
    {
        private ITypeJobWin m_type;
        public TypeJobWrapperWin(ITypeJobWin type)
            : base(type) 
        {
            m_type = type;
        }
        /// <summary>
        /// Kept alongside the base reference so callers get an ITypeJobWin without a cast.
        /// </summary>
        public ITypeJobWin Type { get { return m_type; } }
    }

}
