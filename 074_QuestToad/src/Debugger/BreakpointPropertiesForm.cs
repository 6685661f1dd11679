/*
 * Dialog that builds a breakpoint from four fields laid out in a two-column table. Setting
 * Breakpoint fills the fields and locks the object box, because the object is then taken from the
 * existing breakpoint. With no breakpoint set, the typed text is turned into an object reference
 * on OK. If no object is found, OK reports it and keeps the dialog open; otherwise it stores a
 * newly built breakpoint and closes.
 */
using System;
using System.Windows.Forms;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.Debugger
{
	/// <summary>
	/// Edits a breakpoint: its object and line, the condition that must hold and the pass count.
	/// OK leaves a new breakpoint in Breakpoint (the caller replaces the old one with it); the
	/// breakpoint given is not changed.
	/// </summary>
	public class BreakpointPropertiesForm : BaseDialogForm
	{
		private readonly TextBox objectLocation = new TextBox();
		private readonly NumericUpDown line = new NumericUpDown();
		private readonly TextBox condition = new TextBox();
		private readonly NumericUpDown passCount = new NumericUpDown();
		private Breakpoint breakpoint;

		public BreakpointPropertiesForm()
		{
			Text = Global.GetString(typeof(BreakpointPropertiesForm), "Breakpoint Properties");
			// The control's default maximum is 100, so without these lines a line number or pass
			// count above 100 could not be entered.
			line.Maximum = int.MaxValue;
			passCount.Maximum = int.MaxValue;
			TableLayoutPanel table = new TableLayoutPanel();
			table.Dock = DockStyle.Fill;
			table.ColumnCount = 2;
			AddRow(table, "Object", objectLocation);
			AddRow(table, "Line", line);
			AddRow(table, "Condition", condition);
			AddRow(table, "Pass count", passCount);
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.FlowDirection = FlowDirection.RightToLeft;
			buttons.Height = 36;
			Button cancel = new Button();
			cancel.Text = Global.GetString(typeof(BreakpointPropertiesForm), "Cancel");
			cancel.DialogResult = DialogResult.Cancel;
			Button ok = new Button();
			ok.Text = Global.GetString(typeof(BreakpointPropertiesForm), "OK");
			ok.Click += new EventHandler(ok_Click);
			buttons.Controls.Add(cancel);
			buttons.Controls.Add(ok);
			AcceptButton = ok;
			CancelButton = cancel;
			Controls.Add(table);
			Controls.Add(buttons);
			ClientSize = new System.Drawing.Size(420, 160);
		}

		/// <summary>
		/// Adds a label and its control as the next two cells; with two columns, each call fills
		/// exactly one row.
		/// </summary>
		private static void AddRow(TableLayoutPanel table, string label, Control control)
		{
			table.Controls.Add(new Label { Text = Global.GetString(typeof(BreakpointPropertiesForm), label), AutoSize = true });
			control.Dock = DockStyle.Fill;
			table.Controls.Add(control);
		}

		/// <summary>
		/// The breakpoint shown; after OK, the edited copy.
		/// </summary>
		public Breakpoint Breakpoint
		{
			get { return breakpoint; }
			set
			{
				breakpoint = value;
				if (value != null)
				{
					// Read-only because OK ignores this text when a breakpoint was given and
					// reuses that breakpoint's object.
					objectLocation.Text = value.Location.CodeTrl.Location;
					objectLocation.ReadOnly = true;
					// These values must lie between 0 and int.MaxValue, the control's range,
					// because the Value setter throws otherwise.
					line.Value = value.Location.Line;
					condition.Text = value.ConditionExpression;
					passCount.Value = value.Count;
				}
			}
		}

		private void ok_Click(object sender, EventArgs e)
		{
			// An edited breakpoint keeps its object, while a new one resolves the trimmed text. A
			// null result means there is no such object.
			ITrl trl = breakpoint != null ? breakpoint.Location.CodeTrl : TrlScheme.CreateTrl(objectLocation.Text.Trim());
			if (trl == null)
			{
				ConfirmationForm.Show(Global.GetString(typeof(BreakpointPropertiesForm), "No object {0}.", objectLocation.Text));
				return;
			}
			// A blank or whitespace-only condition gives no watch.
			Watch watch = condition.Text.Trim().Length > 0 ? new Watch(condition.Text.Trim()) : null;
			// A new breakpoint replaces the field, so the one passed in stays as it was. The
			// decimals are cast back to int, and the maxima set in the constructor keep them in
			// range.
			breakpoint = new Breakpoint(new CodeLocation(trl, (int)line.Value), watch, (int)passCount.Value);
			DialogResult = DialogResult.OK;
		}
	}
}
