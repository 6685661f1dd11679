using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Quest.JobManagement.UI.MaintanceWindow
{
    /// <summary>
    /// Edits the weekly maintenance windows of one server: each is a start and an end day and
    /// hour; the windows are added to and removed from a list.
    /// </summary>
    public class FrameSelectorFrm : Form
    {
        private Label m_lblInfo = new Label();
        private ListBox m_lstFrames = new ListBox();
        private ComboBox[] m_cmb = new ComboBox[4];

        public FrameSelectorFrm()
        {
            Text = "Maintenance Window";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 260);
            m_lblInfo.SetBounds(8, 8, 404, 32);
            m_lstFrames.SetBounds(8, 44, 404, 120);
            Controls.Add(m_lblInfo);
            Controls.Add(m_lstFrames);
            for (int i = 0; i < m_cmb.Length; i++)
            {
                m_cmb[i] = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList };
                m_cmb[i].SetBounds(8 + i * 82, 172, 78, 21);
                if (i % 2 == 0)
                    foreach (DayOfWeek day in Enum.GetValues(typeof(DayOfWeek)))
                        m_cmb[i].Items.Add(day);
                else
                    for (int hour = 0; hour < 24; hour++)
                        m_cmb[i].Items.Add(string.Format("{0:00}:00", hour));
                m_cmb[i].SelectedIndex = 0;
                Controls.Add(m_cmb[i]);
            }
            Button btnAdd = new Button() { Text = "Add", Location = new Point(338, 171), Width = 74 };
            btnAdd.Click += delegate { m_lstFrames.Items.Add(new TimeFrame(new TimeFrame.DayHour(m_cmb[0].SelectedIndex, m_cmb[1].SelectedIndex), new TimeFrame.DayHour(m_cmb[2].SelectedIndex, m_cmb[3].SelectedIndex))); };
            Button btnRemove = new Button() { Text = "Remove", Location = new Point(8, 224) };
            btnRemove.Click += delegate { if (m_lstFrames.SelectedIndex >= 0) m_lstFrames.Items.RemoveAt(m_lstFrames.SelectedIndex); };
            Button btnOK = new Button() { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(256, 224) };
            Button btnCancel = new Button() { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(338, 224) };
            Controls.AddRange(new Control[] { btnAdd, btnRemove, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        public string Info
        {
            get { return m_lblInfo.Text; }
            set { m_lblInfo.Text = value; }
        }

        public List<TimeFrame> TimeFrames
        {
            get
            {
                List<TimeFrame> frames = new List<TimeFrame>();
                foreach (TimeFrame tf in m_lstFrames.Items)
                    frames.Add(tf);
                return frames;
            }
            set
            {
                m_lstFrames.Items.Clear();
                foreach (TimeFrame tf in value)
                    m_lstFrames.Items.Add(tf);
            }
        }
    }
}
