/*
 * A predicate over a Windows Forms Control that returns true for a matching control.
 */
using System.Windows.Forms;

namespace Quest.Toad.Doe.Base
{
    internal delegate bool MatchDelegate(Control ctrl);
}
