using System.Drawing;
using System.Windows.Forms;

using Quest.Toad.Util;

namespace Quest.Toad.Automation
{
    /// <summary>
    /// Dialog around AutomationFileCollectionControl: the callers give it the step (FileControl.Activity)
    /// and a caption, and read the chosen files (FileControl.EmailAttachments) after OK.
    /// </summary>
    public class AutomationFileCollectionForm : Form
    {
        private readonly AutomationFileCollectionControl fileControl = new AutomationFileCollectionControl();

        public AutomationFileCollectionForm()
        {
            Text = Global.GetString(typeof(AutomationFileCollectionForm), "Select Files");
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(480, 360);

            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Top | AnchorStyles.Right, Location = new Point(312, 8) };
            Button cancel = new Button { Text = Global.GetString(typeof(AutomationFileCollectionForm), "Cancel"), DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Top | AnchorStyles.Right, Location = new Point(396, 8) };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            fileControl.Dock = DockStyle.Fill;
            Controls.Add(fileControl);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public AutomationFileCollectionControl FileControl
        {
            get { return fileControl; }
        }
    }
}
