/*
 * User control with a top bar of buttons and a check box, docked above the area where pages are
 * shown. Each button click and every resize becomes one of the panel's own events, with the panel
 * as sender, and the Show properties decide which controls are visible. The temporary-tables check
 * box can be locked off, after which enabling it has no effect.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Quest.Toad.Util;

namespace Quest.Toad.Doe
{
	/// <summary>
	/// The page area of an object editor: a bar with refresh, template and temporary-tables
	/// buttons over the space the active page is shown in.
	/// </summary>
	public class DoePagePanel : Quest.Toad.Controls.BaseUserControl, ISupportInitialize
	{
		private readonly FlowLayoutPanel bar = new FlowLayoutPanel();
		private readonly SimpleButton refreshButton = new SimpleButton();
		private readonly SimpleButton saveTemplateButton = new SimpleButton();
		private readonly SimpleButton saveDefaultTemplateButton = new SimpleButton();
		private readonly SimpleButton loadTemplateButton = new SimpleButton();
		private readonly CheckEdit tempTablesCheck = new CheckEdit();
		private bool showRefresh;
		private bool showTemplateButtons;
		private bool showTempTablesButton;
		private bool alwaysDisableTempTablesButton;

		public event EventHandler RefreshClicked;
		public event EventHandler SaveTemplateClicked;
		public event EventHandler SaveDefaultTemplateClicked;
		public event EventHandler LoadTemplateClicked;
		public event EventHandler PanelResized;

		public DoePagePanel()
		{
			bar.Dock = DockStyle.Top;
			bar.Height = 28;
			// Right to left, so the first control added, Refresh, sits at the right edge and the
			// check box ends up at the left.
			bar.FlowDirection = FlowDirection.RightToLeft;
			refreshButton.Text = Global.GetString(typeof(DoePagePanel), "Refresh");
			saveTemplateButton.Text = Global.GetString(typeof(DoePagePanel), "Save Template");
			saveDefaultTemplateButton.Text = Global.GetString(typeof(DoePagePanel), "Save Default");
			loadTemplateButton.Text = Global.GetString(typeof(DoePagePanel), "Load Template");
			tempTablesCheck.Text = Global.GetString(typeof(DoePagePanel), "Use temporary tables");
			refreshButton.Click += delegate { Raise(RefreshClicked); };
			saveTemplateButton.Click += delegate { Raise(SaveTemplateClicked); };
			saveDefaultTemplateButton.Click += delegate { Raise(SaveDefaultTemplateClicked); };
			loadTemplateButton.Click += delegate { Raise(LoadTemplateClicked); };
			bar.Controls.AddRange(new Control[] { refreshButton, saveTemplateButton, saveDefaultTemplateButton, loadTemplateButton, tempTablesCheck });
			Controls.Add(bar);
			// All Show flags start false, so every control on the bar starts hidden.
			UpdateButtons();
		}

		/// <summary>The area a page is shown in, in the panel's coordinates.</summary>
		public Rectangle PanelRectangle
		{
			get
			{
				Rectangle area = ClientRectangle;
				// Starts below the bar and clamps the height at zero. Example: a 100-pixel-high
				// panel with the 28-pixel bar gives a 72-pixel area starting at y 28, and a
				// 20-pixel panel gives a height of 0.
				return new Rectangle(area.X, area.Y + bar.Height, area.Width, Math.Max(0, area.Height - bar.Height));
			}
		}

		/// <summary>The editor's Advanced check item.</summary>
		public BarCheckItem CkAdvanced { get; set; }

		public bool ShowRefresh
		{
			get { return showRefresh; }
			set { showRefresh = value; UpdateButtons(); }
		}

		public bool ShowTemplateButtons
		{
			get { return showTemplateButtons; }
			set { showTemplateButtons = value; UpdateButtons(); }
		}

		public bool ShowTempTablesButton
		{
			get { return showTempTablesButton; }
			set { showTempTablesButton = value; UpdateButtons(); }
		}

		public bool EnableTempTablesButton
		{
			get { return tempTablesCheck.Enabled; }
			// A request to enable is ignored while the lock is on.
			set { tempTablesCheck.Enabled = value && !alwaysDisableTempTablesButton; }
		}

		public bool AlwaysDisableTempTablesButton
		{
			get { return alwaysDisableTempTablesButton; }
			set
			{
				// Turning the lock off does not re-enable the check box; EnableTempTablesButton
				// must be set again for that.
				alwaysDisableTempTablesButton = value;
				if (value)
					tempTablesCheck.Enabled = false;
			}
		}

		public bool UseTempTablesChecked
		{
			get { return tempTablesCheck.Checked; }
			set { tempTablesCheck.Checked = value; }
		}

		/// <summary>
		/// Called after each Show setter changes, so visibility always follows the three flags.
		/// </summary>
		private void UpdateButtons()
		{
			refreshButton.Visible = showRefresh;
			saveTemplateButton.Visible = saveDefaultTemplateButton.Visible = loadTemplateButton.Visible = showTemplateButtons;
			tempTablesCheck.Visible = showTempTablesButton;
		}

		/// <summary>
		/// Shared by all five events; nothing is raised when no handler is attached.
		/// </summary>
		private void Raise(EventHandler handler)
		{
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// Raised after the base handling, so handlers see the new size in PanelRectangle.
			Raise(PanelResized);
		}

		/// <summary>
		/// Both ISupportInitialize members have empty bodies, so batched initialisation changes
		/// nothing here.
		/// </summary>
		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}
}
