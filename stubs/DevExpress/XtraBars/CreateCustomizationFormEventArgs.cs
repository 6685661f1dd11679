// Stand-in for DevExpress: lets the owner supply the bar customization form.
using System;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public delegate void CreateCustomizationFormEventHandler(object sender, CreateCustomizationFormEventArgs e);

    public class CreateCustomizationFormEventArgs : EventArgs
    {
        public Form CustomizationForm { get; set; }
    }
}
