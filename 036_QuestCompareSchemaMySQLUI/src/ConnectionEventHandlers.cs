/*
 * Declares delegate types for connection-related events, each taking a sender and one specific
 * event-args object. ConnectMySQL.FillDBItems uses FillComboEventHandler; its ComboEventArgs
 * carries the combo to fill, the connection parameters and a ReturnState success flag.
 */
using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.Schema.MySQL.UI
{
    public delegate void InitEventHandler(object sender, InitEventArgs args);

    public delegate void FillComboEventHandler(object sender, ComboEventArgs args);

    public delegate void OptionsEventHandler(object sender, OptionsEventArgs args);

    public delegate void ServerEventHandler(object sender, ServerEventArgs args);

    public delegate void RequestConnectionListEventHandler(object sender, RequestConnectionListEventArgs args);

    public delegate void SnapshotHandler(object sender, SnapshotEventArgs args);

    public delegate void ScriptMyGeneratedEventHandler(object sender, ScriptMyGeneratedEventArgs e);
}
