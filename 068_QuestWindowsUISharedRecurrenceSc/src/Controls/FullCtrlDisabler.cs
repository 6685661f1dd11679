/*
 * Masks a control while it is disabled by laying a hidden label over it in the same parent. When
 * the target gets a parent, the label joins that parent in front and is sized; moves or resizes
 * reposition it, and disabling or enabling the target shows or hides it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Quest.Windows.UI.Shared.RecurrenceScheduler.Controls
{
    public class FullCtrlDisabler
    {
        private Label m_Blank;
        private Control m_ctrlToDisable;
        #region c'tors
        public FullCtrlDisabler(Control ctrl)
        {
            m_Blank = new Label();
            m_Blank.Hide();

            m_ctrlToDisable = ctrl;
            m_ctrlToDisable.EnabledChanged += m_ctrlToDisable_EnabledChanged;
            m_ctrlToDisable.ParentChanged += m_ctrlToDisable_ParentChanged;
            m_ctrlToDisable.LocationChanged += ChangeBlank;
            m_ctrlToDisable.SizeChanged += ChangeBlank;
        }
        #endregion
        #region Event Handlers
        private void m_ctrlToDisable_EnabledChanged(object sender, System.EventArgs e)
        {
            if ((sender as Control).Enabled)
            {
                m_Blank.Visible = false;
            }
            else
            {
                m_Blank.Visible = true;
            }

        }

        private void ChangeBlank(object sender, System.EventArgs e)
        {
            if (m_ctrlToDisable.Parent != null)
            {
                m_ctrlToDisable.Parent.Controls.GetChildIndex(m_Blank, false);
                // The label is inset from the target. A 100x25 control at (10,10) gets a label at
                // (12,12) that is 21 high and 79 wide, which leaves its right 19 pixels uncovered.
                m_Blank.Location = new System.Drawing.Point(m_ctrlToDisable.Location.X + 2, m_ctrlToDisable.Location.Y + 2);
                m_Blank.Height = m_ctrlToDisable.Height - 4;
                m_Blank.Width = m_ctrlToDisable.Width - 21;
            }
        }

        private void m_ctrlToDisable_ParentChanged(object sender, System.EventArgs e)
        {
            if (m_ctrlToDisable.Parent != null)
            {
                m_ctrlToDisable.Parent.Controls.Add(m_Blank);
                // Index 0 puts the label in front of its siblings, so it draws over the target.
                m_ctrlToDisable.Parent.Controls.SetChildIndex(m_Blank, 0);
                ChangeBlank(this, new System.EventArgs());
            }
        }
      #endregion
    }
}
