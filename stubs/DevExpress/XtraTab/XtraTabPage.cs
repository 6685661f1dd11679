// Stand-in for DevExpress: a page of the tab control (a WinForms TabPage) that can be hidden or disabled.
using System.Drawing;
using DevExpress.Utils;

namespace DevExpress.XtraTab
{
    public class XtraTabPage : System.Windows.Forms.TabPage
    {
        bool pageVisible = true, pageEnabled = true;

        public XtraTabPage() { UseVisualStyleBackColor = true; }
        public XtraTabPage(string text) : this() { Text = text; }

        public XtraTabControl TabControl { get; internal set; }
        public PageAppearance Appearance { get; } = new PageAppearance();
        public bool PageVisible { get => pageVisible; set { if (pageVisible == value) return; pageVisible = value; TabControl?.UpdateVisiblePages(); } }
        /// <summary>
        /// The tab here stays selectable, as WinForms allows; in DevExpress a disabled page can't
        /// be activated.
        /// </summary>
        public bool PageEnabled { get => pageEnabled; set { pageEnabled = value; Enabled = value; } }
        public Image Image { get; set; }
        public string Tooltip { get => ToolTipText; set => ToolTipText = value; }
        public string TooltipTitle { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public DefaultBoolean ShowCloseButton { get; set; }
        public int TabPageWidth { get; set; }
    }
}
