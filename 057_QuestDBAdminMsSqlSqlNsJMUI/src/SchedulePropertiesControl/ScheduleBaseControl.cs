using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties;
using Quest.JobManagement.Events;
using Quest.DBAdmin.MsSql.SqlNsJM.UI;

namespace Quest.DBAdmin.MsSql.SqlNsJM.SchedulePropertiesControl
{
    /// <summary>
    /// The schedule dialog over ScheduleADOProperties. OK saves the schedule to the server when
    /// ExecOnExit is set, otherwise it hands the script on through ScriptChanges.
    /// </summary>
    public class ScheduleBaseControl : Form, ISqlNsWindow
    {
        public static bool ShowHelp;
        private ScheduleADOProperties m_pl;
        private PropertyGrid m_grid = new PropertyGrid();
        private bool m_showJobNameInCaption;

        public bool ExecOnExit;
        public event ScriptHandler ScriptChanges;
        public event SomeActionHandler SomeActionHappened;

        public ScheduleBaseControl(SqlConnection connection, int scheduleID, bool isNew, string jobName, string jobID, bool needConnection, string[] existedSchedulesNames)
            : this(new ScheduleADOProperties(connection, scheduleID, isNew, jobName, jobID, needConnection, existedSchedulesNames), isNew)
        {
        }

        public ScheduleBaseControl(SqlConnection connection, string scheduleName, bool isNew, string jobName, string jobID, bool needConnection, string[] existedSchedulesNames)
            : this(new ScheduleADOProperties(connection, scheduleName, isNew, jobName, jobID, needConnection, existedSchedulesNames), isNew)
        {
        }

        public ScheduleBaseControl(string xmlSchedule, bool isNew)
            : this(ScheduleADOProperties.FromXml(xmlSchedule), isNew)
        {
        }

        public ScheduleBaseControl(ScheduleADOProperties pl, bool isNew)
        {
            m_pl = pl;
            Size = new System.Drawing.Size(460, 520);
            m_grid.Dock = DockStyle.Fill;
            Button ok = new Button();
            ok.Text = "OK";
            ok.Dock = DockStyle.Bottom;
            ok.Click += new EventHandler(ok_Click);
            Controls.Add(m_grid);
            Controls.Add(ok);
            LoadData();
        }

        public object PLObject
        {
            get { return m_pl; }
        }

        public bool ShowJobNameInCaption
        {
            get { return m_showJobNameInCaption; }
            set { m_showJobNameInCaption = value; LoadData(); }
        }

        public void LoadData()
        {
            Text = m_showJobNameInCaption && !string.IsNullOrEmpty(m_pl.JobName) ? m_pl.ScheduleName + " - " + m_pl.JobName : m_pl.ScheduleName;
            m_grid.SelectedObject = m_pl;
        }

        public string Description()
        {
            return m_pl.Description();
        }

        public string GenerateScript(bool useJobID)
        {
            return m_pl.GenerateScript(useJobID);
        }

        public string SchedulerXml()
        {
            return m_pl.ToXml();
        }

        private void ok_Click(object sender, EventArgs e)
        {
            try
            {
                if (ExecOnExit)
                {
                    m_pl.ExecuteScript();
                    if (SomeActionHappened != null)
                        SomeActionHappened(this, new ActionEventArgs(m_pl.IsNewSchedule ? SQLServerObjectAction.Created : SQLServerObjectAction.Altered, SQLServerObjects.JobSchedule, m_pl.ScheduleName, m_pl.JobScheduleID));
                }
                else if (ScriptChanges != null)
                {
                    ScriptEventArgs args = new ScriptEventArgs(ScriptAction.ToNewQueryWindow);
                    args.Script = GenerateScript(true);
                    ScriptChanges(this, args);
                }
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
