using System.Collections.Generic;
using System.IO;
using System.Xml;
using Quest.Toad.FTP;

namespace Quest.Toad
{
	/// <summary>
	/// The FTP connections open in the program: opens a saved connection (the XML of an
	/// FTPConnection element of FTPConnections.xml, as SelectConnection or a project's .tfc file
	/// gives it), in the background, and keeps track of those connected.
	/// </summary>
	public static class FTPHub
	{
		private static readonly List<ToadFTPConnection> connections = new List<ToadFTPConnection>();

		/// <summary>The connections open now.</summary>
		public static ToadFTPConnection[] Connections
		{
			get
			{
				lock (connections)
					return connections.ToArray();
			}
		}

		public static ToadFTPConnection OpenFTPDocument(string connectionXml)
		{
			return OpenFTPDocument(connectionXml, null);
		}

		/// <summary>
		/// Connects with the saved settings; a file given is uploaded (to the connection's default
		/// remote directory) once connected.
		/// </summary>
		public static ToadFTPConnection OpenFTPDocument(string connectionXml, string file)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(connectionXml);
			ToadFTPConnection connection = new ToadFTPConnection();
			using (XmlReader reader = new XmlNodeReader(doc.DocumentElement))
				connection.ReadXml(reader);
			XmlAttribute name = doc.DocumentElement.Attributes["ConnectionName"];
			if (name != null)
				connection.ConnectionName = XmlConvert.DecodeName(name.Value);
			if (!string.IsNullOrEmpty(file))
			{
				connection.Connected += delegate
				{
					if (!string.IsNullOrEmpty(connection.DefaultRemoteDirectory))
						connection.ChangeWorkingDirectory(connection.DefaultRemoteDirectory);
					connection.BackgroundUploadFile(new FileInfo(file));
				};
			}
			connection.BackgroundConnect();
			return connection;
		}

		/// <summary>Whether an open connection of that name is connected.</summary>
		public static bool IsConnected(string connectionName)
		{
			foreach (ToadFTPConnection connection in Connections)
				if (connection.ConnectionName == connectionName && connection.IsConnected)
					return true;
			return false;
		}

		/// <summary>Closes the open connections of that name.</summary>
		public static void CloseConnection(string connectionName)
		{
			foreach (ToadFTPConnection connection in Connections)
				if (connection.ConnectionName == connectionName)
					connection.BackgroundClose();
		}

		internal static void FTPConnectionOpened(object sender, ToadFTPConnection connection)
		{
			lock (connections)
			{
				if (!connections.Contains(connection))
					connections.Add(connection);
			}
		}

		internal static void FTPConnectionClosed(object sender, ToadFTPConnection connection)
		{
			lock (connections)
				connections.Remove(connection);
		}
	}
}
