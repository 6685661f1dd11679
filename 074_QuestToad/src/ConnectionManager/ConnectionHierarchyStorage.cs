/*
 * Reads and writes the connection tree as an XML file, with one shared instance. Load picks a file
 * and parses it into a document; if the document lacks the "3Des" encryption marker, Load prepares
 * old and new password providers and converts passwords while XmlToNodes runs. XmlToNodes matches
 * each top-level group of the hierarchy to a DbPlatform element. AddItems, AddConnections,
 * AddGroups and AddGroup then recurse down the XML through StorageItem objects, adding nodes and
 * collecting an indented summary of what was added. Save goes the other way: NodesToXML stamps the
 * format version and SaveGroup writes each group's Connections and Groups elements recursively.
 */
namespace Quest.Toad.ConnectionManager
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.IO;
	using System.Security.Cryptography;
	using System.Windows.Forms;
	using System.Xml;
	using Quest.Toad.Grouping;
	using Quest.Toad.Gui.Confirmations;
	using Quest.Toad.Util;

	public sealed class ConnectionHierarchyStorage
	{
		private sealed class ResultSet : List<string> // strongly typed list, easier reading
		{
		}

		/// <summary>
		/// Carries the state for one level of the recursive load: the XML children to read, the
		/// tree group that receives them, and the indent for summary lines. The results list is
		/// shared across all levels, so every added entry ends up in one list.
		/// </summary>
		private sealed class StorageItem
		{
			internal XmlNodeList xmlNodes;
			internal ConnGroupNode groupNode;
			internal bool notifySubscribers;
			internal ResultSet results;
			internal string leader;
			internal bool ignorePath;

			internal StorageItem()
			{
				results = new ResultSet();
				leader = String.Empty;
			}

			/// <summary>
			/// Passes results by reference; AddGroup builds child items from this constructor with
			/// the leader two spaces longer.
			/// </summary>
			internal StorageItem(XmlNodeList xmlNodes, ConnGroupNode groupNode, bool notifySubscribers, ResultSet results, string leader, bool ignorePath)
			{
				this.xmlNodes = xmlNodes;
				this.groupNode = groupNode;
				this.notifySubscribers = notifySubscribers;
				this.results = results;
				this.leader = leader;
				this.ignorePath = ignorePath;
			}
			
			// recursive storageItem
			internal StorageItem(StorageItem storageItem, XmlNodeList xmlNodes, string leader)
				: this(xmlNodes, storageItem.groupNode, storageItem.notifySubscribers, storageItem.results, leader, storageItem.ignorePath)
			{
			}
		}


		// 3 changed passwords (not just the master password) to be encrypted with 3DES
		private const int ThisClassVersion = 3;
		/// <summary>Where to save by default.</summary>
		private readonly static string defaultConnectionsFilename = Global.ApplicationDataDirectory + @"\Connections.xml";
		
		/// <summary>
		/// Set by each XML-document Load and read by AddConnections and AddGroup during the
		/// recursion.
		/// </summary>
		private ConnectionHierarchy hierarchy;
		/// <summary>
		/// True only while XmlToNodes runs for a document without the "3Des" marker; AddConnections
		/// checks it for each connection it adds.
		/// </summary>
		private bool needConvertPasswords;
		private SymmetricAlgorithm fromConvertPasswords;
		private SymmetricAlgorithm toConvertPasswords;

		#region singleton instance
		private readonly static ConnectionHierarchyStorage instance = new ConnectionHierarchyStorage();
		
		private ConnectionHierarchyStorage() { /*nothing*/ }

		public static ConnectionHierarchyStorage Instance
		{
			get { return instance; }
		}
		#endregion

		/// <summary>
		/// Prefers Connections.xml in the application data directory, then a file of the same name
		/// in the application directory. If neither exists, the data-directory path is still passed
		/// on, LoadFile returns null, and nothing is loaded.
		/// </summary>
		internal void Load(ConnectionHierarchy connectionHierarchy, bool notify)
		{
			string filename = defaultConnectionsFilename;
			if (!File.Exists(filename))
			{
				String path = Path.Combine(Global.ApplicationDirectory, Path.GetFileName(filename));
				if (File.Exists(path))
				{
					filename = path;
				}
			}
			Load(connectionHierarchy, filename, notify, false);
		}

		internal string[] Load(ConnectionHierarchy connectionHierarchy, XmlDocument xmlDoc, bool notify, bool ignorePath)
		{
			this.hierarchy = connectionHierarchy;
			if (xmlDoc != null)
			{
				string encryption = null;
				// A missing attribute leaves encryption null, so files without the marker are
				// treated as the old format.
				XmlUtil.TryGetAttribute(xmlDoc, "/ToadStudio/FileVersion", "Encryption", ref encryption);
				if (encryption != "3Des")
				{
					// convert passwords from old format
					string password;
					// Keeps asking for the master password while none is given and the user
					// answers Yes to retrying. The dialog text states that declining discards all
					// saved passwords.
					do
					{
						password = Encryption.getMasterPassWord();
					} while (password == null && ConfirmationForm.Show(ConfirmationButtons.YesNo, Global.ApplicationTitle, Global.GetString(typeof(ConnectionHierarchyStorage), "Not specifying the master password at this time will discard all saved passwords. Do you want to retry entering the master password?")) == DialogResult.Yes);
					if (password == null)
					{
						this.toConvertPasswords = null;
						this.fromConvertPasswords = null;
						Global.Settings.MasterPassword = null;
					}
					else
					{
						// Passwords are re-encrypted into a 3DES provider keyed from the entered
						// password.
						this.toConvertPasswords = new TripleDESCryptoServiceProvider();
						Encryption.SetupDesProvider(this.toConvertPasswords, password);
						if (Global.Settings.MasterPassword != null)
						{
							// from master password
							this.fromConvertPasswords = new DESCryptoServiceProvider();
							Encryption.SetupDesProvider(this.fromConvertPasswords, password);
						}
						else
						{
							// With no stored master password, old passwords are read with the
							// provider returned by this Encryption helper method instead of DES.
							this.fromConvertPasswords = Encryption.ObfuscationCryptoProvider();
						}
					}
					this.needConvertPasswords = true;
				}
				string[] result = XmlToNodes(xmlDoc, hierarchy.Root, notify, ignorePath);
				// Cleared right after the walk, so a later load of a "3Des" document does not
				// convert again.
				this.needConvertPasswords = false;
				return result;
			}
			else
			{
				// A missing or unparsable file reaches here as null, giving an empty summary.
				return new string[0];
			}
		}

		internal string[] Load(ConnectionHierarchy connectionHierarchy, string fileLocation, bool notify, bool ignorePath)
		{
			XmlDocument xmlDoc = LoadFile(fileLocation);
			return Load(connectionHierarchy, xmlDoc, notify, ignorePath);
		}


		/// <summary>
		/// Returns null both for a missing file and for malformed XML; errors other than
		/// XmlException, such as I/O failures, propagate.
		/// </summary>
		private static XmlDocument LoadFile(string fileLocation)
		{
			if (!File.Exists(fileLocation))
			{
				return null;
			}
			else
			{
				XmlDocument xmlDoc = new XmlDocument();
				// With no resolver, external DTDs and entities referenced by the file are not
				// fetched.
				xmlDoc.XmlResolver = null;
				try
				{
					xmlDoc.Load(fileLocation);

				}
				catch (XmlException)
				{
					return null;
				}
				return xmlDoc;
			}
		}


		public void Save(ConnectionHierarchy hierarchy)
		{
			Save(hierarchy, defaultConnectionsFilename);
		}

		/// <summary>
		/// The entire tree is rebuilt into a new document and overwrites the file.
		/// </summary>
		internal void Save(ConnectionHierarchy hierarchy, string fileLocation)
		{
			XmlDocument xmlDoc = NodesToXML(hierarchy.Root);
			xmlDoc.Save(fileLocation);
		}

		/// <summary>
		/// Produces ToadStudio &gt; FileVersion (Encryption="3Des", text "3") plus
		/// ConnectionHierarchy &gt; DbPlatform(name) &gt; Path, Connections, Groups. Because the
		/// marker is always written, files saved here skip password conversion on their next load.
		/// </summary>
		internal XmlDocument NodesToXML(ConnGroupNode rootNode)
		{
			XmlDocument xmlDoc = new XmlDocument();

			// Root node
			XmlElement rootElem = xmlDoc.CreateElement("ToadStudio");
			xmlDoc.AppendChild(rootElem);
			XmlElement fileVersionElem = xmlDoc.CreateElement("FileVersion");
			fileVersionElem.SetAttribute("Encryption", "3Des");
			fileVersionElem.InnerText = ThisClassVersion.ToString(CultureInfo.InvariantCulture);
			rootElem.AppendChild(fileVersionElem);

			// Connections node
			XmlElement connectionHierarchyElem = xmlDoc.CreateElement("ConnectionHierarchy");
			rootElem.AppendChild(connectionHierarchyElem);

			foreach (ConnGroupNode gn in rootNode)
			{
				// Platform i.e. ORACLE, MSSQL
				XmlElement dbTypeElem = connectionHierarchyElem.OwnerDocument.CreateElement("DbPlatform");
				dbTypeElem.SetAttribute("name", gn.Name);
				connectionHierarchyElem.AppendChild(dbTypeElem);

				XmlElement pathElem = dbTypeElem.OwnerDocument.CreateElement("Path");
				dbTypeElem.AppendChild(pathElem);

				SaveGroup(dbTypeElem, gn);
			}

			return xmlDoc;
		}

		private string[] XmlToNodes(XmlDocument xmlDoc, ConnGroupNode rootNode, bool notify, bool ignorePath)
		{
			// Takes the first ConnectionHierarchy element anywhere in the document.
			XmlNode node = xmlDoc.SelectSingleNode("//ConnectionHierarchy");
			if (node == null)
			{
				return new string[0];
			}

			StorageItem storageItem = null;
			ResultSet results = new ResultSet();

			// Only platforms already present as top-level groups are loaded; DbPlatform elements
			// without a matching group are ignored.
			foreach (ConnGroupNode groupNode in rootNode)
			{
				// Looks up by provider type first, while Save writes the group name, so the second
				// lookup covers files saved by this class.
				string filter = String.Format(CultureInfo.InvariantCulture, "DbPlatform[@name='{0}']", groupNode.ConnectOptions.ProviderType);
				XmlNode dbTypeNode = node.SelectSingleNode(filter);
				if (dbTypeNode == null) // try with the group name, in case that is different from the provider type
				{
					filter = String.Format(CultureInfo.InvariantCulture, "DbPlatform[@name='{0}']", groupNode.Name);
					dbTypeNode = node.SelectSingleNode(filter);
				}
				if (dbTypeNode != null)
				{
					// Example summary: "  ORACLE", then "    X1" for a direct connection, "
					// Group - G" for a group, and "      X2" for a connection inside G.
					results.Add(String.Format("  {0}", groupNode.Name));	// make sure they are not in easyly mistaken for being connections
					storageItem = new StorageItem(dbTypeNode.ChildNodes, groupNode, notify, results, "    ", ignorePath);
					this.AddItems(storageItem);
				}
			}
			return results.ToArray();
		}

		private void AddItems(StorageItem storageItem)
		{
			foreach (XmlNode node in storageItem.xmlNodes)
			{
				StorageItem recursiveItem;
				// Only Connections and Groups children are read; Path and any other elements are
				// skipped.
				if (String.Equals(node.Name, "Connections", StringComparison.InvariantCultureIgnoreCase))
				{
					recursiveItem = new StorageItem(storageItem, node.ChildNodes, storageItem.leader);
					this.AddConnections(recursiveItem);
				}
				else if (String.Equals(node.Name, "Groups", StringComparison.InvariantCultureIgnoreCase))
				{
					recursiveItem = new StorageItem(storageItem, node.ChildNodes, storageItem.leader);
					this.AddGroups(recursiveItem);
				}
			}
		}

		private void AddConnections(StorageItem storageItem)
		{
			// Without a hierarchy set by Load, no connections are added.
			if (storageItem == null || storageItem.xmlNodes == null || storageItem.xmlNodes.Count == 0 || hierarchy == null)
			{
				return;
			}

			foreach (XmlNode xmlNode in storageItem.xmlNodes)
			{
				ConnectMediator cx = ConnectMediator.CreateInstance(xmlNode.OuterXml);
				// Connections the hierarchy already holds, as judged by Find with ignorePath, are
				// skipped silently and get no summary line.
				if (cx != null && hierarchy.Find(cx, storageItem.ignorePath) == null)
				{
					if (needConvertPasswords)
					{
						cx.ConvertPassword(fromConvertPasswords, toConvertPasswords);
					}

					ConnHostNode hostNode = new ConnHostNode(cx);
					string entry = String.Format("{0}{1}", storageItem.leader, hostNode.Name);
					try
					{
						if (storageItem.results != null)
						{
							// The entry is recorded before Add, so an ArgumentException from Add
							// or SignalAdded removes it again; any other exception is rethrown.
							storageItem.results.Add(entry);
						}
						storageItem.groupNode.Add(hostNode);
						if (storageItem.notifySubscribers)
						{
							hierarchy.SignalAdded(hostNode);
						}
					}
					catch (Exception e)
					{
						if (!(e is ArgumentException))
						{
							throw e;
						}
						storageItem.results.Remove(entry);
					}
				}
			}
		}


		private void AddGroups(StorageItem storageItem)
		{
			if (storageItem == null || storageItem.xmlNodes == null || storageItem.xmlNodes.Count == 0)
			{
				return;
			}

			foreach (XmlNode xmlNode in storageItem.xmlNodes)
			{
				this.AddGroup(storageItem, xmlNode);
			}
		}


		private void AddGroup(StorageItem storageItem, XmlNode xmlNode)
		{
			string groupName = XmlUtil.GetElementAttribute(xmlNode, "name");
			string description = XmlUtil.GetElementAttribute(xmlNode, "description");
			string entry = String.Format(Global.GetString(typeof(ConnectionHierarchyStorage), "{0}Group - {1}"), storageItem.leader, groupName);
			ConnGroupNode groupNode = null;
			// Matches an existing child group case-insensitively so a loaded group merges into it.
			// The loop does not stop, so if several match, the last one is used.
			foreach (Node groups in storageItem.groupNode)
			{
				ConnGroupNode addedNode = groups as ConnGroupNode;
				if (addedNode != null && addedNode.Name.Equals(groupName, StringComparison.InvariantCultureIgnoreCase))
				{
					groupNode = addedNode;
				}
			}
			try
			{
				// A reused group gets no summary line and no SignalAdded; only its children are
				// loaded into it.
				if (groupNode == null)
				{
					groupNode = storageItem.groupNode.AddGroup(groupName, description);
					if (storageItem.results != null)
					{
						storageItem.results.Add(entry);
					}
					if (storageItem.notifySubscribers)
					{
						hierarchy.SignalAdded(groupNode);
					}
				}

				StorageItem recursiveItem = new StorageItem(xmlNode.ChildNodes, groupNode, storageItem.notifySubscribers, storageItem.results, storageItem.leader + "  ", storageItem.ignorePath);
				this.AddItems(recursiveItem);
			}
			catch (Exception e)
			{
				// An ArgumentException stops loading the rest of this group's subtree but lets
				// sibling groups continue.
				if (!(e is ArgumentException))
				{
					throw e;
				}
			}
		}

		/// <summary>
		/// Always writes Connections and Groups elements, even when empty, and places each child
		/// under the matching one. The cast assumes every child with IsGroup set is a
		/// ConnGroupNode.
		/// </summary>
		private void SaveGroup(XmlElement parentElem, Node node)
		{
			XmlElement connectionsElem = parentElem.OwnerDocument.CreateElement("Connections");
			parentElem.AppendChild(connectionsElem);
			XmlElement groupsElem = parentElem.OwnerDocument.CreateElement("Groups");
			parentElem.AppendChild(groupsElem);

			for (int i = 0; i < node.ChildCount; ++i)
			{
				Node child = node.Child(i);
				if (child.IsGroup)
				{
					XmlElement groupElem = parentElem.OwnerDocument.CreateElement("Group");
					groupElem.SetAttribute("name", child.Name);
					groupElem.SetAttribute("description", ((ConnGroupNode)child).Description);
					groupsElem.AppendChild(groupElem);

					XmlElement pathElem = groupElem.OwnerDocument.CreateElement("Path");
					// Path text is left empty when the group has no connect options.
					if (child.ConnectOptions != null)
					{
						pathElem.InnerText = child.ConnectOptions.GroupPath;
					}
					groupElem.AppendChild(pathElem);

					SaveGroup(groupElem, child);
				}
				else
				{
					SaveConnection( connectionsElem, child.ConnectOptions);
				}
			}
		}

		/// <summary>
		/// Inserts the mediator's XML as raw markup, the same form that
		/// ConnectMediator.CreateInstance later reads back from OuterXml.
		/// </summary>
		private static void SaveConnection(XmlElement parentElem, ConnectMediator mediator)
		{
			XmlDocument xmlDoc = parentElem.OwnerDocument;
			XmlDocumentFragment xFrag = xmlDoc.CreateDocumentFragment();
			xFrag.InnerXml = mediator.Xml;
			parentElem.AppendChild(xFrag);
		}
	}
}
