/*
 * Builds a panel of a caption label, a text combo box and a check box. Toggling the check box
 * raises SwitchFilter while the box is visible, and handlers then read DoFilter and Value.
 */
using System;
using System.Windows.Forms;

namespace Quest.JobManagement.UI.Console
{
    /// <summary>
    /// Name filter panel of the job list: a filter text, whether it applies, and the event raised
    /// when it is switched.
    /// </summary>
    public class Filter : UserControl
    {
        protected ComboBox comboFilter;
        protected CheckBox cbFilter;
        protected Label lblCaption;

        public Filter()
        {
            comboFilter = new ComboBox();
            cbFilter = new CheckBox();
            lblCaption = new Label();
            comboFilter.Name = "comboFilter";
            cbFilter.Name = "cbFilter";
            lblCaption.Name = "lblCaption";
            lblCaption.AutoSize = true;
            lblCaption.Location = new System.Drawing.Point(3, 9);
            // This is wired before the controls are added, so every later check change goes to the
            // handler, including one set through DoFilter.
            cbFilter.CheckedChanged += new EventHandler(cbFilter_CheckedChanged);
            Controls.Add(comboFilter);
            Controls.Add(cbFilter);
            Controls.Add(lblCaption);
        }

        public event EventHandler SwitchFilter;

        /// <summary>
        /// Whether the filter text applies.
        /// </summary>
        public bool DoFilter
        {
            get { return cbFilter.Checked; }
            set { cbFilter.Checked = value; }
        }

        public string Value
        {
            get { return comboFilter.Text; }
        }

        protected void onSwitchFilter()
        {
            if (SwitchFilter != null)
                SwitchFilter(this, EventArgs.Empty);
        }

        private void cbFilter_CheckedChanged(object sender, EventArgs e)
        {
            // A check change made while the box is hidden raises no SwitchFilter, even one made
            // through DoFilter.
            if (cbFilter.Visible)
                onSwitchFilter();
        }
    }
}
