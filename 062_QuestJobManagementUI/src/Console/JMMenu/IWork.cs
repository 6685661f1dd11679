using DevExpress.XtraBars;

namespace Quest.JobManagement.UI.Console.JMMenu
{
    /// <summary>
    /// A menu entry that has a bar item and a key to find it by.
    /// </summary>
    public interface IWork
    {
        BarItem ToolStripItem { get; }

        string key { get; set; }
    }
}
