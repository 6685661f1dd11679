// Stand-in for DevExpress: a button in a tab control's header.
using System.Collections.ObjectModel;
using System.Drawing;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraTab.Buttons
{
    public class CustomHeaderButton : EditorButton
    {
        public CustomHeaderButton() { }
        public CustomHeaderButton(ButtonPredefines kind) : base(kind) { }
        public CustomHeaderButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, DevExpress.XtraEditors.ImageLocation imageLocation,
            Image image, DevExpress.Utils.AppearanceObject appearance, string toolTip, object tag, DevExpress.Utils.SuperToolTip superTip, bool enableImageTransparency)
            : base(kind, caption, width, enabled, visible, false, imageLocation, image, DevExpress.Utils.KeyShortcut.Empty, appearance, toolTip, tag, superTip, enableImageTransparency) { }
    }
}
