/*
 * Builds a scrolling page of check boxes, each bound to a getter and a setter. OptionsLoad copies
 * the getters' values into the boxes, OptionsSave sends the boxes' states to the setters, and
 * Changed compares the two without writing. Subclasses call AddOption from their constructors.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Quest.Compare.Schema.MySQL.UI
{
    /// <summary>
    /// An option page of check boxes, one a yes/no option: loaded from the options, saved back,
    /// changed while any box differs from its option.
    /// </summary>
    public class OptionCheckPage : BaseOptionPage
    {
        /// <summary>
        /// The three lists run in parallel: index i of each belongs to the same option, so they
        /// only grow together through AddOption.
        /// </summary>
        private readonly List<CheckEdit> m_Checks = new List<CheckEdit>();
        private readonly List<Func<bool>> m_Getters = new List<Func<bool>>();
        private readonly List<Action<bool>> m_Setters = new List<Action<bool>>();

        public OptionCheckPage(OptionsEventArgs args)
        {
            OptionArgs = args;
            AutoScroll = true;
        }

        protected void AddOption(string caption, Func<bool> getter, Action<bool> setter)
        {
            CheckEdit check = new CheckEdit();
            check.Properties.Caption = caption;
            // Boxes sit 22 pixels apart, so the third one added lands at y = 12 + 2 × 22 = 56.
            check.Location = new System.Drawing.Point(12, 12 + m_Checks.Count * 22);
            check.Width = 360;
            Controls.Add(check);
            m_Checks.Add(check);
            m_Getters.Add(getter);
            m_Setters.Add(setter);
        }

        public override void OptionsLoad()
        {
            for (int i = 0; i < m_Checks.Count; i++)
                m_Checks[i].Checked = m_Getters[i]();
        }

        public override void OptionsSave()
        {
            for (int i = 0; i < m_Checks.Count; i++)
                m_Setters[i](m_Checks[i].Checked);
        }

        public override bool Changed
        {
            get
            {
                // Calls every getter again on each read and stops at the first difference; with no
                // options added, it returns false.
                for (int i = 0; i < m_Checks.Count; i++)
                    if (m_Checks[i].Checked != m_Getters[i]())
                        return true;
                return false;
            }
        }
    }
}
