/*
 * Holds the options of one MySQL connection: protocol, ports, compression, the Direct flag, and
 * optional SSH, HTTP proxy and SSL details. Setters for optional text store empty strings as null.
 * The SSH and proxy passwords are kept encrypted in their fields and decrypted only by their
 * getters. GenerateXmlDocument and InitFromXmlDocument persist the options under an Options
 * element, leaving out values that equal their defaults, which loading restores. IsEqualInternal
 * and CopyInternal compare and clone the MySQL-specific fields.
 */
using System;
using System.Xml;
using System.Security.Cryptography;

using Quest.Toad.ConnectionManager;
using Quest.Toad.Exceptions;
using Quest.Toad.Util;

namespace Quest.Toad.MySQL
{
	public class MySqlConnectMediator : ConnectMediator
	{
		/// <summary>
		/// PortDefault, DefaultSSHPort and DefaultProxyPort also decide which values
		/// GenerateXmlDocument leaves out.
		/// </summary>
		public const int PortDefault = 3306;
		public const int PortMinValue = 1;
		public const int PortMaxValue = 65535;
		public const int DefaultSSHPort = 22;
		public const int DefaultProxyPort = 8080;

		private MySqlProtocolType protocol;
		private int port = PortDefault;
		/// <summary>
		/// Zero means unset: it is not written to XML, and loading resets it to 0 when the
		/// attribute is absent.
		/// </summary>
		private int serverPort;
		private bool compress = false;
		private bool direct;
		private string sshHost;
		private string sshUser;
		/// <summary>
		/// Holds the encrypted form. SshPassword decrypts on read, while XML save, load and copy
		/// move this text as is.
		/// </summary>
		private string sshPassword;
		private int sshPort;
		private string sslCaCert;
		private string sslCert;
		private string sslKey;
		private string httpProxyHost;
		private string httpProxyUser;
		private string httpProxyPassword;
		private int httpProxyPort = DefaultProxyPort;

		/// <summary>
		/// Starts as a direct Socket connection on port 3306 with SSH port 22 and Windows
		/// authentication off.
		/// </summary>
		public MySqlConnectMediator() :
			base()
		{
			WindowsAuthentication = false;
			protocol = MySqlProtocolType.Socket;
			direct = true;
			sshPort = MySqlConnectMediator.DefaultSSHPort;
			port = MySqlConnectMediator.PortDefault;
		}

		public override string ProviderType
		{
			get
			{
				return "MySQL";
			}
		}

		public override string DescriptionShort
		{
			get
			{
				// Example: user root, host db, Socket on port 3307 gives root@db:3307; without a
				// user it gives db:3307.
				string name = HostNameCompleteForDisplay;

				if (this.UserName != null && this.UserName.Length > 0)
					name = this.UserName + "@" + name;

				return name;
			}
		}

		public override string DescriptionLong
		{
			get
			{
				string desc = this.DescriptionShort;

				if (Database != null && Database.Length > 0)
					desc = desc + " (" + Database + ")";

				return desc;
			}
		}

		/// <summary>
		/// Port that HostNameCompleteForDisplay leaves off the displayed host; subclasses can
		/// override it.
		/// </summary>
		protected virtual int DisplayPortDefayult
		{
			get
			{
				return PortDefault;
			}
		}

		/// <summary>
		/// Falls back to localhost when HostName is empty. It appends :port only for Socket, SSL
		/// and SSH when the port differs from DisplayPortDefayult; other protocols show the host
		/// alone.
		/// </summary>
		public string HostNameCompleteForDisplay
		{
			get
			{
				string hostName = null;
				if (this.HostName != null && this.HostName.Length > 0)
					hostName = this.HostName;
				else
					hostName = HostNameDefault;

				switch (this.protocol)
				{
					case MySqlProtocolType.Socket:
					case MySqlProtocolType.SSL:
					case MySqlProtocolType.SSH:
						if (port != DisplayPortDefayult)
							hostName = hostName + ":" + port;
						break;
				}
				return hostName;
			}
		}

		/// <summary>
		/// Internal connections take no password; every other protocol does.
		/// </summary>
		public override bool UsesPassword
		{
			get
			{
				return (Protocol != MySqlProtocolType.Internal);
			}
		}

		public override string HostNameDefault
		{
			get
			{
				return "localhost";
			}
		}

		public MySqlProtocolType Protocol
		{
			get
			{
				return protocol;
			}
			set
			{
				protocol = value;
			}
		}

		public virtual int Port
		{
			get
			{
				return port;
			}
			set
			{
				port = value;
			}
		}

		public int ServerPort
		{
			get
			{
				return serverPort;
			}

			set
			{
				serverPort = value;
			}
		}

		public bool Direct
		{
			get
			{
				return direct;
			}
			set
			{
				direct = value;
			}
		}

		public bool Compress
		{
			get
			{
				return compress;
			}
			set
			{
				compress = value;
			}
		}

		public string SshHost
		{
			get
			{
				return sshHost;
			}
			set
			{
				// An empty string is stored as null, so XML save omits it and equality treats it
				// like a value never set.
				if (value != null && value.Length == 0)
					sshHost = null;
				else
					sshHost = value;
			}
		}

		public string SshUser
		{
			get
			{
				return sshUser;
			}
			set
			{
				if (value != null && value.Length == 0)
					sshUser = null;
				else
					sshUser = value;
			}
		}

		/// <summary>
		/// A null field reads as null; otherwise the stored text is decrypted. Setting an empty
		/// string clears the field, and any other value, null included, is passed through Encrypt
		/// before it is kept.
		/// </summary>
		public string SshPassword
		{
			get
			{
				if (sshPassword == null)
					return sshPassword;
				return Quest.Toad.Util.Encryption.Decrypt(sshPassword);
			}
			set
			{
				if (value != null && value.Length == 0)
					sshPassword = null;
				else
					sshPassword = Quest.Toad.Util.Encryption.Encrypt(value);
			}
		}

		public int SshPort
		{
			get
			{
				return sshPort;
			}
			set
			{
				sshPort = value;
			}
		}

		public string SslCaCert
		{
			get
			{
				return sslCaCert;
			}
			set
			{
				if (value != null && value.Length == 0)
					sslCaCert = null;
				else
					sslCaCert = value;
			}
		}

		public string SslCert
		{
			get
			{
				return sslCert;
			}
			set
			{
				if (value != null && value.Length == 0)
					sslCert = null;
				else
					sslCert = value;
			}
		}

		public string SslKey
		{
			get
			{
				return sslKey;
			}
			set
			{
				if (value != null && value.Length == 0)
					sslKey = null;
				else
					sslKey = value;
			}
		}

		public string HttpProxyHost
		{
			get
			{
				return httpProxyHost;
			}
			set
			{
				// Gives the same result as the SSH setters, null for null or empty input, using
				// String.IsNullOrEmpty.
				if (String.IsNullOrEmpty(value))
					httpProxyHost = null;
				else
					httpProxyHost = value;
			}
		}

		public string HttpProxyUser
		{
			get
			{
				return httpProxyUser;
			}
			set
			{
				if (String.IsNullOrEmpty(value))
					httpProxyUser = null;
				else
					httpProxyUser = value;
			}
		}

		public string HttpProxyPassword
		{
			get
			{
				if (httpProxyPassword == null)
					return httpProxyPassword;
				return Quest.Toad.Util.Encryption.Decrypt(httpProxyPassword);
			}
			set
			{
				if (value != null && value.Length == 0)
					httpProxyPassword = null;
				else
					httpProxyPassword = Quest.Toad.Util.Encryption.Encrypt(value);
			}
		}

		public int HttpProxyPort
		{
			get
			{
				return httpProxyPort;
			}
			set
			{
				httpProxyPort = value;
			}
		}

		/// <summary>
		/// After the base conversion, re-encrypts the SSH and proxy passwords from fromDes to
		/// toDes, but only when SavePassword is set. A null toDes discards both passwords instead.
		/// </summary>
		public override void ConvertPassword(SymmetricAlgorithm fromDes, SymmetricAlgorithm toDes)
		{
			base.ConvertPassword(fromDes, toDes);

			if (toDes == null)
			{
				this.sshPassword = null;
				this.httpProxyPassword = null;
				return;
			}

			if (this.SavePassword)
			{
				this.sshPassword = Quest.Toad.Util.Encryption.Encrypt(Quest.Toad.Util.Encryption.Decrypt(this.sshPassword, fromDes), toDes);
				this.httpProxyPassword = Quest.Toad.Util.Encryption.Encrypt(Quest.Toad.Util.Encryption.Decrypt(this.httpProxyPassword, fromDes), toDes);
			}
		}

		protected override bool CanConnectInternal
		{
			get
			{
				// Connecting needs a user name, and a host name for every protocol except
				// Internal, which the provider points at 127.0.0.1.
				if ((Protocol != MySqlProtocolType.Internal && String.IsNullOrEmpty(HostName))
					|| String.IsNullOrEmpty(this.UserName))
				{
					return false;
				}
				else
					return true;
			}
		}

		/// <summary>
		/// Returns Database here; the provider writes this value, not Database, into the connect
		/// string, so an override changes the database actually opened.
		/// </summary>
		public virtual string ActualDatabase
		{
			get
			{
				return Database;
			}
		}

		/// <summary>
		/// Adds an Options element under the base document. Example: a Socket connection on 3306
		/// with nothing else set yields a lone Protocol element with type Socket, and port 3307
		/// adds port 3307. The SSH, HTTP and SSL elements appear only when one of their values
		/// differs from its default, and passwords are written in encrypted form.
		/// </summary>
		protected override XmlDocument GenerateXmlDocument()
		{
			XmlDocument doc = base.GenerateXmlDocument();

			XmlElement options = doc.CreateElement("Options");
			doc.DocumentElement.AppendChild(options);
			XmlElement el;

			el = doc.CreateElement("Protocol");
			options.AppendChild(el);

			XmlUtil.SetAttribute(el, "type", protocol.ToString());
			// For Internal the port left out is InternalPortNumber, not 3306, matching the reset
			// InitFromXmlDocument performs when it reads the type.
			if (protocol == MySqlProtocolType.Internal)
			{
				if (port != MySQLProvider.InternalPortNumber)
					el.SetAttribute("port", port.ToString());
			}
			else if (port != PortDefault)
				el.SetAttribute("port", port.ToString());

			if (serverPort != 0)
				el.SetAttribute("serverport", serverPort.ToString());

			if (compress)
				el.SetAttribute("compress", "yes");

			if (!direct)
				el.SetAttribute("direct", "no");

			if (sshHost != null || sshUser != null || sshPassword != null || sshPort != DefaultSSHPort)
			{
				el = doc.CreateElement("SSH");
				options.AppendChild(el);
				if (sshHost != null)
					el.SetAttribute("host", sshHost);
				if (sshUser != null)
					el.SetAttribute("user", sshUser);
				if (sshPassword != null)
					el.SetAttribute("password", sshPassword);
				if (sshPort != DefaultSSHPort)
					el.SetAttribute("port", sshPort.ToString());
			}

			if (httpProxyHost != null || httpProxyUser != null || httpProxyPassword != null || httpProxyPort != DefaultProxyPort)
			{
				el = doc.CreateElement("HTTP");
				options.AppendChild(el);
				if (httpProxyHost != null)
					el.SetAttribute("host", httpProxyHost);
				if (httpProxyUser != null)
					el.SetAttribute("user", httpProxyUser);
				if (httpProxyPassword != null)
					el.SetAttribute("password", httpProxyPassword);
				if (httpProxyPort != DefaultProxyPort)
					el.SetAttribute("port", httpProxyPort.ToString());
			}

			if (sslCaCert != null || sslCert != null || sslKey != null)
			{
				el = doc.CreateElement("SSL");
				options.AppendChild(el);
				if (sslCaCert != null)
					el.SetAttribute("cacert", sslCaCert);
				if (sslCert != null)
					el.SetAttribute("cert", sslCert);
				if (sslKey != null)
					el.SetAttribute("privatekey", sslKey);
			}

			return doc;
		}

		protected override void InitFromXmlDocument(XmlDocument doc)
		{
			// The order matters: the protocol type is read first and resets the port to that
			// protocol's default, and an explicit port attribute then overrides it. Missing
			// attributes leave their fields untouched, except serverport, which falls back to 0.
			base.InitFromXmlDocument(doc);
			string sPort = null;
			if (XmlUtil.TryGetAttribute(doc, "//Options/Protocol", "type", ref sPort))
			{
				protocol = (MySqlProtocolType)Enum.Parse(typeof(MySqlProtocolType), sPort, true);
				if (protocol == MySqlProtocolType.Internal)
					port = MySQLProvider.InternalPortNumber;
				else
					port = PortDefault;
			}

			// sPort is reused as the buffer for each attribute. A value that fails Int32.TryParse
			// sets its target to 0.
			if (XmlUtil.TryGetAttribute(doc, "//Options/Protocol", "serverport", ref sPort))
				Int32.TryParse(sPort, out serverPort);
			else
				serverPort = 0;

			// Without a port attribute, a Socket connection also accepts a value attribute as its
			// port.
			if (XmlUtil.TryGetAttribute(doc, "//Options/Protocol", "port", ref sPort))
				Int32.TryParse(sPort, out port);
			else if (protocol == MySqlProtocolType.Socket && XmlUtil.TryGetAttribute(doc, "//Options/Protocol", "value", ref sPort))
				Int32.TryParse(sPort, out port);

			// compress and direct are only switched away from their defaults here; an absent
			// attribute keeps the current value.
			if (XmlUtil.TryGetAttribute(doc, "//Options/Protocol", "compress", ref sPort) && sPort == "yes")
				compress = true;

			if (XmlUtil.TryGetAttribute(doc, "//Options/Protocol", "direct", ref sPort) && sPort == "no")
				direct = false;

			// Fields are filled directly, bypassing the setters, so stored passwords stay
			// encrypted and are not encrypted twice.
			XmlUtil.TryGetAttribute(doc, "//Options/SSH", "host", ref sshHost);
			XmlUtil.TryGetAttribute(doc, "//Options/SSH", "user", ref sshUser);
			XmlUtil.TryGetAttribute(doc, "//Options/SSH", "password", ref sshPassword);
			if (XmlUtil.TryGetAttribute(doc, "//Options/SSH", "port", ref sPort))
				Int32.TryParse(sPort, out sshPort);

			XmlUtil.TryGetAttribute(doc, "//Options/SSL", "cacert", ref sslCaCert);
			XmlUtil.TryGetAttribute(doc, "//Options/SSL", "cert", ref sslCert);
			XmlUtil.TryGetAttribute(doc, "//Options/SSL", "privatekey", ref sslKey);

			XmlUtil.TryGetAttribute(doc, "//Options/HTTP", "host", ref httpProxyHost);
			XmlUtil.TryGetAttribute(doc, "//Options/HTTP", "user", ref httpProxyUser);
			XmlUtil.TryGetAttribute(doc, "//Options/HTTP", "password", ref httpProxyPassword);
			if (XmlUtil.TryGetAttribute(doc, "//Options/HTTP", "port", ref sPort))
				Int32.TryParse(sPort, out httpProxyPort);
		}

		protected override bool IsEqualInternal(ConnectMediator mediator)
		{
			// Protocol must match first. For Internal the port and server port are ignored;
			// otherwise both must match. Host names go through Global.CompareStrings, while other
			// strings use ==. The proxy password is compared in its encrypted form, and compress,
			// direct and the SSH password are not compared.
			bool isEqual = false;
			MySqlConnectMediator my = mediator as MySqlConnectMediator;
			if (my.Protocol == this.Protocol)
			{
				if (my.Protocol == MySqlProtocolType.Internal ||
					(my.Port == this.Port &&
						my.ServerPort == this.ServerPort))
				{
					if (my.Database == this.Database &&
						Global.CompareStrings(my.HostName, this.HostName) &&
						my.UserName == this.UserName &&
						my.sshPort == this.sshPort &&
						my.sshHost == this.sshHost &&
						my.sshUser == this.sshUser &&
						my.sslCaCert == this.sslCaCert &&
						my.sslCert == this.sslCert &&
						my.sslKey == this.sslKey &&
						my.httpProxyPort == this.httpProxyPort &&
						my.httpProxyUser == this.httpProxyUser &&
						my.httpProxyPassword == this.httpProxyPassword &&
						my.httpProxyHost == this.httpProxyHost)
					{
						isEqual = true;
					}
				}
			}
			return isEqual;
		}

		protected override void CopyInternal(ConnectMediator source)
		{
			// Copies the fields directly, so encrypted passwords move across without being
			// decrypted.
			MySqlConnectMediator my = source as MySqlConnectMediator;
			this.protocol = my.protocol;
			this.port = my.port;
			this.compress = my.compress;
			this.direct = my.direct;
			this.sshHost = my.sshHost;
			this.sshUser = my.sshUser;
			this.sshPassword = my.sshPassword;
			this.sshPort = my.sshPort;
			this.sslCaCert = my.sslCaCert;
			this.sslCert = my.sslCert;
			this.sslKey = my.sslKey;
			this.httpProxyPort = my.httpProxyPort;
			this.httpProxyHost = my.httpProxyHost;
			this.httpProxyUser = my.httpProxyUser;
			this.httpProxyPassword = my.httpProxyPassword;
			this.ServerPort = my.ServerPort;
		}
	}
}
