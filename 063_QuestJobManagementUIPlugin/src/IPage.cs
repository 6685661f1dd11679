/*
 * Contract for a named tab page whose child controls callers can reach.
 */
using Quest.JobManagement.UI.TaskScheduler;
using System.Windows.Forms;

namespace Quest.JobManagement.UI.Plugin
{
    public interface IPage
    {
        string Name { get; set; }
        Control.ControlCollection Controls { get; }
    }
}
