using System.Windows.Forms;

namespace Quest.JobManagement.UI.Plugin
{
    /// <summary>
    /// Tab control interface 
    /// </summary>
    public interface ITabControl
    {
        /// <summary>
        /// Return Page at Tab Control
        /// </summary>
        /// <param name="strName">Tab name</param>
        /// <returns>Page</returns>
        IPage AddTab(string strName);
        /// <summary>
        /// Remove Page at Tab Control
        /// </summary>
        /// <param name="strName">Tab name</param>
        void RemoveTab(string strName);

        /// <summary>
        /// Root Windows Forms control that hosts the tabs. The host places this control in its own
        /// layout.
        /// </summary>
        System.Windows.Forms.Control Ctrl { get; }
        /// <summary>
        /// Event tab control click
        /// </summary>
        event PageClickEventHandler PageClick;
        /// <summary>
        /// Get selected item in a tab control
        /// </summary>
        IPage SelectedPage { get; }
    }

    /// <summary>
    /// Signature for PageClick handlers. The clicked page and its position arrive in args.
    /// </summary>
    public delegate void PageClickEventHandler(object sender, PageEventArgs args);
}
