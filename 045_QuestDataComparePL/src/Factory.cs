/*
 * Converts Toad connection mediators into ConnectParams and back, and creates Server objects,
 * using the ServerInfoAttribute on each ServerType enum member as the lookup table.
 * CreateConnectParamsFromConnectMediator picks the ServerType whose attribute names the mediator's
 * provider type and has that attribute build the parameters. The nested ConnectParamsFor* classes
 * each load one provider assembly from a folder beside this assembly's folder and copy the
 * mediator's properties by name through reflection. GetConnectMediatorByServer finds the mediator
 * again from the stored mediator name and provider name. CreateToadConnectionByServer and
 * IsConnectionReadOnly both rely on that lookup.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using Quest.DataCompare.PL.Helpers;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Db;

using Quest.DataCompare.PL.Enumerators;

using System.Collections.Generic;
using Quest.Toad.Plugin;
using Quest.Toad.Util;

namespace Quest.DataCompare.PL
{
   /// <summary>
   /// Defines a factory object that creates Server instances based on corresponding
   /// Quest.DataCompare server plugin components.
   /// </summary>
   public static class Factory
   {
      /// <summary>
      /// Base for the per-provider converters. Every subclass shown sets ConnectMediator to the
      /// mediator's Name, decrypts nothing except the main Password, and returns null when its
      /// provider assembly or mediator class cannot be instantiated.
      /// </summary>
      public abstract class ConnectParamsFromConnectMediator
      {
         public abstract ConnectParams CreateConnectParams(IConnectMediator ConMed);
      }


      /// <summary>
      /// Maps a SQL Server mediator. Its Database becomes CurrentDB, its HostName becomes
      /// DataSource, and WindowsAuthentication is copied as a bool.
      /// </summary>
      public class ConnectParamsForMSSQL : ConnectParamsFromConnectMediator
      {
         public override ConnectParams CreateConnectParams(IConnectMediator ConMed)
         {
            ConnectParams ConPars = null;

            // The path is appended to the folder holding the executing assembly, so
            // "<dir>\..\SqlServer\ToadSqlServerProvider.dll" resolves to a SqlServer folder next
            // to that folder.
            object classInstance = GetClassInstance("\\..\\SqlServer\\ToadSqlServerProvider.dll",
                   "Quest.Toad.ConnectionManager.SqlServerConnectMediator");

            if (classInstance != null)
            {
               // Property metadata comes from the type of a freshly created provider instance, but
               // each GetValue reads from ConMed. ConMed must therefore be an instance of that
               // same mediator type, or the reads fail.
               Type type = classInstance.GetType();
               ConPars = new ConnectParams();
               ConPars.ConnectMediator = ConMed.Name;
               PropertyInfo[] propInfoArray = type.GetProperties();
               foreach (PropertyInfo pi in propInfoArray)
               {

                  // Properties are matched by exact name, and names not listed are ignored.
                  // Because each case depends only on its own property, the order in which
                  // GetProperties returns them does not matter here.
                  switch (pi.Name)
                  {
                     case "UserName":
                        ConPars.Login = (String)pi.GetValue(ConMed, null);
                        break;
                     case "Password":
                        string encPwd = (String)pi.GetValue(ConMed, null);
                        // The mediator stores the password encrypted. Only the decrypted text is
                        // placed in ConnectParams.
                        ConPars.Password = Quest.Toad.Util.Encryption.Decrypt(encPwd);
                        break;
                     case "Name":
                        ConPars.DBAlias = (String)pi.GetValue(ConMed, null);
                        break;
                     case "HostName":
                        ConPars.DataSource = (String)pi.GetValue(ConMed, null);
                        break;
                     case "WindowsAuthentication":
                        ConPars.WinAuth = (bool)pi.GetValue(ConMed, null);
                        break;
                     case "Database":
                        ConPars.CurrentDB = (String)pi.GetValue(ConMed, null);
                        break;
                     case "ExtraParameters":
                        // Only the DefaultSchema entry of the extra-parameter dictionary is used.
                        // Without that key, CurrentSchema keeps its initial value.
                        Dictionary<String, String> dictionaryConPars = (Dictionary<String, String>)pi.GetValue(ConMed, null);
                        const string defSchemaKey = "DefaultSchema";
                        if (dictionaryConPars.ContainsKey(defSchemaKey))
                        {
                           ConPars.CurrentSchema = dictionaryConPars[defSchemaKey];
                        }
                        break;
                  }
               }
            }

            // This is null when GetClassInstance could not load the provider.
            return ConPars;
         }
      }

      /// <summary>
      /// Maps an Oracle mediator. The connection type decides whether HostName or Sid is treated as
      /// CurrentSchema.
      /// </summary>
      public class ConnectParamsForOracle : ConnectParamsFromConnectMediator
      {
         public override ConnectParams CreateConnectParams(IConnectMediator ConMed)
         {
            ConnectParams ConPars = null;

            object classInstance = GetClassInstance(@"\..\Oracle\ToadOracleProvider.dll",
                "Quest.Toad.Oracle.OracleConnectMediator");

            if (classInstance != null)
            {
               Type type = classInstance.GetType();
               ConPars = new ConnectParams();
               ConPars.ConnectMediator = ConMed.Name;

               PropertyInfo[] piArr = type.GetProperties();

               // This separate first pass fixes ConnectByDBAlias before the main loop. The
               // HostName and Sid cases below test that flag, and GetProperties gives no
               // guaranteed order, so reading it in the same loop could test it before it is set.
               foreach (PropertyInfo pi in piArr)
               {
                  if (pi.Name == "ConnectionType")
                  {
                     // Only the exact text "Direct" selects a direct connection. Any other
                     // ConnectionType value, such as a TNS-style alias, sets ConnectByDBAlias to
                     // true.
                     if (pi.GetValue(ConMed, null).ToString() == "Direct")
                     {
                        ConPars.ConnectByDBAlias = false;
                        break;
                     }
                     else
                     {
                        ConPars.ConnectByDBAlias = true;
                        break;
                     }
                  }
               }

               foreach (PropertyInfo pi in piArr)
               {
                  switch (pi.Name)
                  {
                     case "ConnectionMode":
                        // ConnectionMode is kept as its ToString text in Security rather than as a
                        // typed value.
                        ConPars.Security = pi.GetValue(ConMed, null).ToString();
                        break;
                     case "UserName":
                        ConPars.Login = (String)pi.GetValue(ConMed, null);
                        break;
                     case "Password":
                        {
                           string encPwd = (String)pi.GetValue(ConMed, null);
                           ConPars.Password = Quest.Toad.Util.Encryption.Decrypt(encPwd);
                        }
                        break;
                     case "Name":
                        ConPars.DBAlias = (String)pi.GetValue(ConMed, null);
                        break;
                     case "Database":
                        ConPars.CurrentDB = (String)pi.GetValue(ConMed, null);
                        // An empty database name is replaced by "Default". A null one is kept,
                        // since it does not equal String.Empty.
                        if (ConPars.CurrentDB == String.Empty)
                           ConPars.CurrentDB = "Default";
                        break;
                     case "HostName":
                        // In alias mode the HostName value also becomes CurrentSchema, and it is
                        // always copied to DataSource.
                        if (ConPars.ConnectByDBAlias)
                           ConPars.CurrentSchema = (String)pi.GetValue(ConMed, null);

                        ConPars.DataSource = (String)pi.GetValue(ConMed, null);
                        break;
                     case "Port":
                        ConPars.Port = pi.GetValue(ConMed, null).ToString();
                        break;
                     case "Sid":
                        // In direct mode the Sid becomes CurrentSchema instead.
                        if (!(ConPars.ConnectByDBAlias))
                           ConPars.CurrentSchema = (String)pi.GetValue(ConMed, null);

                        break;
                     case "Home":
                        ConPars.OracleHome = (String)pi.GetValue(ConMed, null);
                        break;
                     case "WindowsAuthentication":
                        ConPars.WinAuth = (bool)pi.GetValue(ConMed, null);
                        break;
                     case "ExtraParameters":
                        Dictionary<String, String> dictionaryConPars = (Dictionary<String, String>)pi.GetValue(ConMed, null);
                        const string defSchemaKey = "DefaultSchema";
                        // A DefaultSchema entry also writes CurrentSchema, so the HostName or Sid
                        // case and this one compete. Whichever property the loop reaches later
                        // decides the final schema.
                        if (dictionaryConPars.ContainsKey(defSchemaKey))
                        {
                           ConPars.CurrentSchema = dictionaryConPars[defSchemaKey];
                        }
                        break;
                  }
               }
            }

            return ConPars;
         }
      }

      /// <summary>
      /// Maps a MySQL mediator. The connection protocol decides which set of tunnel or proxy
      /// properties fills the shared Supply* fields.
      /// </summary>
      public class ConnectParamsForMySQL : ConnectParamsFromConnectMediator
      {
         public override ConnectParams CreateConnectParams(IConnectMediator ConMed)
         {
            ConnectParams ConPars = null;

            object classInstance = GetClassInstance("\\..\\MySQL\\ToadMySQLProvider.dll", 
            "Quest.Toad.MySQL.MySqlConnectMediator");

            if (classInstance != null)
            {
               Type type = classInstance.GetType();
               ConPars = new ConnectParams();
               ConPars.ConnectMediator = ConMed.Name;

               PropertyInfo[] piArr = type.GetProperties();

               // The first pass reads Protocol before anything else. Every SSH, SSL and HTTP case
               // in the second loop compares against it, and property order is not guaranteed.
               foreach (PropertyInfo pi in piArr)
               {
                  switch (pi.Name)
                  {
                     case "Protocol":
                        ConPars.Protocol = pi.GetValue(ConMed, null).ToString();
                        break;
                  }
               }

               foreach (PropertyInfo pi in piArr)
               {
                  switch (pi.Name)
                  {
                     case "UserName":
                        ConPars.Login = (String)pi.GetValue(ConMed, null);
                        break;
                     case "Password":
                        {
                           string encPwd = (String)pi.GetValue(ConMed, null);
                           ConPars.Password = Quest.Toad.Util.Encryption.Decrypt(encPwd);
                        }
                        break;
                     case "Name":
                        ConPars.DBAlias = (String)pi.GetValue(ConMed, null);
                        break;
                     case "Database":
                        ConPars.CurrentDB = (String)pi.GetValue(ConMed, null);
                        break;
                     case "HostName":
                        ConPars.DataSource = (String)pi.GetValue(ConMed, null);
                        break;
                     case "Port":
                        ConPars.Port = pi.GetValue(ConMed, null).ToString();
                        break;
                     case "SshHost":
                        // Protocol is compared case-insensitively by upper-casing it first. For
                        // "ssh", the SSH host, user, port and password go into SupplyHostname,
                        // SupplyLogin, SupplyPort and SupplyPassword.
                        if (ConPars.Protocol.ToUpperInvariant().CompareTo("SSH") == 0)
                           ConPars.SupplyHostname = pi.GetValue(ConMed, null).ToString();
                        break;
                     case "SshUser":
                        if (ConPars.Protocol.ToUpperInvariant().CompareTo("SSH") == 0)
                           ConPars.SupplyLogin = pi.GetValue(ConMed, null).ToString();
                        break;
                     case "SshPort":
                        if (ConPars.Protocol.ToUpperInvariant().CompareTo("SSH") == 0)
                           ConPars.SupplyPort = pi.GetValue(ConMed, null).ToString();
                        break;
                     case "SshPassword":
                        if (ConPars.Protocol.ToUpperInvariant().CompareTo("SSH") == 0)
                        {
                           // The SSH password is copied as read, without the Decrypt call used for
                           // the main Password.
                           string strConMed_SshPassword = ((string)pi.GetValue(ConMed, null));
                           ConPars.SupplyPassword = strConMed_SshPassword;
                        }
                        break;
                     // For SSL the same Supply* fields are reused with other meanings. The CA
                     // certificate goes into SupplyHostname, the certificate into SupplyLogin and
                     // the key into SupplyPassword.
                     case "SslCaCert":
                        if (ConPars.Protocol.ToUpperInvariant().CompareTo("SSL") == 0)
                           ConPars.SupplyHostname = pi.GetValue(ConMed, null).ToString();
                        break;
                     case "SslCert":
                        if (ConPars.Protocol.ToUpperInvariant().CompareTo("SSL") == 0)
                           ConPars.SupplyLogin = pi.GetValue(ConMed, null).ToString();
                        break;
                     case "SslKey":
                        if (ConPars.Protocol.ToUpperInvariant().CompareTo("SSL") == 0)
                           ConPars.SupplyPassword = pi.GetValue(ConMed, null).ToString();
                        break;
                     case "HttpProxyHost":
                        // For HTTP the proxy host, user, password and port fill the Supply*
                        // fields. The proxy password, like the SSH one, is not decrypted.
                        if (ConPars.Protocol.ToUpperInvariant().CompareTo("HTTP") == 0)
                           ConPars.SupplyHostname = pi.GetValue(ConMed, null).ToString();
                        break;
                     case "HttpProxyUser":
                        if (ConPars.Protocol.ToUpperInvariant().CompareTo("HTTP") == 0)
                           ConPars.SupplyLogin = pi.GetValue(ConMed, null).ToString();
                        break;
                     case "HttpProxyPassword":
                        if (ConPars.Protocol.ToUpperInvariant().CompareTo("HTTP") == 0)
                        {
                           string strConMed_HttpProxyPassword = ((string)pi.GetValue(ConMed, null));
                           ConPars.SupplyPassword = strConMed_HttpProxyPassword;
                        }
                        break;
                     case "HttpProxyPort":
                        if (ConPars.Protocol.ToUpperInvariant().CompareTo("HTTP") == 0)
                           ConPars.SupplyPort = pi.GetValue(ConMed, null).ToString();
                        break;
                     case "ExtraParameters":
                        Dictionary<String, String> dictionaryConPars = (Dictionary<String, String>)pi.GetValue(ConMed, null);
                        const string defSchemaKey = "DefaultSchema";
                        if (dictionaryConPars.ContainsKey(defSchemaKey))
                        {
                           ConPars.CurrentSchema = dictionaryConPars[defSchemaKey];
                        }
                        break;
                  }
               }
            }

            return ConPars;
         }
      }

      /// <summary>
      /// Maps a DB2 mediator. Note that its Database property lands in DataSource, not CurrentDB.
      /// </summary>
      public class ConnectParamsForDB2 : ConnectParamsFromConnectMediator
      {
         public override ConnectParams CreateConnectParams(IConnectMediator ConMed)
         {
            ConnectParams ConPars = null;

            object classInstance = GetClassInstance("\\..\\DB2\\ToadDB2Provider.dll",
                   "Quest.Toad.ConnectionManager.DB2ConnectMediator");

            if (classInstance != null)
            {
               Type type = classInstance.GetType();
               ConPars = new ConnectParams();
               ConPars.ConnectMediator = ConMed.Name;

               PropertyInfo[] piArr = type.GetProperties();

               // WindowsAuthentication is read in its own pass, and the loop stops at the first
               // match. It is therefore set before the credential cases run, whatever the property
               // order.
               foreach (PropertyInfo pi in piArr)
               {
                  if (pi.Name == "WindowsAuthentication")
                  {
                     ConPars.WinAuth = (bool)pi.GetValue(ConMed, null);
                     break;
                  }
               }
               foreach (PropertyInfo pi in piArr)
               {
                  switch (pi.Name)
                  {
                     case "UserName":
                        ConPars.Login = (String)pi.GetValue(ConMed, null);
                        break;
                     case "Password":
                        {
                           string encPwd = (String)pi.GetValue(ConMed, null);
                           ConPars.Password = Quest.Toad.Util.Encryption.Decrypt(encPwd);
                        }
                        break;
                     case "Name":
                        ConPars.DBAlias = (String)pi.GetValue(ConMed, null);
                        break;
                     case "Database":
                        ConPars.DataSource = (String)pi.GetValue(ConMed, null);
                        break;
                     case "Port":
                        // Port is cast directly to string here, whereas the other providers call
                        // ToString. The property value must already be a string or null.
                        ConPars.Port = (string)pi.GetValue(ConMed, null);
                        break;

                     case "ExtraParameters":
                        Dictionary<String, String> dictionaryConPars = (Dictionary<String, String>)pi.GetValue(ConMed, null);
                        const string defSchemaKey = "DefaultSchema";
                        if (dictionaryConPars.ContainsKey(defSchemaKey))
                        {
                           ConPars.CurrentSchema = dictionaryConPars[defSchemaKey];
                        }
                        break;
                  }
               }
            }

            return ConPars;
         }
      }

      /// <summary>
      /// Maps an Excel mediator. It is loaded from the ODBC provider assembly, and only two
      /// properties are used.
      /// </summary>
      public class ConnectParamsForExcel : ConnectParamsFromConnectMediator
      {
         public override ConnectParams CreateConnectParams(IConnectMediator ConMed)
         {
            ConnectParams ConPars = null;

            object classInstance = GetClassInstance(@"\..\Odbc\ToadOdbcProvider.dll",
                "Quest.Toad.Excel.ExcelConnectMediator");

            if (classInstance != null)
            {
               Type type = classInstance.GetType();
               ConPars = new ConnectParams();
               ConPars.ConnectMediator = ConMed.Name;

               PropertyInfo[] piArr = type.GetProperties();

               foreach (PropertyInfo pi in piArr)
               {
                  switch (pi.Name)
                  {
                     // The long description serves as both DataSource and DBAlias.
                     case "DescriptionLong":
                        ConPars.DataSource = (String)pi.GetValue(ConMed, null);
                        ConPars.DBAlias = ConPars.DataSource;
                        break;
                     case "DataSourceName":
                        ConPars.CurrentSchema = (String)pi.GetValue(ConMed, null);
                        break;
                  }
               }
            }

            return ConPars;
         }
      }

      /// <summary>
      /// Maps a generic ODBC mediator. It falls back to a driver name and a raw connection string
      /// when no data source name is used.
      /// </summary>
      public class ConnectParamsForODBC : ConnectParamsFromConnectMediator
      {
         public override ConnectParams CreateConnectParams(IConnectMediator ConMed)
         {
            ConnectParams ConPars = null;

            object classInstance = GetClassInstance(@"\..\Odbc\ToadOdbcProvider.dll",
                "Quest.Toad.Odbc.OdbcConnectMediator");

            if (classInstance != null)
            {
               Type type = classInstance.GetType();
               ConPars = new ConnectParams();
               ConPars.ConnectMediator = ConMed.Name;

               PropertyInfo[] piArr = type.GetProperties();

               // Both values are only collected in the loop and acted on after it, so the result
               // does not depend on property order.
               string sDriverName = null;
               bool bUsesDataSourceName = false;
               foreach (PropertyInfo pi in piArr)
               {
                  switch (pi.Name)
                  {
                     case "Name":
                        ConPars.DBAlias = (String)pi.GetValue(ConMed, null);
                        break;                     
                     // TrueUserName, not UserName, supplies the login for ODBC.
                     case "TrueUserName":
                        ConPars.Login = (String)pi.GetValue(ConMed, null);
                        break;
                     case "Password":
                        {
                           string encPwd = (String)pi.GetValue(ConMed, null);
                           ConPars.Password = Quest.Toad.Util.Encryption.Decrypt(encPwd);
                        }
                        break;
                     case "Database":
                        ConPars.CurrentDB = (String)pi.GetValue(ConMed, null);
                        // For a workbook path the text from the last dot onward is removed. For
                        // example, "Book1.xlsx" becomes "Book1". A name without ".xls" in it is
                        // left as is.
                        if (!string.IsNullOrEmpty(ConPars.CurrentDB)
                           && ((ConPars.CurrentDB.IndexOf(".xls") != -1) || (ConPars.CurrentDB.IndexOf(".xlsx") != -1)))
                           ConPars.CurrentDB = ConPars.CurrentDB.Substring(0, ConPars.CurrentDB.LastIndexOf('.'));

                        break;
                     case "DataSourceName":
                        ConPars.DataSource = (String)pi.GetValue(ConMed, null);
                        break;
                     case "UsesDataSourceName":
                        bUsesDataSourceName = (bool)pi.GetValue(ConMed, null);
                        break;
                     case "Driver":
                        sDriverName = (string)pi.GetValue(ConMed, null);
                        break;
                  }
               }

               // Without a DSN, the driver name replaces any DataSourceName value copied in the
               // loop. The extra-parameter string is stored in CurrentSchema.
               if (!bUsesDataSourceName)
               {
                  // GetExtraConnectionParameters is looked up on the provider type and invoked on
                  // ConMed with no arguments. Its string result is used unchanged.
                  MethodInfo getCustomDataMI = type.GetMethod("GetExtraConnectionParameters");
                  string connectionString = (string)getCustomDataMI.Invoke(ConMed, null);
                  ConPars.CurrentSchema = connectionString;
                  ConPars.DataSource = sDriverName;
               }
            }

            return ConPars;
         }
      }

      /// <summary>
      /// Maps a Sybase mediator. The SSL certificate path is carried in SupplyHostname, and
      /// CharSet, Engine and BroadcastOption are copied as text.
      /// </summary>
      public class ConnectParamsForSybase : ConnectParamsFromConnectMediator
      {
         public override ConnectParams CreateConnectParams(IConnectMediator ConMed)
         {
            ConnectParams ConPars = null;

            object classInstance = GetClassInstance("\\..\\Sybase\\ToadSybaseProvider.dll", 
                "Quest.Toad.Sybase.SybaseConnectMediator");

            if (classInstance != null)
            {
               Type type = classInstance.GetType();
               ConPars = new ConnectParams();
               ConPars.ConnectMediator = ConMed.Name;

               PropertyInfo[] piArr = type.GetProperties();

               foreach (PropertyInfo pi in piArr)
               {
                  switch (pi.Name)
                  {
                     case "Name":
                        ConPars.DBAlias = (String)pi.GetValue(ConMed, null);
                        break;
                     case "Server":
                        ConPars.DataSource = (String)pi.GetValue(ConMed, null);
                        break;
                     case "Port":
                        ConPars.Port = pi.GetValue(ConMed, null).ToString();
                        break;
                     case "Database":
                        ConPars.CurrentDB = (String)pi.GetValue(ConMed, null);
                        break;
                     case "UserName":
                        ConPars.Login = (String)pi.GetValue(ConMed, null);
                        break;
                     case "Password":
                        {
                           string encPwd = (String)pi.GetValue(ConMed, null);
                           ConPars.Password = Quest.Toad.Util.Encryption.Decrypt(encPwd);
                        }
                        break;
                     case "SSLCertificatePath":
                        ConPars.SupplyHostname = (String)pi.GetValue(ConMed, null);
                        break;
                     case "CharSet":
                        ConPars.CharSet = (String)pi.GetValue(ConMed, null);
                        break;
                     case "Engine":
                        ConPars.Engine = (String)pi.GetValue(ConMed, null);
                        break;
                     case "BroadcastOption":
                        ConPars.BroadcastOption = pi.GetValue(ConMed, null).ToString();
                        break;
                  }
               }
            }

            return ConPars;
         }
      }
      /// <summary>
      /// Maps a Teradata mediator, including timeout, session character set and session mode.
      /// </summary>
      public class ConnectParamsForTeraData : ConnectParamsFromConnectMediator
      {
         public override ConnectParams CreateConnectParams(IConnectMediator ConMed)
         {
            ConnectParams ConPars = null;

            object classInstance = GetClassInstance("\\..\\TeraData\\ToadTeraDataProvider.dll", 
               "Quest.Toad.Teradata.TeradataConnectMediator");

            if (classInstance != null)
            {
               Type type = classInstance.GetType();
               ConPars = new ConnectParams();
               ConPars.ConnectMediator = ConMed.Name;

               PropertyInfo[] piArr = type.GetProperties();
               foreach (PropertyInfo pi in piArr)
               {
                  switch (pi.Name)
                  {
                     case "Name":
                        ConPars.DBAlias = (String)pi.GetValue(ConMed, null);
                        break;
                     case "HostName":
                        ConPars.DataSource = (String)pi.GetValue(ConMed, null);
                        break;
                     case "PortNumber":
                        ConPars.Port = pi.GetValue(ConMed, null).ToString();
                        break;
                     case "Database":
                        ConPars.CurrentDB = (String)pi.GetValue(ConMed, null);
                        break;
                     case "UserName":
                        ConPars.Login = (String)pi.GetValue(ConMed, null);
                        break;
                     case "Password":
                        {
                           string encPwd = (String)pi.GetValue(ConMed, null);
                           ConPars.Password = Quest.Toad.Util.Encryption.Decrypt(encPwd);
                        }
                        break;
                     case "ConnectionTimeout":
                        // ConnectionTimeout is unboxed as int, so the property must hold an int.
                        ConPars.TimeOut = ((int)pi.GetValue(ConMed, null));
                        break;
                     case "SessionCharacterSet":
                        ConPars.CharSet = (String)pi.GetValue(ConMed, null);
                        break;
                     case "SessionMode":
                        // SessionMode's text must equal a ServerType member name, or Enum.Parse
                        // throws. When the parameters are built through
                        // CreateConnectParamsFromConnectMediator, that method then overwrites
                        // ServerType with the matched enum value.
                        ConPars.ServerType = (ServerType)Enum.Parse(typeof(ServerType), pi.GetValue(ConMed, null).ToString());
                        break;
                  }
               }
            }

            return ConPars;
         }
      }

      /// <summary>
      /// Gets the server information.
      /// </summary>
      /// <param name="type">The type.</param>
      /// <returns>ServerInfoAttribute</returns>
      public static ServerInfoAttribute GetServerInfo(ServerType type)
      {
         // The attribute sits on the enum member's static field, found by the member name. A value
         // with no defined member gives a null name, and GetField then throws. A member without
         // the attribute yields null.
         string t = Enum.GetName(typeof(ServerType), type);
         FieldInfo fi = type.GetType().GetField(t);
         return (ServerInfoAttribute)Attribute.GetCustomAttribute(fi, typeof(ServerInfoAttribute));
      }
      
      /// <summary>
      /// Factory method to create various server implementations
      /// </summary>
      /// <param name="type">The type.</param>
      /// <returns>Server</returns>
      public static Server CreateServer(ServerType type)
      {
         // Loads "<folder of this assembly>\<AssemblyName>.dll" and instantiates
         // "<AssemblyName>.<ServerClassName>". The server class's namespace must therefore equal
         // its assembly name.
         ServerInfoAttribute attr = GetServerInfo(type);

         Assembly assembly = Assembly.GetExecutingAssembly();
         string path = Path.GetDirectoryName(assembly.Location) + '\\' + attr.AssemblyName;
         path += ".dll";
         // Unlike GetClassInstance, a missing or unloadable assembly here is not caught, so the
         // exception reaches the caller.
         Assembly classAssembly = Assembly.LoadFrom(path);

         // If the type name is not found, CreateInstance returns null and this method returns
         // null.
         Server instance = (Server)(classAssembly.CreateInstance(attr.AssemblyName + "." + attr.ServerClassName));

         return (instance);
      }

      /// <summary>
      /// Loads an assembly from a path relative to this assembly's folder and creates the named
      /// class with its default constructor. Any failure while loading or constructing is swallowed
      /// and turned into null.
      /// </summary>
      private static object GetClassInstance(string assembly, string classname)
      {
         int n_assembly = -1;
         try
         {
            Assembly execAssembly = Assembly.GetExecutingAssembly();
            // The last '\' or '/' separates the folder from the file name. The relative path,
            // which begins with a separator, is appended to the folder.
            n_assembly = execAssembly.Location.LastIndexOfAny(new[] { '\\', '/' });
            string sLocation = execAssembly.Location.Substring(0, n_assembly);
            Assembly classAssembly = Assembly.LoadFrom(sLocation + assembly);
            object classInstance = classAssembly.CreateInstance(classname);
            return classInstance;
         }
         catch
         { }

         return null;
      }

      /// <summary>
      /// Walks every ServerType member and returns parameters from the first one whose attribute's
      /// ToadProviderName equals the mediator's ProviderType. The result is null when none matches.
      /// </summary>
      public static ConnectParams CreateConnectParamsFromConnectMediator(IConnectMediator conMed)
      {
         ConnectParams conPars = null;
         Array values = Enum.GetValues(typeof (ServerType));
         // Checking uniqueness first guarantees that at most one member can match, so stopping at
         // the first match cannot pick the wrong server type.
         EnsureAllServerTypesAreAssociatedWithUniqueToadProviderTypes(values);
         foreach (ServerType serverType in values)
         {
            ServerInfoAttribute serverInfo = GetServerInfo(serverType);
            if (serverInfo.ToadProviderName == conMed.ProviderType)
            {
               conPars = serverInfo.CreateConnectParamsFromMediator(conMed);
               // The matched enum value is written last and replaces any ServerType the
               // attribute's builder set.
               conPars.ServerType = serverType;
               break;
            }
         }
         return conPars;
      }

      /// <summary>
      /// Each server type is associated with a unique toad provider type. This method 
      /// checks that this contraint is valid - and if it isn't then it raises an exception.
      /// The method 'CreateConnectParamsFromConnectMediator' above - relies on this method to
      /// enforce it's preconditions.
      /// </summary>
      /// <param name="serverTypes">The server types (are passed into this routine as an array to
      /// save thrashing when this routine is called a lot.</param>
      private static void EnsureAllServerTypesAreAssociatedWithUniqueToadProviderTypes(Array serverTypes)
      {
         // A name seen twice raises an exception whose message comes from the
         // ToadProviderNameNotUniqueError resource, formatted with that name.
         HashSet<string> toadProviderTypes = new HashSet<string>();
         foreach (ServerType serverType in serverTypes)
         {
            ServerInfoAttribute serverInfo = GetServerInfo(serverType);
            if (toadProviderTypes.Contains(serverInfo.ToadProviderName))
            {
               throw new Exception(
                  string.Format(ResStrHelper.GetResString("ToadProviderNameNotUniqueError"), serverInfo.ToadProviderName)                  
                  );
            }
            // Empty or null provider names are never recorded. Any number of server types may
            // therefore leave the provider name unset without failing the check.
            if (!string.IsNullOrEmpty(serverInfo.ToadProviderName))
            {
               toadProviderTypes.Add(serverInfo.ToadProviderName);
            }
         }
      }

      /// <summary>
      /// Creates a Toad Connection based on a server that was created by the factory.
      /// </summary>
      /// <param name="server">The server.</param>
      /// <returns></returns>
      public static Connection CreateToadConnectionByServer(Server server)
      {
         // Opens a Toad connection for the server's mediator while connection-document creation is
         // switched off.
         Connection conn = null;
         IConnectMediator cm = GetConnectMediatorByServer(server);

         // The setting is captured before the try. The finally block restores it even when
         // GetConnection throws.
         bool docsPreference = Global.CreateConnectionDocumentsEnabled;
         try
         {
            bool preference = Global.CreateConnectionDocumentsEnabled;
            Global.CreateConnectionDocumentsEnabled = false;
            conn = ConnectionFacade.GetConnection((ConnectMediator)cm, true);
            Global.CreateConnectionDocumentsEnabled = preference;
         }
         finally
         {
            Global.CreateConnectionDocumentsEnabled = docsPreference;
         }
               
         return conn;
      }

      /// <summary>
      /// Gets the connect mediator by server.
      /// </summary>
      /// <param name="server">The server.</param>
      /// <returns>IConnectMediator</returns>
      public static IConnectMediator GetConnectMediatorByServer(Server server)
      {
         // This reverses CreateConnectParams. It matches a registered mediator whose Name equals
         // the stored ConnectMediator and whose ProviderType equals the server type's provider
         // name. The result is null when no mediator matches.
         ServerInfoAttribute info = GetServerInfo(server.Connection.Parameters.ServerType);
         foreach (IConnectMediator con_mediator in Quest.Toad.Plugin.Plugin.AvailableConnections)
         {
            // Both tests use culture-sensitive String.CompareTo. Requiring both means two
            // mediators with the same name but different providers are not confused.
            if ((con_mediator.Name.CompareTo(server.Connection.Parameters.ConnectMediator) == 0)
               && (con_mediator.ProviderType.CompareTo(info.ToadProviderName) == 0))
               return (con_mediator);
         }
         return (null);
      }

      /// <summary>
      /// Gets whether the connection is read-only.
      /// </summary>
      /// <param name="server">The server.</param>
      public static bool IsConnectionReadOnly(Server server)
      {
         // Returns false when the mediator cannot be found or no connection object can be made.
         bool isConnReadOnly = false;
         ConnectMediator cm = (ConnectMediator)GetConnectMediatorByServer(server);
         if (cm == null)
         {
            // A missing mediator only triggers a debug assertion; release builds fall through and
            // return false.
            Debug.Assert(false, string.Format("Could not find ConnectMediator '{0}'", server.Connection.Parameters.ConnectMediator));
         }
         else
         {

            // An open connection for this mediator is reused when one exists. Otherwise a
            // temporary connection object is created just to read its capabilities and is then
            // disposed.
            Connection conn = ConnectionHierarchy.FindFirstConnection(cm);
            if (conn != null)
            {
               isConnReadOnly = conn.Capabilities.ReadOnly;
            }
            else
            {
               conn = Provider.CreateConnectionObject(cm);
               isConnReadOnly = conn != null ? conn.Capabilities.ReadOnly : false;
               if (conn != null)
                  conn.Dispose();
            }
         }
         return isConnReadOnly;
      }
   }
}
