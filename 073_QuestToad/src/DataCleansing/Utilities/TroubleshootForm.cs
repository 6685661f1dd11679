/*
 * Shows a rule-execution error beside troubleshooting advice in two labelled text panels, filled
 * through the write-only ErrorText and TroubleshootText properties.
 */
using System.Windows.Forms;
using Quest.Toad.Gui;
using Quest.Toad.Util;

namespace Quest.Toad.DataCleansing.Utilities
{
    public partial class TroubleshootForm : BaseDialogForm
    {
        public TroubleshootForm()
        {
            InitializeComponent();
            
            ErrorControl.LabelText = "Error:";
            TroubleshootControl.LabelText = "Troubleshoot:";

            // Only the troubleshoot panel's memo gets the grey background, which sets it apart
            // from the error panel.
            this.TroubleshootControl.memoEdit1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Focus();

        }

        public string ErrorText
        {
            set { ErrorControl.DisplayText = value; }
        }

        public string TroubleshootText
        {
            set { TroubleshootControl.DisplayText = value; }
        }
    }
}
