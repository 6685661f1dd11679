// Stand-in for DevExpress: a custom button in the document tab header was clicked.
using System;
using DevExpress.XtraTab.Buttons;

namespace DevExpress.XtraBars.Docking2010.Views
{
    public delegate void CustomHeaderButtonEventHandler(object sender, CustomHeaderButtonEventArgs e);

    public class CustomHeaderButtonEventArgs : EventArgs
    {
        public CustomHeaderButtonEventArgs(CustomHeaderButton button, BaseDocument document) { Button = button; Document = document; }

        public CustomHeaderButton Button { get; }
        public BaseDocument Document { get; }
    }
}
