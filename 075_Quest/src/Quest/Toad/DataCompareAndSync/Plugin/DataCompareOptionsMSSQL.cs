using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Quest.Toad.Settings;
using Quest.Toad.Plugin;
using Quest.Toad.Help;
using Quest.DataCompare.PL;
using Quest.DataCompare.UI;
using Quest.DataCompare.UI.GeneralUI;
using Quest.DataCompare.UI.OptionPages;

namespace Quest.Toad.DataCompareAndSync.Plugin
{
    /// <summary>
    /// Option page, using Control Overview design pattern
    /// </summary>
    public sealed class DataCompareOptionsMSSQL : XtraUserControl, IConfigControl, IHelpContext
    {
        /// <summary>
        /// Class.
        /// </summary>
        private OptionPageMSSQL m_optionsMSSQL;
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
            this.Name = "DataCompareOptionsMSSQL";
            this.ResumeLayout( false );
        }       
        /// <summary>
        /// Creates and initializes component.
        /// </summary>
        public DataCompareOptionsMSSQL()
        {
            this.InitializeComponent();
            // The user folder must be set before Options.Instance is read on the next line, so the
            // sync options come from this application's data directory.
            Options.SetUserFolderByApp( Quest.Toad.Plugin.Plugin.ApplicationDataDirectory );
            // The page edits the SQL Server entry of the shared sync options and fills the whole
            // control.
            this.m_optionsMSSQL = new OptionPageMSSQL { SynchronizeOptions = Options.Instance.SyncOptions[ Quest.DataCompare.PL.Enumerators.ServerType.MSSQL ], Dock = System.Windows.Forms.DockStyle.Fill };
            this.Controls.Add( m_optionsMSSQL );
            // Loads the saved values into the page only after the page is created and added to the
            // controls.
            m_optionsMSSQL.OptionsLoad();
        }
        /// <summary>
        /// Saves the configuration.
        /// </summary>
        public void SaveConfig()
        {
            try
            {
                if ( this.m_optionsMSSQL.Changed )
                {
                    OptionsEventArgs e = new OptionsEventArgs { UsedBy = UsedBy.DataCompare, TypeOptions = OptionsType.SynchronizeOptions };
                    if ( this.m_optionsMSSQL.Changed )
                    {
                        // The page is saved before listeners are notified, so they see the new
                        // values.
                        this.m_optionsMSSQL.OptionsSave();
                        Options.RaiseOptionsChangedNotify( this, e );
                    }
                }
            }
            catch ( Exception ex )
            {
                // Cancel runs before the error is reported, so the failure is handled inside this
                // method and never reaches the caller.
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
            // This page has no tool tips for any control.
            return string.Empty;
        }
        /// <summary>
        /// Invokes the context help.
        /// </summary>
        /// <returns></returns>
        public bool InvokeContextHelp()
        {
            // False tells the caller this page shows no help of its own.
            return false;
        }
        /// <summary>
        /// Helps the context.
        /// </summary>
        /// <returns></returns>
        public string HelpContext()
        {
            // Relative topic path inside the shared help file returned by HelpFile.
            return @"Data_Compare\Options\SQL_Server_Script_Options.htm";
        }
        /// <summary>
        /// Helps the file.
        /// </summary>
        /// <returns></returns>
        public string HelpFile()
        {
            return Options.HelpFileName;
        }
        #endregion
    }
}
