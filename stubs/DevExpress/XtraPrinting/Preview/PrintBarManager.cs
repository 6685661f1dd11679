// Stand-in for DevExpress: the bar manager of a print preview (its menu and toolbar over a print control).
using DevExpress.XtraBars;
using DevExpress.XtraPrinting.Control;

namespace DevExpress.XtraPrinting.Preview
{
    public class PrintBarManager : BarManager
    {
        public PrintControl PrintControl { get; private set; }

        /// <summary>Binds the preview to the print control and makes its main menu.</summary>
        public void Initialize(PrintControl printControl)
        {
            PrintControl = printControl;
            if (MainMenu == null) MainMenu = new Bar(this, "Main Menu");
        }
    }
}
