/*
 * Hosts three PanelAdv panels and keeps track of which one is selected. Each panel's StateChanged
 * goes to panel_StateChanged, which clears the previously selected panel, remembers the new one
 * and re-raises the event to this control's listeners. ActivePage then maps the remembered panel
 * to a PluginPage.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

namespace Quest.JobManagement.UI.Controls
{
	public class NavigationPanel : System.Windows.Forms.UserControl
	{
		public PanelAdv paScheduledJobs;
		public PanelAdv paReport;
		public PanelAdv paAllJobs;
		private System.ComponentModel.Container components;

		public event EventHandler StateChanged;
		/// <summary>
		/// Most recently selected panel. It starts as paScheduledJobs, matching the designer
		/// setting that panel's IsSelected to true, so ActivePage reports Scheduler before any
		/// click.
		/// </summary>
		public PanelAdv m_lastSelected;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="container">Container.</param>
		public NavigationPanel( IContainer container )
		{
			// Registering with the container lets the container dispose this control along with
			// its other components.
			container.Add( this );

			InitializeComponent();

			paScheduledJobs.StateChanged+=new EventHandler(panel_StateChanged);
			paReport.StateChanged+=new EventHandler(panel_StateChanged);
			paAllJobs.StateChanged+=new EventHandler(panel_StateChanged);

			m_lastSelected = paScheduledJobs;
		}

		public NavigationPanel()
		{
			InitializeComponent();
			paScheduledJobs.StateChanged+=new EventHandler(panel_StateChanged);
			paReport.StateChanged+=new EventHandler(panel_StateChanged);
			paAllJobs.StateChanged+=new EventHandler(panel_StateChanged);

			m_lastSelected = paScheduledJobs;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NavigationPanel));
            paAllJobs = new Quest.JobManagement.UI.Controls.PanelAdv();
            paReport = new Quest.JobManagement.UI.Controls.PanelAdv();
            paScheduledJobs = new Quest.JobManagement.UI.Controls.PanelAdv();
            this.SuspendLayout();
            // 
            // paAllJobs
            // 
            resources.ApplyResources(this.paAllJobs, "paAllJobs");
            this.paAllJobs.Caption = "All Jobs";
            this.paAllJobs.DecorateImage = ((System.Drawing.Image)(resources.GetObject("paAllJobs.DecorateImage")));
            this.paAllJobs.IsSelected = false;
            this.paAllJobs.Name = "paAllJobs";
            // 
            // paReport
            // 
            resources.ApplyResources(this.paReport, "paReport");
            this.paReport.BackColor = System.Drawing.SystemColors.Control;
            this.paReport.Caption = "Report";
            this.paReport.DecorateImage = ((System.Drawing.Image)(resources.GetObject("paReport.DecorateImage")));
            this.paReport.IsSelected = false;
            this.paReport.Name = "paReport";
            // 
            // paScheduledJobs
            // 
            resources.ApplyResources(this.paScheduledJobs, "paScheduledJobs");
            this.paScheduledJobs.BackColor = System.Drawing.SystemColors.Control;
            this.paScheduledJobs.Caption = "Scheduled Jobs";
            this.paScheduledJobs.DecorateImage = ((System.Drawing.Image)(resources.GetObject("paScheduledJobs.DecorateImage")));
            this.paScheduledJobs.IsSelected = true;
            this.paScheduledJobs.Name = "paScheduledJobs";
            // 
            // NavigationPanel
            // 
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.Controls.Add(this.paAllJobs);
            this.Controls.Add(this.paReport);
            this.Controls.Add(this.paScheduledJobs);
            this.Name = "NavigationPanel";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

		}

		/// <summary>
		/// A panel raises StateChanged only when a click turns it from unselected to selected, and
		/// PanelAdv's IsSelected setter raises nothing, so clearing the old panel here cannot
		/// re-enter this handler.
		/// </summary>
		protected void panel_StateChanged( object sender, EventArgs e )
		{
			//if panel is selected we should deselect last panel and also should start StateChanged event.
			//else nothing should be done because after selection changing selection panel state not changed.
			PanelAdv panel = (PanelAdv)sender;
			if( panel.IsSelected )
			{
				if(m_lastSelected != null)
				{
					m_lastSelected.IsSelected = false;
				}
				m_lastSelected = (PanelAdv)sender;
				
				if( StateChanged != null )
					StateChanged( sender, e );
			}
		}

		/// <summary>
		/// Return page that selected on panel.
		/// </summary>
		public PluginPage ActivePage
		{
			get 
			{
				// Compares by reference; any other value of m_lastSelected, including null, yields
				// NoPage.
				if (m_lastSelected == paScheduledJobs)
					return PluginPage.Scheduler;
				else if (m_lastSelected == paAllJobs)
					return PluginPage.AllJobs;
				else if (m_lastSelected == paReport)
					return PluginPage.Report;
				else
					return PluginPage.NoPage;
			}
		}
		#endregion
	}
}
