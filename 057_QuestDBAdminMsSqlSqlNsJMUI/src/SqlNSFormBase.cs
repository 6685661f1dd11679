using System.Windows.Forms;
using Quest.JobManagement.Events;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI
{
    /// <summary>
    /// Base of the dialog windows. Every dialog reports its scripts and server actions through the
    /// static events, which the helper listens to.
    /// </summary>
    public class SqlNSFormBase : Form, ISqlNsWindow
    {
        public static Form ModelessDialogsStayOnTopOwner;
        public static new event ScriptHandler ScriptChanges;
        public static event SomeActionHandler SomeActionHappened;

        event SomeActionHandler ISqlNsWindow.SomeActionHappened
        {
            add { SomeActionHappened += value; }
            remove { SomeActionHappened -= value; }
        }

        public static void OnScriptChanges(object sender, ScriptEventArgs e)
        {
            if (ScriptChanges != null)
                ScriptChanges(sender, e);
        }

        public static void OnSomeActionHappened(object sender, ActionEventArgs e)
        {
            if (SomeActionHappened != null)
                SomeActionHappened(sender, e);
        }
    }
}
