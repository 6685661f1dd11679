using System;

namespace Quest.Toad.Controls
{
	public class ToadSpinEdit : DevExpress.XtraEditors.SpinEdit
	{
		/// <summary>When set, the whole value is selected as the editor gets the focus.</summary>
		public bool SelectAllOnFocus { get; set; }

		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);
			if (SelectAllOnFocus)
				SelectAll();
		}
	}
}
