/*
 * Tree list that can switch to a fixed node height: with IsToad set, every node gets CustomHeight,
 * and the constructor turns off automatic node height.
 */
using System;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace Quest.JobManagement.UI.Console
{
	/// <summary>
	/// Summary description for XtraTreeList.
	/// </summary>
	public class InternalXtraTreeList : TreeList
	{
		private bool m_isToad = false;
		private int m_customHeight;

		public bool IsToad
		{
			get {return m_isToad;}
			// Setting IsToad to true or to false sets CustomHeight to 16; before any assignment it
			// stays 0.
			set {
				m_isToad = value;
				m_customHeight = 16;
			}
		}

		public int CustomHeight
		{
			get {return m_customHeight;}
		}
		
		public InternalXtraTreeList()
		{
            OptionsBehavior.AutoNodeHeight = false;
		}

		/// <summary>
		/// In fixed mode the base height calculation is skipped entirely.
		/// </summary>
		protected override void RaiseCalcNodeHeight(TreeListNode node, ref int nodeHeight)
		{
			if (IsToad) {
				nodeHeight = CustomHeight;
				return;
			}
			base.RaiseCalcNodeHeight (node, ref nodeHeight);
		}
	}
}
