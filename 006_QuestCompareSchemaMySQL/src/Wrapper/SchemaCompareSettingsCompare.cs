/*
 * Hosts the comparison options page in the host's settings dialog through IConfigControl. The
 * constructor runs the one-time starter, docks a ComparisionPage built for TOAD use and loads the
 * current options into it. On save, the page's options are stored and a change notice with
 * NeedRefresh is raised only when the page reports a change. Options.Instance.Save runs afterwards
 * in every case, including after an exception.
 */
using System;
using System.Windows.Forms;
using Quest.Compare.Schema.MySQL.UI;
using Quest.Toad.Settings;
using Quest.Compare.Schema.MySQL.Wrapper;

namespace Quest.Compare.Schema.MySQL.Wrapper
    {
    public class SchemaCompareSettingsCompare : UserControl, IConfigControl
        {
        ComparisionPage m_optionsCompare = null;
        private void InitializeComponent()
            {
            this.Name = "SchemaCompareSettingsCompare";
            }
        public SchemaCompareSettingsCompare()
            {
            // Runs before the page is built, so UI.Options.UserFolder is already set when the
            // options load.
            OnceCalledStarter.StartOnce();
            InitializeComponent();

            m_optionsCompare = new ComparisionPage( new OptionsEventArgs() { UsedBy = WhoUseIt.TOAD });
            m_optionsCompare.Dock = DockStyle.Fill;
            this.Controls.Add(this.m_optionsCompare);

            // Loading current parameters.
            m_optionsCompare.OptionsLoad();
            }
        string IConfigControl.Caption
            {
            get { return "Schema Compare"; }
            set { }
            }
        void IConfigControl.SaveConfig()
            {
            try
                {
                if (m_optionsCompare.Changed)
                    {
                    OptionsEventArgs args = new OptionsEventArgs() { UsedBy = WhoUseIt.TOAD, NeedRefresh = true };
                    m_optionsCompare.OptionsSave();
                    Options.RaiseOptionsChangedNotify(this, args);
                    }
                }
            catch (Exception exc)
                {
                Quest.Toad.Plugin.Plugin.Exception(this, exc);
                }
            Options.Instance.Save();
            }
        string IConfigControl.GetToolTip(Control control)
            {
            return String.Empty;
            }
        }
    }
