/*
 * Dialog with an expression box and a drop-down of every ContextType value, which starts at
 * Automatic. OK closes the dialog only when the trimmed expression is non-empty. The caller then
 * reads Expression and ContextType.
 */
using System;
using System.Windows.Forms;
using Quest.Toad.Gui;
using Quest.Toad.Util;

namespace Quest.Toad.Debugger
{
	/// <summary>
	/// Asks for a watch: the expression and the context it is evaluated in.
	/// </summary>
	public class WatchPropertiesForm : BaseDialogForm
	{
		private readonly TextBox expression = new TextBox();
		private readonly ComboBox contextType = new ComboBox();

		public WatchPropertiesForm()
		{
			Text = Global.GetString(typeof(WatchPropertiesForm), "Watch Properties");
			TableLayoutPanel table = new TableLayoutPanel();
			table.Dock = DockStyle.Fill;
			table.ColumnCount = 2;
			// DropDownList stops free typing, so SelectedItem is always one of the added enum
			// values and the cast in ContextType holds.
			contextType.DropDownStyle = ComboBoxStyle.DropDownList;
			foreach (ContextType type in Enum.GetValues(typeof(ContextType)))
				contextType.Items.Add(type);
			contextType.SelectedItem = ContextType.Automatic;
			AddRow(table, "Expression", expression);
			AddRow(table, "Context", contextType);
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.FlowDirection = FlowDirection.RightToLeft;
			buttons.Height = 36;
			Button cancel = new Button();
			cancel.Text = Global.GetString(typeof(WatchPropertiesForm), "Cancel");
			cancel.DialogResult = DialogResult.Cancel;
			Button ok = new Button();
			ok.Text = Global.GetString(typeof(WatchPropertiesForm), "OK");
			// With a blank expression the click does nothing and the dialog stays open.
			ok.Click += delegate { if (Expression.Length > 0) DialogResult = DialogResult.OK; };
			buttons.Controls.Add(cancel);
			buttons.Controls.Add(ok);
			AcceptButton = ok;
			CancelButton = cancel;
			Controls.Add(table);
			Controls.Add(buttons);
			ClientSize = new System.Drawing.Size(360, 100);
		}

		private static void AddRow(TableLayoutPanel table, string label, Control control)
		{
			table.Controls.Add(new Label { Text = Global.GetString(typeof(WatchPropertiesForm), label), AutoSize = true });
			control.Dock = DockStyle.Fill;
			table.Controls.Add(control);
		}

		/// <summary>The expression watched.</summary>
		public string Expression
		{
			// Trimmed, so input that is only whitespace counts as empty.
			get { return expression.Text.Trim(); }
		}

		public ContextType ContextType
		{
			get { return (ContextType)contextType.SelectedItem; }
		}
	}
}
