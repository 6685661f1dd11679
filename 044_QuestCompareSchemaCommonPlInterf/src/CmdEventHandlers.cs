/*
 * Serializable delegate types behind ICNSCommander's CmdStart, CmdExecuting and CmdStop events;
 * each receives the command's Type, its typed event args and extra params.
 */
using System;

using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.Schema.Common.PlInterfaces
{
    [Serializable]
    public delegate void CmdExecutingEventHandler(Type typeCmd, CommandExecutingEventArgs e, params object[] oParams);

    [Serializable]
    public delegate void CmdStartEventHandler(Type typeCmd, CommandStartEventArgs e, params object[] oParams);

    [Serializable]
    public delegate void CmdStopEventHandler(Type typeCmd, CommandStopEventArgs e, params object[] oParams);
}
