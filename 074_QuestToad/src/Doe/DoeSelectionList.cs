using System;
using DevExpress.XtraEditors;

namespace Quest.Toad.Doe
{
	/// <summary>
	/// The list of an object editor's pages; it remembers the page selected before the current
	/// one, so that the editor can leave it.
	/// </summary>
	public class DoeSelectionList : ImageListBoxControl
	{
		private int selectedIndexPrevious = -1;
		private int selectedIndexCurrent = -1;

		/// <summary>The index selected before the current one; -1 for none.</summary>
		public int SelectedIndexPrevious
		{
			get { return selectedIndexPrevious; }
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			selectedIndexPrevious = selectedIndexCurrent;
			selectedIndexCurrent = SelectedIndex;
			base.OnSelectedIndexChanged(e);
		}
	}
}
