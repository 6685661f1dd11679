/*
 * Declares an internal class in the common namespace that has no members.
 */
using System.Windows.Forms;

namespace LorleFen.Windows.Common
{
    internal class QWinCommon
    {
    }
}
