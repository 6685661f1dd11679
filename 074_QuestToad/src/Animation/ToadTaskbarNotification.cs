using System;
using System.Drawing;
using System.Windows.Forms;
using Quest.Toad.Util;

namespace Quest.Toad.Animation
{
	/// <summary>
	/// A notice in the corner of the screen above the taskbar: a title and a text, gone after a
	/// few seconds. Clicking it brings the program to the front and calls the handler with the
	/// notice's item as sender.
	/// </summary>
	public sealed class ToadTaskbarNotification : Form
	{
		private const int ShowMilliseconds = 8000;
		private readonly Timer timer = new Timer();

		private ToadTaskbarNotification(string title, string text, EventHandler clicked, object item)
		{
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			ShowInTaskbar = false;
			TopMost = true;
			StartPosition = FormStartPosition.Manual;
			Text = title;
			ClientSize = new Size(300, 90);
			Label label = new Label();
			label.Text = text;
			label.Dock = DockStyle.Fill;
			label.Padding = new Padding(8);
			label.Cursor = Cursors.Hand;
			label.Click += delegate
			{
				FocusToad();
				if (clicked != null)
					clicked(item, EventArgs.Empty);
				Close();
			};
			Controls.Add(label);
			Rectangle area = Screen.PrimaryScreen.WorkingArea;
			Location = new Point(area.Right - Width - 4, area.Bottom - Height - 4);
			timer.Interval = ShowMilliseconds;
			timer.Tick += delegate { Close(); };
			timer.Start();
		}

		public static void Show(string title, string text, EventHandler clicked, object item)
		{
			new ToadTaskbarNotification(title, text, clicked, item).Show();
		}

		/// <summary>
		/// Brings the main window to the front, restoring it when it is minimized.
		/// </summary>
		public static void FocusToad()
		{
			Form main = Global.MainForm;
			if (main == null)
				return;
			if (main.WindowState == FormWindowState.Minimized)
				main.WindowState = FormWindowState.Normal;
			main.Activate();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				timer.Dispose();
			base.Dispose(disposing);
		}
	}
}
