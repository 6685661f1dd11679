/*
 * Pairs an ImageList of progress images with a method that maps a progress step to an int index.
 */
using System.Windows.Forms;

namespace Quest.Compare.General.SysInterfaces.Progress
{
    public interface IProgressHelper
    {
        ImageList ProgressIL
        {
            get;
            set;
        }

        int GetRealIndex(int PrStep);
    }
}
