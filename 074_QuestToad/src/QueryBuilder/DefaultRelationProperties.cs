/*
 * Dialog that shows a relation's join type as four radio buttons worded with the relation's two
 * table names, and writes the selected type back to the relation when OK is clicked. The Relation
 * setter must run before the dialog opens, since it fills the captions and check states and stores
 * the object that Apply writes to.
 */
using System.Drawing;
using System.Windows.Forms;
using Quest.Toad.Gui;
using Quest.Toad.ModelerDrawing.DrawingControls;
using Quest.Toad.Util;

namespace Quest.Toad.QueryBuilder
{
	/// <summary>
	/// Picks the join type of a relation: inner, all rows of the first table, all rows of the
	/// second, or all rows of both (not offered where the database has no full join).
	/// </summary>
	public sealed class DefaultRelationProperties : BaseDialogForm
	{
		private readonly RadioButton inner = new RadioButton();
		private readonly RadioButton left = new RadioButton();
		private readonly RadioButton right = new RadioButton();
		private readonly RadioButton full = new RadioButton();
		private RelationObject relation;

		public DefaultRelationProperties()
		{
			Text = Global.GetString(typeof(DefaultRelationProperties), "Join Properties");
			ClientSize = new Size(360, 160);
			inner.SetBounds(12, 10, 336, 22);
			left.SetBounds(12, 36, 336, 22);
			right.SetBounds(12, 62, 336, 22);
			full.SetBounds(12, 88, 336, 22);
			Button ok = new Button();
			ok.Text = Global.GetString(typeof(DefaultRelationProperties), "OK");
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds(192, 126, 75, 24);
			// Runs only on OK; Cancel closes the dialog without touching the relation.
			ok.Click += delegate { Apply(); };
			Button cancel = new Button();
			cancel.Text = Global.GetString(typeof(DefaultRelationProperties), "Cancel");
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(273, 126, 75, 24);
			AcceptButton = ok;
			CancelButton = cancel;
			Controls.AddRange(new Control[] { inner, left, right, full, ok, cancel });
		}

		public bool DisableFullJoin
		{
			get { return !full.Enabled; }
			// Only enables or disables the option; a relation that is already a full join still
			// shows it checked.
			set { full.Enabled = !value; }
		}

		public RelationObject Relation
		{
			get { return relation; }
			set
			{
				relation = value;
				string table1 = relation.Table1.ToString();
				string table2 = relation.Table2.ToString();
				inner.Text = Global.GetString(typeof(DefaultRelationProperties), "Only rows where {0} and {1} match", table1, table2);
				left.Text = Global.GetString(typeof(DefaultRelationProperties), "All rows from {0}", table1);
				right.Text = Global.GetString(typeof(DefaultRelationProperties), "All rows from {0}", table2);
				full.Text = Global.GetString(typeof(DefaultRelationProperties), "All rows from {0} and {1}", table1, table2);
				left.Checked = relation.RelationType == RelationType.LeftJoin;
				right.Checked = relation.RelationType == RelationType.RightJoin;
				full.Checked = relation.RelationType == RelationType.FullJoin;
				// Any relation type other than the three outer joins shows as inner, so clicking
				// OK then stores InnerJoin for it.
				inner.Checked = !left.Checked && !right.Checked && !full.Checked;
			}
		}

		private void Apply()
		{
			// The radio buttons share one parent, so at most one is checked; left, right and full
			// are tested in that order, and InnerJoin is the fallback.
			relation.RelationType = left.Checked ? RelationType.LeftJoin : right.Checked ? RelationType.RightJoin
				: full.Checked ? RelationType.FullJoin : RelationType.InnerJoin;
		}
	}
}
