/*
 * Puts the general schema compare options into the host's settings dialog. The constructor builds
 * a GeneralPage, docks it and loads the current values. SaveConfig writes the page back and raises
 * the options-changed notification only when the page reports a change. Any exception is passed to
 * the host, and Options.Instance is saved in every case.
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
    public class SchemaCompareSettingsGeneral : UserControl, IConfigControl
    {
        private GeneralPage m_optionsGeneral;

        public SchemaCompareSettingsGeneral()
        {
            OnceCalledStarter.StartOnce();
            InitializeComponent();
            OptionsEventArgs args = new OptionsEventArgs();
            args.UsedBy = WhoUseIt.NotSet;
            m_optionsGeneral = new GeneralPage(args);
            m_optionsGeneral.Dock = DockStyle.Fill;
            this.Controls.Add(m_optionsGeneral);
            m_optionsGeneral.OptionsLoad();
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
                if (m_optionsGeneral.Changed)
                {
                    OptionsEventArgs args = new OptionsEventArgs();
                    args.UsedBy = WhoUseIt.NotSet;
                    m_optionsGeneral.OptionsSave();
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
            this.Name = "SchemaCompareSettingsGeneral";
        }
    }
}
