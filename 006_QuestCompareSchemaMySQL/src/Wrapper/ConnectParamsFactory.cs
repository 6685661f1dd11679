/*
 * Translates MySQL connection settings in both directions between a host IConnectMediator and the
 * comparer's ConnectParams or ConnectionOptions. Common fields go through the interface.
 * MySQL-specific values (port, protocol and tunnel details) are reached by reflection over the
 * mediator's public instance properties, matched by the name constants below. Each direction makes
 * two passes over one property array. The first settles port and protocol. The second runs only
 * for SSH, SSL or HTTP tunnels and moves the tunnel's host, user, password and port into or out of
 * the shared Supply* fields.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Quest.Compare.General.Sys;
using Quest.Compare.Schema.Common.PlInterfaces;
using Quest.Compare.Schema.MySQL.DBModel;
using Quest.Compare.Schema.MySQL.UI;
using Quest.Toad.Db;

namespace Quest.Compare.Schema.MySQL.Wrapper
    {
    public static class ConnectParamsFactory
        {
        public const string MySQLServerProviderKey = @"MySQL";

        #region MySQLConnectMediator properties names and Binding flags mask
        // All the properties below are MySQL specific.
        // These properties will be got and assigned using reflection
        public const string MySQLConnectMediatorProperty_Port = @"Port";
        /// <summary>
        /// Read as an int and cast to MySqlProtocolType; its value decides which tunnel property
        /// group below is used.
        /// </summary>
        public const string MySQLConnectMediatorProperty_Protocol = @"Protocol";

        /// <summary>
        /// Used only for SshTunnel; these four map to SupplyHostname, SupplyLogin, SupplyPassword
        /// and SupplyPort in that order.
        /// </summary>
        public const string MySQLConnectMediatorProperty_SSHHost = @"SshHost";
        public const string MySQLConnectMediatorProperty_SSHUser = @"SshUser";
        public const string MySQLConnectMediatorProperty_SSHPassword = @"SshPassword";
        public const string MySQLConnectMediatorProperty_SSHPort = @"SshPort";
        
        /// <summary>
        /// Used only for SslTunnelIntegratedSecurity; CA certificate, certificate and key are
        /// carried in SupplyHostname, SupplyLogin and SupplyPassword, and this group has no port.
        /// </summary>
        public const string MySQLConnectMediatorProperty_SSLCaCert = @"SslCaCert";
        public const string MySQLConnectMediatorProperty_SSLCert = @"SslCert";
        public const string MySQLConnectMediatorProperty_SSLKey = @"SslKey";
        
        /// <summary>
        /// Used only for HttpTunnel, mapped onto the four Supply fields in the same order as the
        /// SSH group.
        /// </summary>
        public const string MySQLConnectMediatorProperty_HTTPProxyHost = @"HttpProxyHost";
        public const string MySQLConnectMediatorProperty_HTTPProxyUser = @"HttpProxyUser";
        public const string MySQLConnectMediatorProperty_HTTPProxyPassword = @"HttpProxyPassword";
        public const string MySQLConnectMediatorProperty_HTTPProxyPort = @"HttpProxyPort";
        
        // You can change binding flags if you adopt your code to be more porroty/scalable.
        public const BindingFlags MySQLMediatorBinding = BindingFlags.Instance| BindingFlags.Public;
        #endregion

        /// <summary>
        /// Builds a new ConnectParams from a mediator, storing the result of Encryption.Decrypt as
        /// the password; a mediator type without the MySQL properties yields no Port, Protocol,
        /// Security or Supply values.
        /// </summary>
        public static ConnectParams CreateFrom(IConnectMediator iconnectMediator)
            {
            ConnectParams ret = null;

            ret = new ConnectParams();

            // Assign apropriate
            ret.User = iconnectMediator.UserName;

            string pswd = iconnectMediator.Password;
            
            // Decrypt string.
            ret.Password = Quest.Toad.Util.Encryption.Decrypt(pswd);

            ret.ConnectionName = iconnectMediator.Name;

            ret.Host = iconnectMediator.HostName;
            ret.Database = iconnectMediator.Database;

            // define protocol type first
            Type tConnectMediator = iconnectMediator.GetType();
            // Fetched once and reused by both passes below.
            PropertyInfo[] arrPInfo = tConnectMediator.GetProperties(MySQLMediatorBinding);

            // define protocol type
            var protocolType = MySqlProtocolType.TCP;
            // First pass: Port is copied as text, and Convert.ToString turns a null value into an
            // empty string.
            foreach (PropertyInfo pinfo in arrPInfo)
                {
                switch (pinfo.Name)
                    {
                        case MySQLConnectMediatorProperty_Port:
                            ret.Port = Convert.ToString(pinfo.GetValue(iconnectMediator, null));
                            break;
                        case MySQLConnectMediatorProperty_Protocol:
                        // ok, here we found protocol type
                            Type tProtocolType = tConnectMediator.Assembly.GetType("Quest.Toad.MySQL.MySqlProtocolType", false);
                            // The enum is looked up by name in the mediator's own assembly; if it
                            // is absent or not an enum, protocolType stays TCP and neither
                            // Protocol nor Security is set.
                            if (tProtocolType != null && typeof(Enum).IsAssignableFrom(tProtocolType))
                                {
                                // The raw int is cast to the local MySqlProtocolType, so the two
                                // enums must agree on numeric values; protocolType keeps this
                                // value even when it is not in the supported list, and the tunnel
                                // pass below still acts on it.
                                protocolType = ((MySqlProtocolType)((int)pinfo.GetValue(iconnectMediator, null)));

                                IList<int> intSuppProtocols = ConnectParams.GetSupportedProtocolTypes();

                                // use it
                                if (intSuppProtocols.Contains((int)protocolType))
                                    {
                                    var protocolString = AttributesUtils.GetScriptString(protocolType);
                                    // SSH and SSL tunnels are stored as Protocol TCP plus the
                                    // tunnel's script string in Security; every other supported
                                    // type, HttpTunnel included, goes straight into Protocol.
                                    // Example: SshTunnel gives Protocol = TCP's script string and
                                    // Security = SshTunnel's script string.
                                    if ((protocolType == MySqlProtocolType.SslTunnelIntegratedSecurity) || (protocolType == MySqlProtocolType.SshTunnel))
                                        {
                                        //  SecurityProtocol Parameters
                                        // set TCP by default
                                        ret.Protocol = AttributesUtils.GetScriptString(MySqlProtocolType.TCP);
                                        ret.Security = protocolString;
                                        }
                                    else
                                        ret.Protocol = protocolString;
                                    }
                                }
                            break;
                    }
                }
            // Second pass, run only for the three tunnel types. In each case, continue moves on to
            // the next property when that property belongs to another tunnel type, so the Supply
            // fields are filled from one group only.
            if ((protocolType == MySqlProtocolType.SshTunnel)
                || (protocolType == MySqlProtocolType.SslTunnelIntegratedSecurity)
                || (protocolType == MySqlProtocolType.HttpTunnel)
                )
            {
                foreach (PropertyInfo pinfo in arrPInfo)
                    {
                    switch (pinfo.Name)
                        {
                            case MySQLConnectMediatorProperty_SSHHost:
                                if (protocolType != MySqlProtocolType.SshTunnel)
                                    continue;
                                ret.SupplyHostname = (string)pinfo.GetValue(iconnectMediator, null);
                                break;
                            // For SSL, the CA certificate value takes the SupplyHostname slot.
                            case MySQLConnectMediatorProperty_SSLCaCert:
                                if (protocolType != MySqlProtocolType.SslTunnelIntegratedSecurity)
                                    continue;
                                ret.SupplyHostname = (string)pinfo.GetValue(iconnectMediator, null);
                                break;
                            case MySQLConnectMediatorProperty_HTTPProxyHost:
                                if (protocolType != MySqlProtocolType.HttpTunnel)
                                    continue;
                                ret.SupplyHostname = (string)pinfo.GetValue(iconnectMediator, null);
                                break;

                            case MySQLConnectMediatorProperty_SSHUser:
                                if (protocolType != MySqlProtocolType.SshTunnel)
                                    continue;
                                ret.SupplyLogin = (string)pinfo.GetValue(iconnectMediator, null);
                                break;
                            // For SSL, the certificate value takes the SupplyLogin slot.
                            case MySQLConnectMediatorProperty_SSLCert:
                                if (protocolType != MySqlProtocolType.SslTunnelIntegratedSecurity)
                                    continue;
                                ret.SupplyLogin = (string)pinfo.GetValue(iconnectMediator, null);
                                break;
                            case MySQLConnectMediatorProperty_HTTPProxyUser:
                                if (protocolType != MySqlProtocolType.HttpTunnel)
                                    continue;
                                ret.SupplyLogin = (string)pinfo.GetValue(iconnectMediator, null);
                                break;

                            case MySQLConnectMediatorProperty_SSHPassword:
                                if (protocolType != MySqlProtocolType.SshTunnel)
                                    continue;
                                ret.SupplyPassword = (string)pinfo.GetValue(iconnectMediator, null);
                                break;
                            case MySQLConnectMediatorProperty_HTTPProxyPassword:
                                if (protocolType != MySqlProtocolType.HttpTunnel)
                                    continue;
                                ret.SupplyPassword = (string)pinfo.GetValue(iconnectMediator, null);
                                break;
                            // For SSL, the key value takes the SupplyPassword slot.
                            case MySQLConnectMediatorProperty_SSLKey:
                                if (protocolType != MySqlProtocolType.SslTunnelIntegratedSecurity)
                                    continue;
                                ret.SupplyPassword = (string)pinfo.GetValue(iconnectMediator, null);
                                break;

                            // Ports are copied as text; the SSL group has no port, so SupplyPort
                            // stays unset for it.
                            case MySQLConnectMediatorProperty_SSHPort:
                                if (protocolType != MySqlProtocolType.SshTunnel)
                                    continue;
                                ret.SupplyPort = Convert.ToString(pinfo.GetValue(iconnectMediator, null));
                                break;
                            case MySQLConnectMediatorProperty_HTTPProxyPort:
                                if (protocolType != MySqlProtocolType.HttpTunnel)
                                    continue;
                                ret.SupplyPort = Convert.ToString(pinfo.GetValue(iconnectMediator, null));
                                break;
                        }
                    }
            }
            return ret;
            }
        /// <summary>
        /// Writes ConnectionOptions into an existing mediator, the reverse of CreateFrom. Password
        /// is copied as given, with no encryption call here, SavePassword is always set to true,
        /// and the mediator's Name is not touched.
        /// </summary>
        public static void AssignTo(Quest.Compare.Schema.Common.PlInterfaces.ConnectionOptions connectionOptionsFrom, IConnectMediator iconnectMediatorTo)
            {
            iconnectMediatorTo.HostName = connectionOptionsFrom.DataSource;
            iconnectMediatorTo.UserName = connectionOptionsFrom.Login;
            iconnectMediatorTo.Password = connectionOptionsFrom.Password;
            iconnectMediatorTo.Database = connectionOptionsFrom.CurrentDB;

            iconnectMediatorTo.WindowsAuthentication = connectionOptionsFrom.WinAuth;
            iconnectMediatorTo.SavePassword = true;

            Type tConnectMediator = iconnectMediatorTo.GetType();
            PropertyInfo[] arrPInfo = tConnectMediator.GetProperties(MySQLMediatorBinding);

            // Shared out target for every TryParse below; a text that fails to parse skips the
            // write, so the mediator keeps its current value.
            int intVal = Int32.MinValue;

            // the protocol type
            var protocolType = MySqlProtocolType.TCP;
            foreach (PropertyInfo pinfo in arrPInfo)
                {
                switch (pinfo.Name)
                    {
                        case MySQLConnectMediatorProperty_Port:
                            // Example: Port "3306" is written as int 3306, while an empty or
                            // non-numeric Port leaves the property unchanged.
                            if (Int32.TryParse(connectionOptionsFrom.Port, out intVal))
                                pinfo.SetValue(iconnectMediatorTo, intVal, null);
                            break;
                        case MySQLConnectMediatorProperty_Protocol:
                            // This looks up the same type name as CreateFrom does. If it is
                            // not found, the protocol is never written and protocolType stays TCP,
                            // so no tunnel fields are written either.
                            Type tProtocolType = tConnectMediator.Assembly.GetType("Quest.Toad.MySQL.MySqlProtocolType", false);
                            if (tProtocolType != null && typeof(Enum).IsAssignableFrom(tProtocolType))
                                {
                                // Takes the first enum value whose script string equals Protocol,
                                // compared case-sensitively; with no match protocolType remains
                                // TCP, and TCP is written.
                                MySqlProtocolType[] lstSuppProtocolTypes = (MySqlProtocolType[])Enum.GetValues(typeof(MySqlProtocolType));
                                foreach (var twItem in lstSuppProtocolTypes)
                                    {
                                    var twItemString = AttributesUtils.GetScriptString(twItem);
                                    if (String.Compare(connectionOptionsFrom.Protocol, twItemString, false) == 0)
                                        {
                                        protocolType = twItem;
                                        break;
                                        }
                                    }
                                // --- secure protocol ---
                                if (String.Compare(connectionOptionsFrom.Security, AttributesUtils.GetScriptString(MySqlProtocolType.SslTunnelIntegratedSecurity), false) == 0)
                                    protocolType = MySqlProtocolType.SslTunnelIntegratedSecurity;
                                // Security overrides Protocol and undoes CreateFrom's split.
                                // Protocol TCP with Security equal to SshTunnel's script string
                                // becomes SshTunnel, and SslTunnelIntegratedSecurity is handled
                                // the same way just above.
                                if (String.Compare(connectionOptionsFrom.Security, AttributesUtils.GetScriptString(MySqlProtocolType.SshTunnel), false) == 0)
                                    protocolType = MySqlProtocolType.SshTunnel;
                                // --- secure protocol ---

                                pinfo.SetValue(iconnectMediatorTo, (int)protocolType, null);
                                }
                            break;
                    }
                }

            // Gettin supplemental data (if it is)
            if ((protocolType == MySqlProtocolType.SshTunnel)
                || (protocolType == MySqlProtocolType.SslTunnelIntegratedSecurity)
                || (protocolType == MySqlProtocolType.HttpTunnel)
                )
                {
                // Only the group for the chosen tunnel type is written, fed from the Supply fields
                // in the same order CreateFrom read them; properties of the other groups keep
                // their values.
                foreach (PropertyInfo pinfo in arrPInfo)
                    {
                    if (protocolType == MySqlProtocolType.SshTunnel)
                        {
                        switch (pinfo.Name)
                            {
                                case MySQLConnectMediatorProperty_SSHHost:
                                    pinfo.SetValue(iconnectMediatorTo, connectionOptionsFrom.SupplyHostname, null);
                                    break;
                                case MySQLConnectMediatorProperty_SSHUser:
                                    pinfo.SetValue(iconnectMediatorTo, connectionOptionsFrom.SupplyLogin, null);
                                    break;
                                case MySQLConnectMediatorProperty_SSHPassword:
                                    pinfo.SetValue(iconnectMediatorTo, connectionOptionsFrom.SupplyPassword, null);
                                    break;
                                case MySQLConnectMediatorProperty_SSHPort:
                                    // An SSH port that fails to parse is skipped rather than
                                    // zeroed.
                                    if (Int32.TryParse(connectionOptionsFrom.SupplyPort, out intVal))
                                        pinfo.SetValue(iconnectMediatorTo, intVal, null);
                                    break;
                            }
                        } 

                    if (protocolType == MySqlProtocolType.SslTunnelIntegratedSecurity)
                        {
                        switch (pinfo.Name)
                            {
                                // SSL writes CA certificate, certificate and key from
                                // SupplyHostname, SupplyLogin and SupplyPassword, and writes no
                                // port.
                                case MySQLConnectMediatorProperty_SSLCaCert:
                                    pinfo.SetValue(iconnectMediatorTo, connectionOptionsFrom.SupplyHostname, null);
                                    break;
                                case MySQLConnectMediatorProperty_SSLCert:
                                    pinfo.SetValue(iconnectMediatorTo, connectionOptionsFrom.SupplyLogin, null);
                                    break;
                                case MySQLConnectMediatorProperty_SSLKey:
                                    pinfo.SetValue(iconnectMediatorTo, connectionOptionsFrom.SupplyPassword, null);
                                    break;
                            }
                        }

                    if (protocolType == MySqlProtocolType.HttpTunnel)
                        {
                        switch (pinfo.Name)
                            {
                                case MySQLConnectMediatorProperty_HTTPProxyHost:
                                    pinfo.SetValue(iconnectMediatorTo, connectionOptionsFrom.SupplyHostname, null);
                                    break;
                                case MySQLConnectMediatorProperty_HTTPProxyUser:
                                    pinfo.SetValue(iconnectMediatorTo, connectionOptionsFrom.SupplyLogin, null);
                                    break;
                                case MySQLConnectMediatorProperty_HTTPProxyPassword:
                                    pinfo.SetValue(iconnectMediatorTo, connectionOptionsFrom.SupplyPassword, null);
                                    break;
                                case MySQLConnectMediatorProperty_HTTPProxyPort:
                                    if (Int32.TryParse(connectionOptionsFrom.SupplyPort, out intVal))
                                        pinfo.SetValue(iconnectMediatorTo, intVal, null);
                                    break;
                            }
                        }
                    
                    }

                }
            }
        /// <summary>
        /// Name exists only on ConnectParams, so it is set here before the options-based overload
        /// copies everything else.
        /// </summary>
        public static void AssignTo(ConnectParams connectParamsFrom, IConnectMediator iconnectMediatorTo)
            {
            iconnectMediatorTo.Name = connectParamsFrom.ConnectionName;
            AssignTo(connectParamsFrom.ConvertToConnectionOptions(), iconnectMediatorTo);
            }
        } // ConnectParamsFactory
    } // Quest.Compare.Schema.MySQL.Wrapper
