/*
 * Rebuilds a DevExpress bar container of recent-file buttons from a RecentEventArgs, newest first,
 * and raises Open with the clicked path. The click handler reads the args stored by
 * RecreateRecentList, so that method must run before any click.
 */
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;

using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using DevExpress.LookAndFeel;

using Quest.Compare.General.UI.Recentlist;
using Quest.Compare.General.Sys;
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.General.UI
{
	public class RecentItems
	{
		#region Declarations
		private RecentEventArgs m_Args;
		#endregion

		#region Public Events
		public OpenEventHandler Open;
		#endregion

		#region Constructors
		public RecentItems()
		{
		}
		#endregion

		#region Properties
		protected RecentEventArgs Args
		{
			get { return m_Args; }
			set
			{
				if (m_Args != value)
				{
					m_Args = value;
				}
			}
		}
		#endregion

		#region Methods

		/// <summary>
		/// The container is cleared in every case, so a limit of zero or less empties the menu and
		/// returns false. Otherwise the method returns ShowRecent.
		/// </summary>
		public bool RecreateRecentList( RecentEventArgs args )
		{
			Args = args;
			args.Container.ClearLinks();
			if ( args.RecentLimitCount > 0 )
			{
				if( args.ShowRecent )
				{
					CreateItemsFromList( args );
				}				
				return args.ShowRecent;
			}
			return false;
		}

		private void CreateItemsFromList( RecentEventArgs args )
		{
			int nItemIdx = 0;
			int nPairIdx = 1;
			// Walks from the end of the list, treating the last entry as newest. With five entries
			// and a limit of 3, entries 4, 3 and 2 become items 1, 2 and 3.
			for (int i = args.RecentList.Count - 1; i >=0  ; i--)
			{
				nItemIdx++;
				CreateContainerItem( args, (string)args.RecentList[i], nPairIdx++ );
				if ( args.RecentLimitCount <= nItemIdx )
					return;
			}
		}
	
		private void CreateContainerItem(RecentEventArgs args, string item, int idx)
		{
			BarButtonItem BItem;
			BItem = new  BarButtonItem( args.Container.Manager, 
				IntToMenuIdx( idx ) + ". " + GetFriendlyFileName( item ) );
			BItem.Tag = item;
			BItem.Hint = item;
			BItem.ItemClick += new ItemClickEventHandler(recentButton_ItemClick);
			args.Container.AddItem( BItem);
		}

		/// <summary>
		/// Builds the menu prefix with an access key: 3 gives "&amp;3", 10 gives "1&amp;0", 11 and
		/// above get no access key, and 0 or less gives an empty string.
		/// </summary>
		private string IntToMenuIdx( int nIdx )
		{ 
			if( nIdx <= 0)
			{
				return string.Empty;
			}
			else if( nIdx < 10)
			{
				return "&" + nIdx.ToString();
			}
			else if( nIdx > 10)
			{
				return nIdx.ToString();
			}
			else
			{
				return "1&0";
			}

		}
		
		private string GetFriendlyFileName(string file)
		{
			string FileName = Path.GetPathRoot(file) + "...\\" + Path.GetFileName(file);
			return FileName;
		}
		#endregion
		
		#region Event Managements
				
		private void recentButton_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (Open != null)
			{
				string fileName = (string)e.Item.Tag;
				// DirectCall runs Open on the clicking thread, UseBeginInvoke queues it on
				// InvokedControl's thread, and UseDynamicInvoke hands it to
				// ThreadUtil.FireAndForget.
				switch ( Args.RecentType )
				{
					case RecentOpenType.DirectCall:
						Open(fileName);
						break;
					case RecentOpenType.UseBeginInvoke:
						Args.InvokedControl.BeginInvoke(new OpenEventHandler(Open), 
							new object[]{fileName});
						break;
					case RecentOpenType.UseDynamicInvoke:
						Sys.ThreadUtils.ThreadUtil.FireAndForget(new OpenEventHandler(Open), 
							new object[]{fileName});
						break;
				}
			}
		}
		#endregion


	}
}
