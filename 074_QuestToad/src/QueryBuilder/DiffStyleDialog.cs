/*
 * Dialog for one difference style. A swatch panel holds the colour, which is changed through a
 * colour picker or reset to the default passed in, and four check boxes hold the font styles.
 * Callers read the result from the properties after the dialog closes with OK; the dialog itself
 * writes nothing back. The three-argument constructor builds the same form with the styles off and
 * their check boxes hidden, for kinds that use colour only.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Quest.Toad.Gui;
using Quest.Toad.Util;

namespace Quest.Toad.QueryBuilder
{
	/// <summary>
	/// Picks the colour and font style of one kind of highlighted difference; Default puts the
	/// kind's first colour back.
	/// </summary>
	public sealed class DiffStyleDialog : BaseDialogForm
	{
		private readonly Panel sample = new Panel();
		private readonly CheckBox bold = new CheckBox();
		private readonly CheckBox italic = new CheckBox();
		private readonly CheckBox strikeout = new CheckBox();
		private readonly CheckBox underline = new CheckBox();
		/// <summary>
		/// Kept so the Default button can restore it after any number of picks.
		/// </summary>
		private readonly Color defaultColor;

		public DiffStyleDialog(string title, Color color, Color defaultColor)
			: this(title, color, defaultColor, false, false, false, false)
		{
			// Runs after the chained constructor has laid out the form, so it only hides style
			// boxes already placed; their values stay false.
			bold.Visible = italic.Visible = strikeout.Visible = underline.Visible = false;
		}

		public DiffStyleDialog(string title, Color color, Color defaultColor, bool bold, bool italic, bool strikeout, bool underline)
		{
			this.defaultColor = defaultColor;
			Text = title;
			ClientSize = new Size(300, 150);
			sample.SetBounds(12, 12, 60, 24);
			sample.BorderStyle = BorderStyle.FixedSingle;
			sample.BackColor = color;
			Button pick = NewButton(Global.GetString(typeof(DiffStyleDialog), "Colour..."), 84, 12, delegate
			{
				using (ColorDialog dialog = new ColorDialog())
				{
					// The picker starts at the current swatch colour; a cancelled pick leaves the
					// swatch unchanged.
					dialog.Color = sample.BackColor;
					if (dialog.ShowDialog(this) == DialogResult.OK)
						sample.BackColor = dialog.Color;
				}
			});
			// Resets only the colour; the style check boxes keep their state.
			Button reset = NewButton(Global.GetString(typeof(DiffStyleDialog), "Default"), 180, 12, delegate { sample.BackColor = this.defaultColor; });
			SetCheck(this.bold, Global.GetString(typeof(DiffStyleDialog), "Bold"), bold, 12, 48);
			SetCheck(this.italic, Global.GetString(typeof(DiffStyleDialog), "Italic"), italic, 150, 48);
			SetCheck(this.strikeout, Global.GetString(typeof(DiffStyleDialog), "Strikeout"), strikeout, 12, 76);
			SetCheck(this.underline, Global.GetString(typeof(DiffStyleDialog), "Underline"), underline, 150, 76);
			Button ok = NewButton(Global.GetString(typeof(DiffStyleDialog), "OK"), 126, 112, null);
			ok.DialogResult = DialogResult.OK;
			Button cancel = NewButton(Global.GetString(typeof(DiffStyleDialog), "Cancel"), 210, 112, null);
			cancel.DialogResult = DialogResult.Cancel;
			AcceptButton = ok;
			CancelButton = cancel;
			Controls.AddRange(new Control[] { sample, pick, reset, this.bold, this.italic, this.strikeout, this.underline, ok, cancel });
		}

		private static Button NewButton(string text, int x, int y, EventHandler click)
		{
			Button button = new Button();
			button.Text = text;
			button.SetBounds(x, y, 78, 24);
			// OK and Cancel pass null and close the form through DialogResult alone.
			if (click != null)
				button.Click += click;
			return button;
		}

		private static void SetCheck(CheckBox check, string text, bool value, int x, int y)
		{
			check.Text = text;
			check.Checked = value;
			check.SetBounds(x, y, 130, 22);
		}

		public Color Color
		{
			// The swatch's back colour is the only store of the chosen colour.
			get { return sample.BackColor; }
		}

		public bool Bold
		{
			get { return bold.Checked; }
		}

		public bool Italic
		{
			get { return italic.Checked; }
		}

		public bool Strikeout
		{
			get { return strikeout.Checked; }
		}

		public bool Underline
		{
			get { return underline.Checked; }
		}
	}
}
