using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Quest.Toad.Map;

namespace Quest.Toad.Gui.Dialogs
{
	/// <summary>
	/// The picture of the splash screen and of the About box: the product name and version on its
	/// background; the About box adds the full version and the licence in force.
	/// </summary>
	public sealed class SplashControl : Control, ISupportInitialize
	{
		private bool showLicenseInfo;
		private bool showLongVersion;

		public SplashControl()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
			ForeColor = Color.White;
			BackColor = Color.Black;
		}

		/// <summary>Shows which licence is in force (or that none is) under the version.</summary>
		public bool ShowLicenseInfo
		{
			get { return showLicenseInfo; }
			set { showLicenseInfo = value; Invalidate(); }
		}

		/// <summary>Shows all four parts of the version rather than major.minor.</summary>
		public bool ShowLongVersion
		{
			get { return showLongVersion; }
			set { showLongVersion = value; Invalidate(); }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Rectangle area = ClientRectangle;
			string version = showLongVersion ? typeof(MapValidation).Assembly.GetName().Version.ToString() : MapValidation.ApplicationShortVersion.ToString();
			string lines = string.Format("Version {0}", version);
			if (showLicenseInfo)
				lines += Environment.NewLine + (MapValidation.IsAppReadOnly() ? "Not licensed (read-only)" : string.Format("Licence: {0}", MapValidation.ApplicationIdentityStr));
			using (Font title = new Font(FontFamily.GenericSansSerif, 20f, FontStyle.Bold))
			using (Font small = new Font(FontFamily.GenericSansSerif, 9f))
			using (Brush brush = new SolidBrush(ForeColor))
			{
				StringFormat center = new StringFormat();
				center.Alignment = StringAlignment.Center;
				center.LineAlignment = StringAlignment.Center;
				Rectangle top = new Rectangle(area.X, area.Y, area.Width, area.Height * 2 / 3);
				e.Graphics.DrawString(MapValidation.ApplicationShortName, title, brush, top, center);
				Rectangle bottom = new Rectangle(area.X, top.Bottom, area.Width, area.Height - top.Height);
				e.Graphics.DrawString(lines, small, brush, bottom, center);
			}
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}
}
