// Stand-in for DevExpress: finds a form's MDI client area.
using System.Windows.Forms;

namespace DevExpress.Utils.Mdi
{
    public static class MdiClientSubclasser
    {
        public static MdiClient GetMdiClient(Form form)
        {
            if (form == null) return null;
            foreach (Control c in form.Controls)
                if (c is MdiClient m) return m;
            return null;
        }
    }
}
