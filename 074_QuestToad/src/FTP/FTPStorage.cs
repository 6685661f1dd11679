/*
 * Loads and saves the FTP connection tree as FTPConnections.xml in the application data folder.
 * FTPConnections reads the file under a lock and gives null when it is missing or unreadable.
 * WriteToXml turns a tree list into that file and then raises OnSave. GetConnectionData finds an
 * FTPConnection element by encoded ConnectionName under the encoded "FTP Connections" element.
 * UpdateDirectory sets that element's LocalDirectory or ServerDirectory child and saves the whole
 * reloaded document back to the same path.
 */
using System;
using System.Text;
using System.IO;
using System.Xml;
using Quest.Toad.TreeList;
using Quest.Toad.Util;


namespace Quest.Toad.FTP
{
	public static class FTPStorage
	{	
		public enum DirectoryType
		{
			LocalDirectory,
			ServerDirectory
		}
		/// <summary>
		/// Built once when the type is first used, from the application data folder at that moment.
		/// </summary>
		public static readonly FileInfo path = new FileInfo(String.Format("{0}\\FTPConnections.xml",Global.ApplicationDataDirectory));
		public static readonly FileInfo logPath = new FileInfo(String.Format("{0}\\FTPConnection.log",Global.ApplicationDataDirectory));
		static readonly object fileLock = new object();
		public static XmlDocument FTPConnections()
		{
			
			XmlDocument xmlDoc = null;
			lock(fileLock)
			{
				// FileInfo caches Exists after its first read. Without this refresh, a file
				// created or deleted later would be missed.
				path.Refresh();
				if(path.Exists)
				{
					try
					{
						xmlDoc = new XmlDocument();
						// With no resolver, external DTDs and entities are not fetched while
						// loading.
						xmlDoc.XmlResolver = null;
						xmlDoc.Load(path.FullName);
					}
					catch
					{
						// Any load error gives null, the same as a missing file, so callers cannot
						// tell the two cases apart.
						xmlDoc = null;
						
					}
				}
			}
			return xmlDoc;
		}
		
		public static event EventHandler OnSave;
		
		static void InvokeOnSave(EventArgs e)
		{
			// The handler is copied before the null check, so an unsubscribe on another thread
			// cannot leave a null to invoke. The sender is null because the class is static.
			EventHandler handler = OnSave;
			if(handler !=  null)
			{
				handler(null,e);
			}
		}
		
		public static void WriteToXml(ToadTreeList ftpTree)
		{
			TextWriter tw = new StreamWriter(path.FullName);
			XmlWriterSettings settings = new XmlWriterSettings
			{
				CloseOutput = false,
				Encoding = Encoding.UTF8,

				Indent = true
			};
			XmlWriter writer = XmlWriter.Create(tw, settings);
			if(writer != null)
			{
				writer.WriteStartDocument();
				writer.WriteStartElement("FTPConnectionTree");
				writer.WriteAttributeString("Version","1");
				foreach(DevExpress.XtraTreeList.Nodes.TreeListNode node in ftpTree.Nodes)
				{
					NodeToXML(node,writer);
				}
				writer.WriteEndElement();
				writer.Flush();
				tw.Flush();
				writer.Close();
				tw.Close();
				tw.Dispose();
				InvokeOnSave(EventArgs.Empty);
			}
		}
		
		static void NodeToXML(DevExpress.XtraTreeList.Nodes.TreeListNode node, XmlWriter writer)
		{
			// A tagged node writes its Tag text verbatim as raw XML and opens no element, though
			// its children are still written after it. An untagged node becomes an element named
			// by its first column, encoded so "FTP Connections" becomes FTP_x0020_Connections,
			// which wraps its children.
			if(node.Tag != null)
			{
				writer.WriteRaw(node.Tag.ToString());
			}
			else
			{
				writer.WriteStartElement(XmlConvert.EncodeName(node.GetValue(0).ToString()));
			}
			if(node.HasChildren)
			{
				foreach(DevExpress.XtraTreeList.Nodes.TreeListNode n in node.Nodes)
				{
					NodeToXML(n, writer);
				}
			}
			if(node.Tag == null)
				writer.WriteEndElement();
		}
		
		public static XmlNode GetConnectionData(string connectionName)
		{
			XmlDocument xmlDoc = FTPConnections();
			if(xmlDoc != null)
			{
				// Uses the same encoded name that NodeToXML wrote. If that element is absent, root
				// is null and the next line throws.
				XmlElement root = xmlDoc.DocumentElement[XmlConvert.EncodeName("FTP Connections")];
				XmlNodeList connections = root.GetElementsByTagName("FTPConnection");
				foreach(XmlNode node in connections)
				{
					XmlAttribute attr = node.Attributes["ConnectionName"];
					// The stored attribute is matched against the encoded connection name, exactly
					// and case-sensitively. The first match is returned.
					if(attr != null && attr.Value.Equals(XmlConvert.EncodeName(connectionName)))
					{
						return node;
					}
				}
			}
			return null;
		}
		/// <summary>
		/// Updates the ConnectionName node in FTPConnections.xml with the indicated directory 
		/// </summary>
		public static bool UpdateDirectory(string connectionName, string directory, DirectoryType type)
		{
			XmlNode node = GetConnectionData(connectionName);
			if(node != null)
			{
				// The child element is named after the enum value, either LocalDirectory or
				// ServerDirectory.
				XmlElement element = node[type.ToString()];
				if(element != null)
				{
					element.InnerText = directory;
				}
				else
				{
					XmlNode child = node.OwnerDocument.CreateElement(type.ToString());
					child.InnerText =  directory;
					node.AppendChild(child);
				}
				// Each call reloads the file, then overwrites it with the edited document. The
				// save runs outside fileLock.
				node.OwnerDocument.Save(path.FullName);
			}
			return false;
		}
	}
}
