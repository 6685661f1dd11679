/*
 * Two lifetime checks on a control: the first also requires a created window handle, the second
 * only excludes disposing or disposed controls.
 */
using System.Windows.Forms;

namespace Quest.Toad.Util.Extensions
{
    public static class ControlExtensions
    {
        public static bool IsCreatedAndNotDisposed(this Control control)
        {
            return control.IsHandleCreated && !control.IsDisposed && !control.Disposing;
        }

        public static bool IsNotDisposingOrDisposed(this Control control)
        {
            return !control.IsDisposed && !control.Disposing;
        }
    }
}
