/*
 * Multiline text box that an InPlaceEditor uses for editing in place. Leaving the box or losing
 * focus commits the edit unless the owner is in show mode; Enter commits and Escape cancels.
 */
using System;
using System.Windows.Forms;

namespace Quest.Toad.ModelerDrawing.Controls
{
    public sealed class InPlaceTextBox : TextBox
    {
        private InPlaceEditor m_owner;

        public InPlaceTextBox(InPlaceEditor owner)
        {
            m_owner = owner;
            BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            Multiline = true;
            AutoSize = false;
        }


        protected override void OnLeave(EventArgs e)
        {
			if (!m_owner.IsShowMode)
			{
				m_owner.EndEdit();
			}
            base.OnLeave(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
			if (!m_owner.IsShowMode)
			{
				m_owner.EndEdit();
			}
            base.OnLostFocus(e);
        }


        /// <summary>
        /// Catches key-down messages (0x0100) before normal processing. Enter (13) and Escape (27)
        /// are consumed by returning true, so the multiline box never handles them as text input.
        /// </summary>
        public override bool PreProcessMessage(ref Message m)
        {
            if (m.Msg == 0x0100)
            {
                IntPtr p = m.WParam;

                switch (p.ToInt32())
                {
                    case 13:
                        m_owner.EndEdit(); return true;
                    case 27:
                        m_owner.CancelEdit(); return true;
                }
            }
            return base.ProcessKeyPreview(ref m);
        }
    }
}
