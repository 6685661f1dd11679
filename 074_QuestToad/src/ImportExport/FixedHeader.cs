using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Quest.Toad.ImportExport
{
	/// <summary>
	/// Shows the first lines of a fixed-width file in a fixed-pitch font under a ruler; a click
	/// on a character position sets or clears a column break there. The breaks give the column
	/// widths; each change calls the wizard's update delegate.
	/// </summary>
	public class FixedHeader : Control
	{
		private const int RulerHeight = 16;
		private readonly SortedSet<int> breaks = new SortedSet<int>();
		private string[] lines = new string[0];
		private Action updateWizard;

		public FixedHeader()
		{
			Font = new Font(FontFamily.GenericMonospace, 9f);
			BackColor = SystemColors.Window;
			DoubleBuffered = true;
		}

		public string[] Lines
		{
			get { return lines; }
			set { lines = value ?? new string[0]; Invalidate(); }
		}

		public void RegisterUpdateWizardDelegate(Action update)
		{
			updateWizard = update;
		}

		public void SetColumnWidths(int[] widths)
		{
			breaks.Clear();
			int position = 0;
			foreach (int width in widths ?? new int[0])
				breaks.Add(position += width);
			Invalidate();
		}

		/// <summary>The widths between the breaks; the last column runs to the longest line's end.</summary>
		public int[] GetColumnWidths()
		{
			List<int> widths = new List<int>();
			int start = 0;
			foreach (int position in breaks)
			{
				widths.Add(position - start);
				start = position;
			}
			int longest = 0;
			foreach (string line in lines)
				longest = Math.Max(longest, line.Length);
			if (longest > start)
				widths.Add(longest - start);
			return widths.ToArray();
		}

		private float CharWidth
		{
			get { return TextRenderer.MeasureText("MMMMMMMMMM", Font, Size.Empty, TextFormatFlags.NoPadding).Width / 10f; }
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			int position = (int)Math.Round(e.X / CharWidth);
			if (position <= 0)
				return;
			if (!breaks.Remove(position))
				breaks.Add(position);
			Invalidate();
			if (updateWizard != null)
				updateWizard();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			float charWidth = CharWidth;
			int lineHeight = Font.Height;
			for (int i = 0; i * charWidth < Width; i++)
				e.Graphics.DrawLine(SystemPens.ControlDark, i * charWidth, RulerHeight - (i % 10 == 0 ? 10 : i % 5 == 0 ? 6 : 3), i * charWidth, RulerHeight);
			for (int i = 0; i < lines.Length; i++)
				TextRenderer.DrawText(e.Graphics, lines[i].Replace('\t', ' '), Font, new Point(0, RulerHeight + i * lineHeight), ForeColor, TextFormatFlags.NoPadding);
			foreach (int position in breaks)
				e.Graphics.DrawLine(Pens.Red, position * charWidth, 0, position * charWidth, Height);
		}
	}
}
