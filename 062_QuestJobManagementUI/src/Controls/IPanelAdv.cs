namespace Quest.JobManagement.UI.Controls
{
    /// <summary>
    /// A selectable panel of the navigation panel.
    /// </summary>
    public interface IPanelAdv
    {
    }
}
