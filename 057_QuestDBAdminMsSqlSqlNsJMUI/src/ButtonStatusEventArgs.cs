/*
 * Event data carrying a ToolBarButtons value in the public Buttons field.
 */
namespace Quest.DBAdmin.MsSql.SqlNsJM.UI
{
    public class ButtonStatusEventArgs : System.EventArgs
    {
        public ToolBarButtons Buttons;
    }
}
