using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using Quest.Toad.ActionManagement;
using Quest.Toad.Grid;

namespace Quest.Toad.Trl
{
	/// <summary>
	/// Hosts the control that shows a trl's data (its first child, a grid for list trls) and
	/// offers the actions of its invocation point on it; selected rows become trls through the
	/// child factory.
	/// </summary>
	public class BaseDovControl : Quest.Toad.Controls.BaseUserControl, ISimpleExtensible
	{
		public ITrl Trl { get; set; }

		public CreateTrlCallback CreateChildTrl { get; set; }

		public string InvocationPoint { get; set; }

		public string ModuleName
		{
			get { return "DatabaseBrowser"; }
		}

		public Control MainControl
		{
			get { return Controls.Count > 0 ? Controls[0] : null; }
		}

		public int GetSelCount()
		{
			return GetDataTrls().Length;
		}

		/// <summary>The trls of the selected grid rows; the host's own trl without rows or factory.</summary>
		public ITrl[] GetDataTrls()
		{
			ToadGridControl grid = MainControl as ToadGridControl;
			GridView view = grid != null ? grid.GridView as GridView : null;
			if (view == null || CreateChildTrl == null)
				return Trl != null ? new ITrl[] { Trl } : new ITrl[0];
			List<ITrl> trls = new List<ITrl>();
			foreach (int handle in view.GetSelectedRows())
			{
				ITrl trl = CreateChildTrl(Trl, ToadGridControl.GetFastRow(view, handle));
				if (trl != null)
					trls.Add(trl);
			}
			return trls.ToArray();
		}
	}
}
