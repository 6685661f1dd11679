// Stand-in for DevExpress: the list a combo box drops down.
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Popup
{
    public class PopupListBox : ListBox
    {
        public PopupListBox() { IntegralHeight = false; BorderStyle = BorderStyle.FixedSingle; }
    }
}
