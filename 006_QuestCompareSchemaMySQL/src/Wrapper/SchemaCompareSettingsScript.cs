/*
 * Puts the script options of the schema compare into the host's settings dialog. The constructor
 * builds a SynchPage, docks it and loads the current values. SaveConfig writes the page back and
 * raises the options-changed notification only when the page reports a change. Any exception is
 * passed to the host, and Options.Instance is saved in every case.
 */
using System;
using System.Windows.Forms;

using Quest.Compare.Schema.MySQL.UI;
using Quest.Toad.Plugin;
using Quest.Toad.Settings;

namespace Quest.Compare.Schema.MySQL.Wrapper
{
    /// <summary>
    /// used for adding options to the toad settings page
    /// </summary>
    public class SchemaCompareSettingsScript : UserControl, IConfigControl
    {
        private SynchPage m_optionsScript;

        public SchemaCompareSettingsScript()
        {
            OnceCalledStarter.StartOnce();
            InitializeComponent();
            OptionsEventArgs args = new OptionsEventArgs();
            args.UsedBy = WhoUseIt.NotSet;
            m_optionsScript = new SynchPage(args);
            m_optionsScript.Dock = DockStyle.Fill;
            this.Controls.Add(m_optionsScript);
            m_optionsScript.OptionsLoad();
        }

        /// <summary>
        /// The caption is fixed, and assignments are ignored.
        /// </summary>
        string IConfigControl.Caption
        {
            get { return "Schema Compare"; }
            set { }
        }
        void IConfigControl.SaveConfig()
        {
            try
            {
                if (m_optionsScript.Changed)
                {
                    OptionsEventArgs args = new OptionsEventArgs();
                    args.UsedBy = WhoUseIt.NotSet;
                    m_optionsScript.OptionsSave();
                    Options.RaiseOptionsChangedNotify(this, args);
                }
            } catch(Exception ex)
            {
                Plugin.Exception(this, ex);
            }
            // Runs even when nothing changed or saving the page failed.
            Options.Instance.Save();
        }

        string IConfigControl.GetToolTip(Control control)
        {
            return String.Empty;
        }


        private void InitializeComponent() {
            this.Name = "SchemaCompareSettingsScript";
        }
    }
}
