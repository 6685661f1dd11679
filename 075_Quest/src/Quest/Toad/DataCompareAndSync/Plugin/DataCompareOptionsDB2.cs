/*
 * Hosts the DB2 synchronization option page as a configuration control with context help. The
 * constructor points Options at the application data folder, binds the page to the shared DB2 sync
 * options and loads its values. SaveConfig writes the page and raises an options-changed notice
 * only when the page reports changes. A failure cancels pending option edits and reports the
 * exception. Options.Instance.Save runs after either path.
 */
#region Using Directives
using System;
using System.Windows.Forms;
using Quest.DataCompare.UI.OptionPages;
using Quest.DataCompare.UI;
using Quest.DataCompare.UI.GeneralUI;
using Quest.DataCompare.PL.Enumerators;
using Quest.Toad.Settings;
using Quest.Toad.Plugin;
using Quest.Toad.Help;
#endregion

namespace Quest.Toad.DataCompareAndSync.Plugin
{
    public sealed class DataCompareOptionsDB2 : UserControl, IConfigControl, IHelpContext
    {
        #region Private Member Fields
        private OptionPageDB2 m_optionsDB2;
        private string caption;

        #endregion

        #region Ctors/Dtors
        /// <summary>
        /// SetUserFolderByApp comes before Options.Instance is read, so the DB2 options are taken
        /// from the application data folder.
        /// </summary>
        public DataCompareOptionsDB2()
        {
            InitializeComponent();
            Options.SetUserFolderByApp(Toad.Plugin.Plugin.ApplicationDataDirectory); //Toad
            this.m_optionsDB2 = new OptionPageDB2();
            this.m_optionsDB2.Dock = DockStyle.Fill; //Toad
            this.m_optionsDB2.SynchronizeOptions = Options.Instance.SyncOptions[ServerType.DB2];
            this.Controls.Add(this.m_optionsDB2); //Toad
            m_optionsDB2.OptionsLoad();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Name = "DataCompareOptionsDB2";
            this.ResumeLayout(false);
        }
        #endregion

        #region IHelpContext

        /// <summary>
        /// Returning false leaves help handling to the host, which uses HelpFile and HelpContext.
        /// </summary>
        public bool InvokeContextHelp() { return false; }

        public string HelpContext() { return @"Data_Compare\Options\DB2_Script_Options.htm"; }

        public string HelpFile() { return Options.HelpFileName; }
        #endregion

        #region IConfigControl Members

        /// <summary>
        /// Holds whatever text the host assigns; the control itself never sets it.
        /// </summary>
        public string Caption
        {
            get { return caption; }
            set { caption = value; }
        }

        /// <summary>
        /// The notice is marked as covering all of the application and as concerning synchronize
        /// options.
        /// </summary>
        public void SaveConfig()
        {
            try
            {
                if (m_optionsDB2.Changed)
                {
                    OptionsEventArgs eventArgs = new OptionsEventArgs();
                    eventArgs.UsedBy = UsedBy.AllApplication;
                    eventArgs.TypeOptions = OptionsType.SynchronizeOptions;
                    if (m_optionsDB2.Changed)
                    {
                        m_optionsDB2.OptionsSave();
                        Options.RaiseOptionsChangedNotify(this, eventArgs);
                    }
                }
            }
            catch (Exception ex)
            {
                Options.Cancel();
                Toad.Plugin.Plugin.Exception(this, ex); //Toad
            }

            Options.Instance.Save();
        }
        #endregion

        #region IToolTip Members
        /// <summary>
        /// An empty string gives no tooltip for any child control.
        /// </summary>
        public string GetToolTip(Control control)
        {
            return ("");
        }
        #endregion
    }
}
