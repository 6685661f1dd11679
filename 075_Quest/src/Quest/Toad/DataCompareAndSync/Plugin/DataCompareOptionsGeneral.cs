using System;
using System.Windows.Forms;
using Quest.Toad.Settings;
using Quest.Toad.Plugin;
using Quest.Toad.Help;
using Quest.DataCompare.UI;
using Quest.DataCompare.UI.GeneralUI;
using Quest.DataCompare.UI.OptionPages;

namespace Quest.Toad.DataCompareAndSync.Plugin
{
    /// <summary>
    /// General Options.
    /// </summary>
    public sealed class DataCompareOptionsGeneral : UserControl, IConfigControl, IHelpContext
    {
        /// <summary>
        /// Class.
        /// </summary>
        private GeneralPage m_optionsGeneral;
        /// <summary>
        /// Caption.
        /// </summary>
        private string caption;
        /// <summary>
        /// Initializes the component.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Name = "DataCompareOptionsGeneral";
            this.ResumeLayout( false );
        }
        /// <summary>
        /// Creates and initializes the component.
        /// </summary>
        public DataCompareOptionsGeneral()
        {
            // The user folder is set before any options are loaded or saved, so they use this
            // application's data directory.
            Options.SetUserFolderByApp( Quest.Toad.Plugin.Plugin.ApplicationDataDirectory );
            this.InitializeComponent();
            // NeedRefresh is set only on these arguments given to the page; the arguments sent to
            // listeners on save leave it out.
            this.m_optionsGeneral = new GeneralPage( new OptionsEventArgs { UsedBy = UsedBy.DataCompare, NeedRefresh = true } );
            m_optionsGeneral.Dock = DockStyle.Fill;
            this.Controls.Add( m_optionsGeneral );
            // Loads the saved values only after the page is created and added to the controls.
            m_optionsGeneral.OptionsLoad();
        }
        /// <summary>
        /// Saves the configuration.
        /// </summary>
        public void SaveConfig()
        {
            try
            {
                if ( m_optionsGeneral.Changed )
                {
                    // The page is saved before listeners are notified, so they see the new values.
                    m_optionsGeneral.OptionsSave();
                    OptionsEventArgs e = new OptionsEventArgs { UsedBy = UsedBy.DataCompare, TypeOptions = OptionsType.General };
                    Options.RaiseOptionsChangedNotify( this, e );
                }
            }
            catch ( Exception ex )
            {
                // Cancel runs before the error is reported, so the failure never reaches the
                // caller.
                Options.Cancel();
                Quest.Toad.Plugin.Plugin.Exception( this, ex );
            }
            // Runs after both success and failure, so the settings are written even when nothing
            // changed or the save above threw.
            Options.Instance.Save();
        }

        #region IConfigControl Members
        /// <summary>
        /// Gets or sets the caption.
        /// </summary>
        /// <value>
        /// The caption.
        /// </value>
        public string Caption
        {
            get { return this.caption; }
            set { this.caption = value; }
        }
        #endregion

        #region IHelpContext Members
        /// <summary>
        /// Gets the tool tip.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <returns></returns>
        public string GetToolTip( Control control )
        {
            return string.Empty;
        }
        /// <summary>
        /// Invokes the context help.
        /// </summary>
        /// <returns></returns>
        public bool InvokeContextHelp()
        {
            return false;
        }
        /// <summary>
        /// Help the context.
        /// </summary>
        /// <returns></returns>
        public string HelpContext()
        {
            // A topic identifier inside the shared help file, not a file path.
            return "203";
        }
        /// <summary>
        /// Help the file.
        /// </summary>
        /// <returns></returns>
        public string HelpFile()
        {
            return Options.HelpFileName;
        }
        #endregion
    }
}
