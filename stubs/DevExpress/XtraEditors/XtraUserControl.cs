// Stand-in for DevExpress: the suite's user control: a WinForms UserControl with a painting style and an appearance.
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    public class XtraUserControl : UserControl, ISupportLookAndFeel
    {
        public XtraUserControl()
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
