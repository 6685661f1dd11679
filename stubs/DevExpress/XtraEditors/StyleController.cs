// Stand-in for DevExpress: a component that gives the editors and buttons bound to it one border and
// one set of appearances.
using System.ComponentModel;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    public class StyleController : Component, IStyleController
    {
        public StyleController() { LookAndFeel = new UserLookAndFeel(this); }
        public StyleController(IContainer container) : this() { container?.Add(this); }

        public BorderStyles BorderStyle { get; set; } = BorderStyles.Default;
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearanceDisabled { get; } = new AppearanceObject();
        public AppearanceObject AppearanceFocused { get; } = new AppearanceObject();
        public AppearanceObject AppearanceDropDown { get; } = new AppearanceObject();
        public UserLookAndFeel LookAndFeel { get; }
    }
}
