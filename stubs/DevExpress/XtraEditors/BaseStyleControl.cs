// Stand-in for DevExpress: a control painted with an appearance of its own.
using System;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    public class BaseStyleControl : BaseControl
    {
        public BaseStyleControl()
        {
            Appearance.Changed += (s, e) => OnAppearanceChanged();
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        protected virtual void OnAppearanceChanged()
        {
            if (Appearance.Options.UseFont) Font = Appearance.Font;
            if (Appearance.Options.UseForeColor) ForeColor = Appearance.ForeColor;
            if (Appearance.Options.UseBackColor) BackColor = Appearance.BackColor;
            Invalidate();
        }
    }
}
