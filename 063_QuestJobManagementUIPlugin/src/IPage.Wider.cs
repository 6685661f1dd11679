using System;
using System.Windows.Forms;

namespace Quest.JobManagement.UI.Plugin
{

    /// <summary>
    /// Contract for one tab page. The host reaches its content through Ctrl.
    /// </summary>
    public interface IPage
    {
        #region Property

        /// <summary>
        /// Return Control
        /// </summary>
        Control Ctrl
        {
            // Read-only, so callers fill the control that is returned and cannot swap it.
            get; 
        }
        /// <summary>
        /// Get or set Hot Key for Tab Page
        /// </summary>
        string Str { get; set; }
        /// <summary>
        /// Return index of a tab page and set selected tab page
        /// </summary>
        int Index { get; set; }
        /// <summary>
        /// Name is the key that AddTab and RemoveTab take as strName.
        /// </summary>
        string Name { get; set; }
        string Text { get; set; }
        string Title { get; set; }
        #endregion
    }
}
