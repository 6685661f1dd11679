/*
 * A modal dialog that edits the condition of one query column. Set GridColumn and EditValue before
 * showing it: the EditValue setter loads the operator list, the two value boxes and the two check
 * boxes from the value it gets. UpdateFields keeps the controls consistent with each other,
 * enabling only the inputs the chosen operator needs. When the dialog closes, each button fixes
 * what EditValue returns: OK builds a new value with BuildValue, Clear returns null, and Cancel
 * leaves the old value in place.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Quest.Toad.Db;
using Quest.Toad.Gui;
using Quest.Toad.ModelerDrawing.DrawingControls;
using Quest.Toad.Util;

namespace Quest.Toad.QueryBuilder
{
	/// <summary>
	/// Edits the condition of one query column: an operator and its values as SQL text, or a
	/// subquery the column is compared with. EditValue is the WhereClauseClass, the subquery's
	/// QueryBuilderControl, or null when the condition is cleared.
	/// </summary>
	public sealed class WhereClauseForm : BaseDialogForm
	{
		/// <summary>
		/// The operators offered, in display order. EditValue only selects an operator that appears
		/// in this list; UpdateFields and BuildValue compare against these exact strings.
		/// </summary>
		private static readonly string[] operators = { "=", "<>", ">", "<", ">=", "<=", "LIKE", "NOT LIKE", "IN", "NOT IN", "BETWEEN", "NOT BETWEEN", "IS NULL", "IS NOT NULL", "EXISTS" };

		private readonly Label column = new Label();
		private readonly ComboBox condition = new ComboBox();
		private readonly TextBox value1 = new TextBox();
		private readonly TextBox value2 = new TextBox();
		private readonly CheckBox caseInsensitive = new CheckBox();
		private readonly CheckBox subQuery = new CheckBox();
		/// <summary>
		/// Holds what EditValue returns. OK replaces it with BuildValue's result, and Clear
		/// replaces it with null.
		/// </summary>
		private object editValue;
		private GridColumnWithTagClass gridColumn;

		public WhereClauseForm()
		{
			ClientSize = new Size(420, 150);
			column.SetBounds(12, 12, 396, 20);
			condition.DropDownStyle = ComboBoxStyle.DropDownList;
			condition.Items.AddRange(operators);
			// This is set before the SelectedIndexChanged handler is attached, so it does not
			// trigger UpdateFields; the call at the end of the constructor does that instead.
			condition.SelectedIndex = 0;
			condition.SetBounds(12, 38, 100, 22);
			condition.SelectedIndexChanged += delegate { UpdateFields(); };
			value1.SetBounds(120, 38, 140, 22);
			value2.SetBounds(268, 38, 140, 22);
			caseInsensitive.Text = Global.GetString(typeof(WhereClauseForm), "Case insensitive");
			caseInsensitive.SetBounds(12, 70, 190, 22);
			subQuery.Text = Global.GetString(typeof(WhereClauseForm), "Compare with a subquery");
			subQuery.SetBounds(210, 70, 198, 22);
			subQuery.CheckedChanged += delegate { UpdateFields(); };
			// Clear closes the dialog with OK but leaves EditValue null. The caller therefore sees
			// an accepted dialog with no condition, which removes the condition.
			Button clear = NewButton(Global.GetString(typeof(WhereClauseForm), "Clear"), 12, DialogResult.OK);
			clear.Click += delegate { editValue = null; };
			Button ok = NewButton(Global.GetString(typeof(WhereClauseForm), "OK"), 252, DialogResult.OK);
			// The value is built only when OK is clicked, so Cancel keeps whatever EditValue held
			// before.
			ok.Click += delegate { editValue = BuildValue(); };
			Button cancel = NewButton(Global.GetString(typeof(WhereClauseForm), "Cancel"), 333, DialogResult.Cancel);
			AcceptButton = ok;
			CancelButton = cancel;
			Controls.AddRange(new Control[] { column, condition, value1, value2, caseInsensitive, subQuery, clear, ok, cancel });
			// Sets the initial enabled state for "=": value1 and caseInsensitive on, value2 off.
			UpdateFields();
		}

		private static Button NewButton(string text, int x, DialogResult result)
		{
			Button button = new Button();
			button.Text = text;
			button.DialogResult = result;
			button.SetBounds(x, 114, 75, 24);
			return button;
		}

		public IConnection Connection { get; set; }

		public SqlEngine SqlEngine { get; set; }

		public IConnection ConnectionHeterogeneous { get; set; }

		public string HelpTopic { get; set; }

		public bool HavingClause { get; set; }

		public DiagramControl DiagramControl { get; set; }

		/// <summary>
		/// Enables or disables the subquery check box. It does not change whether the box is
		/// checked.
		/// </summary>
		public bool EnableSubQuery
		{
			get { return subQuery.Enabled; }
			set { subQuery.Enabled = value; }
		}

		public GridColumnWithTagClass GridColumn
		{
			get { return gridColumn; }
			// A null column, or a column without a ColumnObject, leaves the label blank.
			set
			{
				gridColumn = value;
				column.Text = gridColumn == null || gridColumn.ColumnObject == null ? string.Empty : gridColumn.ColumnObject.ToString();
			}
		}

		/// <summary>
		/// The condition being edited: a WhereClauseClass, a subquery model, or nothing.
		/// </summary>
		public object EditValue
		{
			get { return editValue; }
			set
			{
				// DBNull, as an empty grid cell gives, is treated the same as no condition.
				editValue = value is DBNull ? null : value;
				WhereClauseClass where = editValue as WhereClauseClass;
				QueryBuilderControl model = editValue as QueryBuilderControl;
				if (where != null)
				{
					// An operator that is not in the list falls back to "=", so the drop-down
					// always shows a valid entry.
					condition.SelectedItem = Array.IndexOf(operators, where.Condition) >= 0 ? where.Condition : "=";
					value1.Text = where.Constant1;
					value2.Text = where.Constant2;
					caseInsensitive.Checked = where.CaseInsensitive;
				}
				else if (model != null)
				{
					subQuery.Checked = true;
					// If the subquery's operator is not in the list, the current selection stays
					// as it is.
					if (Array.IndexOf(operators, model.SubQueryCondition) >= 0)
						condition.SelectedItem = model.SubQueryCondition;
				}
				// Runs after the check boxes and operator are loaded, so the enabled state matches
				// the loaded value.
				UpdateFields();
			}
		}

		/// <summary>
		/// Enables only the inputs the operator needs. For example, "NOT BETWEEN" enables both
		/// values, "IN" enables only value1, and "IS NULL" enables neither. A checked subquery box
		/// disables all value inputs.
		/// </summary>
		private void UpdateFields()
		{
			string op = (string)condition.SelectedItem;
			bool noValue = op == "IS NULL" || op == "IS NOT NULL" || op == "EXISTS";
			value1.Enabled = !noValue && !subQuery.Checked;
			// Only BETWEEN and NOT BETWEEN end with "BETWEEN", so only those two get a second
			// value.
			value2.Enabled = value1.Enabled && op.EndsWith("BETWEEN");
			caseInsensitive.Enabled = value1.Enabled;
		}

		/// <summary>
		/// A subquery keeps the model it was opened with when its operator is unchanged.
		/// </summary>
		private object BuildValue()
		{
			// With the subquery box checked, the value boxes are ignored. For example, a model
			// opened with "IN" and left at "IN" is returned as it is; switching to "EXISTS" gives
			// a new QueryBuilderControl("EXISTS").
			string op = (string)condition.SelectedItem;
			if (subQuery.Checked)
			{
				QueryBuilderControl model = editValue as QueryBuilderControl;
				if (model != null && model.SubQueryCondition == op)
					return model;
				return new QueryBuilderControl(op);
			}
			// Disabled inputs are stored as empty or false. For "IS NULL" this means both
			// constants are empty, whatever text remains in the boxes.
			WhereClauseClass where = new WhereClauseClass();
			where.GridColumn = gridColumn;
			where.SqlEngine = SqlEngine;
			where.ConnectionHeterogeneous = ConnectionHeterogeneous;
			where.Condition = op;
			where.Constant1 = value1.Enabled ? value1.Text : string.Empty;
			where.Constant2 = value2.Enabled ? value2.Text : string.Empty;
			where.CaseInsensitive = caseInsensitive.Enabled && caseInsensitive.Checked;
			return where;
		}
	}
}
