// Stand-in for DevExpress: the suite's form: a WinForms Form with a painting style and an appearance.
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form, ISupportLookAndFeel
    {
        public XtraForm()
        {
            LookAndFeel = new UserLookAndFeel(this);
            Appearance.Changed += (s, e) =>
            {
                if (Appearance.Options.UseFont) Font = Appearance.Font;
                if (Appearance.Options.UseBackColor) BackColor = Appearance.BackColor;
                if (Appearance.Options.UseForeColor) ForeColor = Appearance.ForeColor;
            };
        }

        public UserLookAndFeel LookAndFeel { get; }
        public bool IgnoreChildren => false;
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }
}
