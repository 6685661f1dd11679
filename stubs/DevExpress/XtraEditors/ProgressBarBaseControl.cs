// Stand-in for DevExpress: the base of the progress bars: a WinForms ProgressBar inside.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class ProgressBarBaseControl : BaseEdit
    {
        protected readonly ProgressBar Bar = new ProgressBar();

        public ProgressBarBaseControl()
        {
            AddInnerControl(Bar);
            Height = 18;
        }
    }
}
