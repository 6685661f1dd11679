/*
 * Resizable dialog with one multi-line text box for the text of a global clause. The caller sets
 * the title and EditValue, shows the dialog, and reads EditValue back after OK.
 */
using System.Drawing;
using System.Windows.Forms;
using Quest.Toad.Gui;
using Quest.Toad.Util;

namespace Quest.Toad.QueryBuilder
{
	/// <summary>
	/// Edits the text of a clause that applies to the whole query (the global WHERE or HAVING).
	/// </summary>
	public sealed class GlobalWhereClauseForm : BaseDialogForm
	{
		private readonly TextBox editor = new TextBox();

		public GlobalWhereClauseForm(QueryBuilderControl model)
		{
			FormBorderStyle = FormBorderStyle.Sizable;
			ClientSize = new Size(420, 220);
			editor.Multiline = true;
			editor.ScrollBars = ScrollBars.Both;
			// Enter adds a new line instead of closing the form; no AcceptButton is set, so only
			// the OK button confirms.
			editor.AcceptsReturn = true;
			editor.SetBounds(8, 8, 404, 168);
			// Anchored on all sides, so the editor grows with the resizable form.
			editor.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			Button ok = new Button();
			ok.Text = Global.GetString(typeof(GlobalWhereClauseForm), "OK");
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds(256, 186, 75, 24);
			Button cancel = new Button();
			cancel.Text = Global.GetString(typeof(GlobalWhereClauseForm), "Cancel");
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(337, 186, 75, 24);
			ok.Anchor = cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			CancelButton = cancel;
			Controls.AddRange(new Control[] { editor, ok, cancel });
		}

		public string EditValue
		{
			get { return editor.Text; }
			set { editor.Text = value; }
		}
	}
}
