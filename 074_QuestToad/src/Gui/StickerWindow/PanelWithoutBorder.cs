/*
 * A DevExpress panel whose constructor sets its border style to none and which reports false for
 * IsDrawNoBorder.
 */
using System.Windows.Forms;

namespace Quest.Toad.Gui.StickerWindow {
    internal sealed class PanelWithoutBorder: DevExpress.XtraEditors.PanelControl {
        public PanelWithoutBorder() {
            BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        }
        protected override bool IsDrawNoBorder {
            get {
                return false;
            }
        }
    }
}
