using System;

namespace Quest.Toad.MySQL
{
  /// <summary>
  /// Represents protocol usage
  /// </summary>
  public enum MySqlProtocolType
  {
    /// <summary>
    /// TCP/IP Socket
    /// </summary>
    Socket,
    /// <summary>
    /// Windows pipe
    /// </summary>
    Pipe,

    /// <summary>
    /// Shared memory
    /// </summary>
    Memory,

    /// <summary>
    /// Encrypted socket
    /// </summary>
    SSL,

    /// <summary>
    /// SSH encrypted TCP/IP connection
    /// </summary>
    SSH,

    /// <summary>
    /// Encrypted proxy TCP/IP connection
    /// </summary>
    Proxy,
    /// <summary>
    /// These last two values carry no description; add new members at the end, since each value's
    /// number follows its position.
    /// </summary>
    HTTP,
    Internal
  }
}
