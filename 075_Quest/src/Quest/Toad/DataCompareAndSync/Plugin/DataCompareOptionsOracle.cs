/*
 * Hosts the Oracle synchronization option page as a configuration control with context help. The
 * constructor sets the Options user folder to the application data directory first. It then binds
 * the page to the shared Oracle sync options, docks it and loads its values. SaveConfig saves the
 * page and sends an application-wide synchronize-options notice only when the page reports a
 * change. An exception cancels pending option edits and goes to the plugin's error reporting.
 * Options.Instance.Save is called afterward in every case.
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
	public sealed class DataCompareOptionsOracle : UserControl, IConfigControl, IHelpContext
	{
		#region Private Member Fields
        private OptionPageOracle m_optionsOracle;
        private string caption;

        #endregion

        #region Ctors/Dtors
        /// <summary>
        /// The folder is set before Options.Instance is read, so the Oracle options come from the
        /// application data directory.
        /// </summary>
        public DataCompareOptionsOracle()
		{
            Options.SetUserFolderByApp(Toad.Plugin.Plugin.ApplicationDataDirectory); //Toad
			InitializeComponent();
            this.m_optionsOracle = new OptionPageOracle();
            this.m_optionsOracle.SynchronizeOptions = Options.Instance.SyncOptions[ServerType.Oracle];
            this.m_optionsOracle.Dock = DockStyle.Fill; //Toad
            this.Controls.Add(this.m_optionsOracle); //Toad
            m_optionsOracle.OptionsLoad();
        }
        #endregion
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Name = "DataCompareOptionsOracle";
            this.ResumeLayout(false);

        }

        #region IConfigControl Members
        public void SaveConfig()
        {
            try
            {
                if (m_optionsOracle.Changed)
                {
                    OptionsEventArgs eventArgs = new OptionsEventArgs();
                    eventArgs.UsedBy = UsedBy.AllApplication;
                    eventArgs.TypeOptions = OptionsType.SynchronizeOptions;
                    if (m_optionsOracle.Changed)
                    {
                        m_optionsOracle.OptionsSave();
                        Options.RaiseOptionsChangedNotify(this, eventArgs);
                    }
                }
            }
            catch (Exception ex)
            {
                Options.Cancel();
                Toad.Plugin.Plugin.Exception(this, ex); //Toad
            }
            // Runs whether or not the page changed or saving failed.
            Options.Instance.Save();
        }

        /// <summary>
        /// Stores the caption given by the host; nothing in this class sets it.
        /// </summary>
        public string Caption
        {
            get { return caption; }
            set { caption = value;}
        }
        #endregion

        #region IToolTip Members
        /// <summary>
        /// Empty text means no tooltip is offered for any control.
        /// </summary>
        public string GetToolTip(Control control)
        {
            return("");
        }
        #endregion

        #region IHelpContext
        /// <summary>
        /// False means this control does not show help itself; the host opens HelpContext inside
        /// HelpFile.
        /// </summary>
        public bool InvokeContextHelp() { return false; }

        public string HelpContext() { return @"Data_Compare\Options\Oracle_Script_Options.htm"; }

        public string HelpFile() { return Options.HelpFileName; }
        #endregion
    }
}
