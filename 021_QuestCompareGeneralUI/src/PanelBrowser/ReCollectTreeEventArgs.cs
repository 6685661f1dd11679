using System;
using System.Windows.Forms;

namespace Quest.Compare.General.UI.PanelBrowser
{
	/// <summary>
	/// Filled by a tree's owner with the check box images and icons the tree combines.
	/// </summary>
	public class ReCollectTreeEventArgs : EventArgs
	{
		private ImageList m_CheckList;
		private ImageList m_IconList;

		public ImageList CheckList
		{
			get { return m_CheckList; }
			set { m_CheckList = value; }
		}

		public ImageList IconList
		{
			get { return m_IconList; }
			set { m_IconList = value; }
		}
	}
}
