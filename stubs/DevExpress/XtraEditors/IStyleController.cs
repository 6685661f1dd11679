// Stand-in for DevExpress: what gives editors their border and appearances (a style controller, a layout control).
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    public interface IStyleController
    {
        BorderStyles BorderStyle { get; }
        AppearanceObject Appearance { get; }
        AppearanceObject AppearanceDisabled { get; }
        AppearanceObject AppearanceFocused { get; }
        UserLookAndFeel LookAndFeel { get; }
    }
}
