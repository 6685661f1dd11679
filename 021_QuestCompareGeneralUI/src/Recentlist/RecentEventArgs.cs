/*
 * Carries the settings for building a recent-items menu: the bar container to fill, the list of
 * entries, whether to show them, a count limit, the control used for invoking the open action, and
 * how that open is invoked. Each setter assigns only when the value differs, which has the same
 * effect as a plain assignment.
 */
using System.Windows.Forms;
using System.Collections;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;

namespace Quest.Compare.General.UI.Recentlist
{
	public class RecentEventArgs
	{
        #region Safe Properties


        private BarLinkContainerItem m_Container;

        public BarLinkContainerItem Container
		{
			get
			{
				return m_Container;
			}
			set
			{
				if ( m_Container != value )
				{
					m_Container = value;
				}
			}
		}

		private ArrayList m_RecentList;

		public ArrayList RecentList
		{
			get
			{
				return m_RecentList;
			}
			set
			{
				if ( m_RecentList != value )
				{
					m_RecentList = value;
				}
			}
		}

		/// <summary>
		/// Defaults are ShowRecent false, RecentLimitCount 0 and RecentType UseDynamicInvoke, the
		/// enum's zero value.
		/// </summary>
		private bool m_ShowRecent = false;

		public bool ShowRecent
		{
			get
			{
				return m_ShowRecent;
			}
			set
			{
				if ( m_ShowRecent != value )
				{
					m_ShowRecent = value;
				}
			}
		}

		private int m_RecentLimitCount;
		

		public int RecentLimitCount
		{
			get
			{
				return m_RecentLimitCount;
			}
			set
			{
				if ( m_RecentLimitCount != value )
				{
					m_RecentLimitCount = value;
				}
			}
		}

		private Control m_InvokedControl;

		public Control InvokedControl
		{
			get
			{
				return m_InvokedControl;
			}
			set
			{
				if ( m_InvokedControl != value )
				{
					m_InvokedControl = value;
				}
			}
		}

        private RecentOpenType m_RecentType;

        public RecentOpenType RecentType
        {
            get
            {
                return m_RecentType;
            }
            set
            {
                if (m_RecentType != value)
                {
                    m_RecentType = value;
                }
            }
        }

		#endregion Safe Properties
		
	}//Class
}
