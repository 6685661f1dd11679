// Stand-in for DevExpress: a splitter bar (a WinForms Splitter) that resizes the control docked beside it.
using System.Windows.Forms;
using DevExpress.LookAndFeel;

namespace DevExpress.XtraEditors
{
    public class SplitterControl : Splitter, ISupportLookAndFeel
    {
        public SplitterControl() { LookAndFeel = new UserLookAndFeel(this); }

        public UserLookAndFeel LookAndFeel { get; }
        public bool IgnoreChildren => false;
    }
}
