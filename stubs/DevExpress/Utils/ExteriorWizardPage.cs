// Stand-in for DevExpress: a wizard's first or last page: a title and a watermark picture; the wizard
// asks it before it shows and before it finishes.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public class ExteriorWizardPage : UserControl
    {
        protected Label titleLabel;
        protected PictureBox watermarkPicture;

        public ExteriorWizardPage()
        {
            watermarkPicture = new PictureBox { Dock = DockStyle.Left, Width = 164, SizeMode = PictureBoxSizeMode.StretchImage, Name = "watermarkPicture" };
            titleLabel = new Label { Location = new Point(172, 16), AutoSize = false, Size = new Size(300, 40), Font = new Font(SystemFonts.DefaultFont.FontFamily, 12f, FontStyle.Bold), Name = "titleLabel" };
            Controls.Add(titleLabel);
            Controls.Add(watermarkPicture);
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public WizardForm Wizard => FindForm() as WizardForm;

        protected virtual bool OnSetActive() => true;
        protected virtual bool OnWizardFinish() => true;
    }
}
