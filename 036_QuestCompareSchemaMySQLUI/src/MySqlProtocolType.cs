using Quest.Compare.General.Sys;

namespace Quest.Compare.Schema.MySQL.UI
{
    /// <summary>
    /// How the compare connects to a MySQL server. The first values are those of the host's
    /// MySQL connection protocols, which are read as their numbers; the script string is the
    /// connection's Protocol value, or for tunnels its Security value.
    /// </summary>
    public enum MySqlProtocolType
    {
        [ScriptString("Socket")] TCP = 0,
        [ScriptString("pipe")] PIPE = 1,
        [ScriptString("memory")] SHAREDMEM = 2,
        [ScriptString("SSL")] SSL = 3,
        [ScriptString("SSH")] SshTunnel = 4,
        [ScriptString("HTTP")] HttpTunnel = 6,
        [ScriptString("memory")] MEMORY = 8,
        [ScriptString("pipe")] NAMEDPIPES = 9,
        [ScriptString("SSL")] SslTunnelIntegratedSecurity = 10
    }
}
