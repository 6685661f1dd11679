using System.Windows.Forms;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI
{
    /// <summary>
    /// One page of a property dialog.
    /// </summary>
    public class PropertiesControlPage : UserControl
    {
    }
}
