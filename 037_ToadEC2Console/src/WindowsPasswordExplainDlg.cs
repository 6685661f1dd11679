using System.Windows.Forms;
using Quest.Toad.Gui;

namespace Toad.EC2.Console {
    /// <summary>
    /// Provides information about the Windows client password process.
    /// </summary>
    public partial class WindowsPasswordExplainDlg : BaseForm {
        /// <summary>
        /// Constructor
        /// </summary>
        public WindowsPasswordExplainDlg() {
            // Text and layout come from resources, and the text box is read-only, so the dialog
            // holds no logic.
            InitializeComponent();
        }
    }
}
