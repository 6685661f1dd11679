/*
 * Describes one connection's settings: host, database, user names, password with a save flag,
 * authentication mode, category, auto-commit and disconnected flags, extra name-value parameters
 * and an XML form. IsEqual compares two such descriptions.
 */
using System.Collections.Generic;

namespace Quest.Toad.Db
{
    public interface IConnectMediator
    {
        bool AutoCommit { get; set; }
        string Database { get; set; }
        string DescriptionLong { get; }
        string DescriptionShort { get; }
        string Name { get; set; }
        ConnectMediatorCategory Category { get; set; }
        bool Disconnected { get; set; }
        string HostName { get; set; }
        string ProviderType { get; }
        string UserName { get; set; }
        bool WindowsAuthentication { get; set; }
        string Xml { get; set; }
    
        string Password { get; set; }
        bool SavePassword { get; set; }
        string TrueUserName { get; }
        string HostNameDefault { get; }

        /// <summary>
        /// The property is read-only, but the Dictionary it returns can still be edited by callers.
        /// </summary>
        Dictionary<string, string> ExtraParameters { get; }

        bool IsEqual(IConnectMediator mediator);
    }
}
