using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using Quest.JobManagement.Events;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI
{
    /// <summary>
    /// A property control over one PL object: its properties are edited in a grid, OK applies them
    /// to the server and reports the action.
    /// </summary>
    public abstract class PLPropertiesControl : UserControl, IPageAbleADOControl
    {
        protected SqlConnection m_connection;
        protected bool m_isNew;
        private Panel m_panel = new Panel();
        private SQLServerObjects m_objectType;
        private Utils.HelpTopics m_helpTopic;

        protected PLPropertiesControl(SqlConnection connection, bool isNew, SQLServerObjects objectType, Utils.HelpTopics helpTopic)
        {
            m_connection = connection;
            m_isNew = isNew;
            m_objectType = objectType;
            m_helpTopic = helpTopic;
        }

        protected abstract object PL { get; }
        protected abstract string ObjectName { get; }
        protected abstract void Apply();
        public abstract string GenerateScript(bool SilentMode);

        public SqlConnection Connection { get { return m_connection; } }
        public PropertiesControlPage[] Pages { get { return new PropertiesControlPage[0]; } }
        public string Caption { get { return m_objectType + " " + ObjectName; } }
        public Utils.HelpTopics HelpTopic { get { return m_helpTopic; } }
        public bool IsHelpAvailable { get { return false; } }

        public Panel ControlPanel
        {
            get
            {
                if (m_panel.Controls.Count == 0)
                {
                    PropertyGrid grid = new PropertyGrid();
                    grid.Dock = DockStyle.Fill;
                    grid.SelectedObject = PL;
                    m_panel.Controls.Add(grid);
                }
                return m_panel;
            }
        }

        public void OKHandler(object sender, EventArgs e)
        {
            try
            {
                Apply();
                SqlNSFormBase.OnSomeActionHappened(this, new ActionEventArgs(m_isNew ? SQLServerObjectAction.Created : SQLServerObjectAction.Altered, m_objectType, ObjectName));
                if (WantToQuit != null)
                    WantToQuit(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void CancelHandler(object sender, EventArgs e) { }
        public void RefreshHandler(object sender, EventArgs e) { }
        public void StopHandler(object sender, EventArgs e) { }
        public void ResumeProcessHandler(object sender, EventArgs e) { }
        public void SuspendProcessHandler(object sender, EventArgs e) { }
        public void BeforePageChangedHandler(object sender, PageChangesEventArgs e) { }
        public void AfterPageChangedHandler(object sender, EventArgs e) { }
        public void ChangeDatabase(object sender, string NewDatabase) { }
        public ToolBarButtons GetButtonStatus() { return ToolBarButtons.OK | ToolBarButtons.Cancel; }

        public event SelectPageEventHandler ChangeSelectedPage;
        public event SelectPageEventHandler DisablePage;
        public event SelectPageEventHandler EnablePage;
        public event EventHandler RenameForm;
        public event EventHandler WantToQuit;
        public event ProcessEventHandler ProcessWork;
        public event SomeActionHandler SomeActionHappened;
    }
}
