/*
 * Owner-drawn MenuItem that paints a 16×16 picture in a left column and its text after it, in bold
 * for the default item.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Quest.Windows.UI.Wizard.WizardYukonStyle
{
	/// <summary>
	/// A menu item drawn with its picture before its text.
	/// </summary>
	public class IconMenuItem : MenuItem
	{
		private readonly Image m_image;

		public IconMenuItem(string text, Image image, EventHandler onClick, Shortcut shortcut) : base(text, onClick, shortcut)
		{
			m_image = image;
			OwnerDraw = true;
		}

		protected override void OnMeasureItem(MeasureItemEventArgs e)
		{
			Size size = TextRenderer.MeasureText(Text, SystemInformation.MenuFont);
			// The extra 24 px holds the picture column and its margins.
			e.ItemWidth = size.Width + 24;
			// Height is at least 16 px plus 4 px; for example, 13 px text gives 20 px.
			e.ItemHeight = Math.Max(size.Height, 16) + 4;
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			e.DrawBackground();
			if (m_image != null)
				e.Graphics.DrawImage(m_image, e.Bounds.Left + 2, e.Bounds.Top + (e.Bounds.Height - 16) / 2, 16, 16);
			// The system menu font is cloned or wrapped in a new Font, so the using block disposes
			// only the copy.
			using (Font font = DefaultItem ? new Font(SystemInformation.MenuFont, FontStyle.Bold) : (Font)SystemInformation.MenuFont.Clone())
				TextRenderer.DrawText(e.Graphics, Text, font, new Point(e.Bounds.Left + 22, e.Bounds.Top + 2), e.ForeColor);
		}
	}
}
