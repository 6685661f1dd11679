// Stand-in for DevExpress: a form's component that sets tool tips on its controls through one controller.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    [ProvideProperty("ToolTip", typeof(Control))]
    public class DefaultToolTipController : Component, IExtenderProvider
    {
        public DefaultToolTipController() { }
        public DefaultToolTipController(IContainer container) { container?.Add(this); }

        public ToolTipController DefaultController { get; } = new ToolTipController();

        public bool CanExtend(object extendee) => extendee is Control;
        public string GetToolTip(Control control) => DefaultController.GetToolTip(control);
        public void SetToolTip(Control control, string text) => DefaultController.SetToolTip(control, text);
        /// <summary>
        /// SetTitle and SetAllowHtmlText ignore their arguments in this stub, unlike DevExpress,
        /// where they set the title and the HTML formatting of the control's tip.
        /// </summary>
        public void SetTitle(Control control, string title) { }
        public void SetSuperTip(Control control, SuperToolTip tip) => DefaultController.SetSuperTip(control, tip);
        public void SetAllowHtmlText(Control control, DefaultBoolean value) { }
    }
}
