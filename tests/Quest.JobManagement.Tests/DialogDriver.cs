using System;
using System.Windows.Forms;

// Windows Forms under Mono wants one thread at a time: the tests that open forms do not run in parallel.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Quest.JobManagement.Tests
{
    /// <summary>
    /// Acts for the user on the next modal dialog: once it is shown, runs the given action on it.
    /// </summary>
    public static class DialogDriver
    {
        public static void OnNextDialog(Action<Form> act)
        {
            Timer timer = new Timer();
            timer.Interval = 200;
            timer.Tick += delegate
            {
                Form form = null;
                foreach (Form open in Application.OpenForms)
                    if (open.Modal && open.Visible)
                        form = open;
                if (form == null)
                    return;
                timer.Stop();
                timer.Dispose();
                act(form);
            };
            timer.Start();
        }

        public static T Find<T>(Control root) where T : Control
        {
            foreach (Control c in root.Controls)
            {
                if (c is T)
                    return (T)c;
                T found = Find<T>(c);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
