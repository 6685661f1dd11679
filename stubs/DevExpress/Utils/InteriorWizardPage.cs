// Stand-in for DevExpress: a wizard's inner page: a header (title, subtitle, picture, separator) above
// the page's own controls. The buttons a page asks for are kept on its wizard.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    [Flags]
    public enum WizardButton { None = 0, Back = 1, Next = 2, Finish = 4 }

    /// <summary>The wizard a page is shown in: the buttons it offers.</summary>
    public class WizardForm : Form
    {
        public WizardButton WizardButtons { get; set; } = WizardButton.Back | WizardButton.Next;
    }

    public class InteriorWizardPage : UserControl
    {
        protected Panel headerPanel = new Panel { Dock = DockStyle.Top, Height = 58, BackColor = Color.White, Name = "headerPanel" };
        protected Label titleLabel = new Label { Location = new Point(8, 8), AutoSize = false, Size = new Size(400, 18), Name = "titleLabel" };
        protected Label subtitleLabel = new Label { Location = new Point(24, 28), AutoSize = false, Size = new Size(380, 28), Name = "subtitleLabel" };
        protected PictureBox headerPicture = new PictureBox { Dock = DockStyle.Right, Width = 58, Name = "headerPicture" };
        protected GroupBox headerSeparator = new GroupBox { Dock = DockStyle.Top, Height = 2, Name = "headerSeparator" };

        public InteriorWizardPage()
        {
            Controls.Add(headerSeparator);
            Controls.Add(headerPanel);
            headerPanel.Controls.AddRange(new Control[] { titleLabel, subtitleLabel, headerPicture });
        }

        public WizardForm Wizard => FindForm() as WizardForm;

        protected virtual bool OnSetActive() { UpdateWizardButtons(); return true; }
        protected virtual string OnWizardNext() => null;
        protected virtual bool OnWizardFinish() => true;
        protected virtual void UpdateWizardButtons() { }
    }
}
