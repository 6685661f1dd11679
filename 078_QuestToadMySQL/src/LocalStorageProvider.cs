using System;
using System.IO;
using System.Xml;

using Quest.Toad.ConnectionManager;

namespace Quest.Toad.MySQL
{
    /// <summary>
    /// The "Local Storage" database: the MySQL database that holds the analyst features' working
    /// tables (schema _TOADLS). Where it runs is read from LocalStorage.xml beside this assembly.
    /// Its folder in the connection tree is "Local Storage", beside the MySQL one.
    /// </summary>
    public class LocalStorageProvider : MySQLProvider
    {
        /// <summary>
        /// The options of the bundled database. Its server runs already; the local storage
        /// provider connects on its first use.
        /// </summary>
        public override ConnectMediator ConnectToBundledDatabase(bool connect)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(Path.GetDirectoryName(typeof(LocalStorageProvider).Assembly.Location), "LocalStorage.xml"));
            XmlElement storage = doc.DocumentElement;

            MySqlConnectMediator mediator = new MySqlConnectMediator();
            mediator.HostName = storage.GetAttribute("Host");
            mediator.Port = Int32.Parse(storage.GetAttribute("Port"));
            mediator.UserName = storage.GetAttribute("User");
            mediator.Password = storage.GetAttribute("Password");
            mediator.SavePassword = true;
            return mediator;
        }

        public override string DisplayName
        {
            get { return LOCALSTORAGE; }
        }

        public override Type ConnectMediatorType
        {
            get { return typeof(LocalStorageConnectMediator); }
        }

        public override string Type
        {
            get { return LOCALSTORAGE; }
        }
    }
}
