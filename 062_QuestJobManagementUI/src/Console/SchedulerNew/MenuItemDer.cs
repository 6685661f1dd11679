/*
 * A menu button that runs a Command when clicked. If the command throws, the exception's message
 * is shown as an error over the form that owns the given control. The constructors chain, each
 * adding a setting, down to the one that stores the control and command and subscribes to the
 * click event.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;

namespace Quest.JobManagement.UI.Console.SchedulerNew
{
    public class MenuItemDer : BarButtonItem
    {
        protected Command m_Command;
        protected XtraUserControl m_ctrl;


        public MenuItemDer(XtraUserControl ctrl, String text, Command command)
        {
            m_ctrl = ctrl;
            m_Command = command;
            Caption = text;
            // The click handler is subscribed only here; the other overloads chain to this
            // constructor, so it is attached exactly once.
            ItemClick += new ItemClickEventHandler(MenuItemDer_Click);
        }

        public MenuItemDer(XtraUserControl ctrl, String text, Command command, bool IsEnabled)
            : this(ctrl, text, command)
        {
            Enabled = IsEnabled;
        }



        public MenuItemDer(XtraUserControl ctrl, String text, Command command, bool IsEnabled, bool IsDefault)
            : this(ctrl, text, command, IsEnabled)
        {
        }

        #region   Properties
        public Command Command
        {
            get { return m_Command; }
            set { m_Command = value; }
        }
        #endregion

        protected virtual void MenuItemDer_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Exceptions from the command are caught here so they reach the user as a message
                // instead of escaping the click event.
                m_Command.Execute();
            }
            catch (Exception ex)
            {
                MiscUtils.MessageError(ex.Message, m_ctrl.ParentForm);
            }

        }
    }
}
