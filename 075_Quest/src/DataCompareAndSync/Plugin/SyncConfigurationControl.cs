/*
 * Lets the user pick the synchronization direction for a data compare project and edit the sync
 * options of the server that will be changed, inside a slider panel. Init must run first: it binds
 * the project and slider, fills the labels and radios, and clones both servers' option objects.
 * The direction radios call InitOptions, which shows either the options control or a not-supported
 * message. On the slider's Closed event the cloned options are put back unless Save was pressed,
 * and the Closed event reports whether changes were saved.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Quest.DataCompare.UI;
using Quest.DataCompare.PL.Enumerators;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Helpers;
using Quest.DataCompare.PL.DataCompareOptions;
using Quest.DataCompare.UI.GeneralUI;
using Quest.Toad.Settings;
using Quest.DataCompare.UI.Properties;
using Quest.Toad.Controls;

namespace DataCompareAndSync.Plugin
{
    public partial class SyncConfigurationControl : DevExpress.XtraEditors.XtraUserControl
    {
        public SyncConfigurationControl()
        {
            InitializeComponent();
        }

        private DataCompareProject m_project;
        private bool m_changesSaved;
        private SynchOptions m_prevSourceSynchOptions, m_prevTargetSynchOptions;
        private Slider m_slider;

        /// <summary>
        /// InitOptions runs before the radios are set, and the Tags are set before Checked changes.
        /// Setting a radio can raise ceSync_CheckedChanged, which reads the Tag. For example, with
        /// SyncForward false, unchecking ceSync1 loads the options for the source server.
        /// </summary>
        public void Init(DataCompareProject project, Slider slider)
        {
            m_project = project;
            InitOptions(project.SyncForward ? project.TargetServer : project.SourceServer);
            ceSync1.Tag = project.SourceServer;
            ceSync2.Tag = project.TargetServer;
            ceSync1.Checked = project.SyncForward;
            ceSync2.Checked = !project.SyncForward;
            lDB1.Text = project.SourceServer.DisplayText;
            lDB2.Text = project.TargetServer.DisplayText;

            // Clones rather than references, so Cancel can put back the option state from before
            // this panel was opened.
            m_prevSourceSynchOptions = (SynchOptions)m_project.SyncOptions[m_project.SourceServer.ServerType].Clone();
            m_prevTargetSynchOptions = (SynchOptions)m_project.SyncOptions[m_project.TargetServer.ServerType].Clone();
            m_slider = slider;
            m_slider.Closed += m_slider_Closed;

        }

        /// <summary>
        /// Both radios raise this when the choice changes, but only the one turning unchecked
        /// reloads options, so options are loaded once per switch. The unchecked radio's server is
        /// the one being changed: unchecking ceSync1 means making the source like the target.
        /// </summary>
        private void ceSync_CheckedChanged(object sender, EventArgs e)
        {
            if (!((CheckEdit)sender).Checked)
            {
                Server targetSynch = (Server)((CheckEdit)sender).Tag;
                InitOptions(targetSynch);
            }
            SetImage();
        }

        /// <summary>
        /// Options are shown only when the server type supports synchronization and also shows sync
        /// options. Otherwise the message gets an information icon if sync is supported, or an
        /// error icon naming the database title if it is not.
        /// </summary>
        private void InitOptions(Server targetServer)
        {
            ServerInfoAttribute info = Quest.DataCompare.PL.Factory.GetServerInfo(targetServer.ServerType);
            String dbTitle = info.Title;
            bool supportedOptions = info.SupportsSynchronization && info.ShowSyncOptions;
            lblSyncNotSypported.Visible = lblBottomLine.Visible = !supportedOptions;
            lblSyncNotSypported.Appearance.Image = info.SupportsSynchronization ? System.Drawing.SystemIcons.Information.ToBitmap() : System.Drawing.SystemIcons.Error.ToBitmap();
            lblSyncNotSypported.Text = info.SupportsSynchronization ? ResStrHelper.GetResString("NoSyncOptions") : System.String.Format(ResStrHelper.GetResString("SyncNotSupported"), dbTitle);
            lblOptions.Visible = syncOptionsControl.Visible = supportedOptions;
            if (supportedOptions)
                syncOptionsControl.Init(m_project, ceSync1.Checked);

        }

        /// <summary>
        /// Arrow direction follows ceSync1: left to right for making the target like the source.
        /// </summary>
        private void SetImage()
        {
            pbSync.Image = ceSync1.Checked ?
            Quest.DataCompare.UI.Properties.Resources.left_to_right :
            Quest.DataCompare.UI.Properties.Resources.right_to_left;
        }

        /// <summary>
        /// Without a save, replaces the project's option entries for both server types with the
        /// copies taken in Init.
        /// </summary>
        void m_slider_Closed(object sender, EventArgs e)
        {
            if (!m_changesSaved)
            {
                m_project.SyncOptions[m_project.SourceServer.ServerType] = m_prevSourceSynchOptions;
                m_project.SyncOptions[m_project.TargetServer.ServerType] = m_prevTargetSynchOptions;
            }

            if (Closed != null)
                Closed(m_changesSaved); 
        }

        /// <summary>
        /// The argument is true only when Save was pressed before the slider closed.
        /// </summary>
        public event Action<bool> Closed;

        /// <summary>
        /// m_changesSaved is set before Close so the Closed handler keeps the edited options
        /// instead of restoring the copies.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            m_project.SyncForward = ceSync1.Checked;
            m_project.Save();
            m_changesSaved = true;
            m_slider.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            m_slider.Close();
        }


    }
}
