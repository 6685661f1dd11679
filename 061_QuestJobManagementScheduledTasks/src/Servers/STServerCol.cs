/*
 * Keeps the list of scheduler servers and saves it to the shared configuration file as TSServer
 * elements under Options/Servers. Save reloads the existing file so that content outside the
 * Servers element survives, then empties that element and rebuilds it from the list. Load clears
 * the list and rebuilds it from the file. Credentials are written only for servers marked
 * IsSavePwd, with the password passed through Encryption, and Load always leaves an entry for the
 * local machine. Errors in both directions are logged rather than thrown.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Collections;
using Quest.JobManagement.ScheduledTasks.PL.Utils;
using System.Windows.Forms;
using Quest.Windows.DORMEVAN;

namespace Quest.JobManagement.ScheduledTasks.PL.Servers
{
	public class STServerCol : List<ISTServer>, ISTServerCol
	{
		protected const string Options = "Options";
		protected const string TSServer = "TSServer";
		protected const string Servers = "Servers";
		protected const string Name = "Name";
		protected const string IsSavePwd = "IsSavePwd";
		protected const string Login = "Login";
		protected const string Domain = "Domain";
		protected const string Password = "Password";
        protected const string UseCurrentCrd = "UseCurrentCrd";
        protected string FileName
        {
            get
            {
                return Quest.JobManagement.Common.ConfigFile;
            }
        }

		#region ISTServerCol Members

		/// <summary>
		/// Compares names ignoring case and returns the first match, or null when none matches.
		/// </summary>
		public ISTServer this[string strName]
		{
			get
			{
				ISTServer server = null;
				foreach (ISTServer srv in this)
				{
					if (string.Compare(srv.Name, strName, true) == 0)
					{
						server = srv;
						break;
					}
				}

				return server;
        }
		}

		/// <summary>
		/// Returns this list itself, so changes made through it change the collection.
		/// </summary>
		public IList List
		{
			get { return this; }
		}

		public void Save()
		{
			try
			{
				XmlDocument doc = new XmlDocument();
                if (System.IO.File.Exists(FileName))
                {
                    doc.Load(FileName);
                }

				XmlNode node = CreateNode(doc);
				XmlElement nodeSrv;
				foreach (ISTServer server in this)
				{
					nodeSrv = doc.CreateElement(TSServer);
					nodeSrv.Attributes.Append(CreateAttr(doc, Name, server.Name));
					nodeSrv.Attributes.Append(CreateAttr(doc, IsSavePwd, server.IsSavePwd.ToString()));
					// Servers without IsSavePwd get empty Login, Domain and Password attributes,
					// so their credentials are never written to the file.
					nodeSrv.Attributes.Append(CreateAttr(doc, Login, server.IsSavePwd ? server.Login : ""));
					nodeSrv.Attributes.Append(CreateAttr(doc, Domain, server.IsSavePwd ? server.Domain : ""));
					nodeSrv.Attributes.Append(CreateAttr(doc, Password, server.IsSavePwd ? Encryption.Encrypt(server.Password) : ""));
                    nodeSrv.Attributes.Append(CreateAttr(doc, UseCurrentCrd, server.UseCurrentCrd.ToString()));
					
					node.AppendChild(nodeSrv);
				}

                // Any failure, including a file that cannot be read or written, is only logged, so
                // callers get no signal that the save failed.
                doc.Save(FileName);
            }
			catch (Exception ex)
			{
                Logger.Instance.Write(ex.Message);
			}
		}

		/// <summary>
		/// Returns the Servers element emptied of all its children and attributes, first creating
		/// the Options root and the Servers child if either is missing.
		/// </summary>
		private XmlNode CreateNode(XmlDocument doc)
		{
			XmlNode node = doc.SelectSingleNode(Options);
			if (node == null)
			{
				node = doc.CreateElement(Options);
				doc.AppendChild(node);
			}


			XmlNode nodeServers = doc.SelectSingleNode("Options/Servers");
			if(nodeServers == null)
			{
				nodeServers = doc.CreateElement(Servers);
				node.AppendChild(nodeServers);
			}

			// Without this, each Save would append the whole list again beside the earlier
			// entries.
			nodeServers.RemoveAll();

			return nodeServers;
		}

		private XmlAttribute CreateAttr(XmlDocument doc, string key, string value)
		{
			XmlAttribute attr = doc.CreateAttribute(key);
			attr.Value = value;
			return attr;
		}

		/// <summary>
		/// Returns null for a missing attribute; callers turn that into "" or, through
		/// Convert.ToBoolean, into false.
		/// </summary>
		private string GetAttr(XmlNode node, string key)
		{
			XmlAttribute attr = node.Attributes[key];
			return attr == null ? null : attr.Value;
		}

		public void Load()
		{
			// The list is cleared before reading, so a missing or unreadable file leaves only the
			// local machine entry added at the end.
			this.Clear();

			try
			{
                if (System.IO.File.Exists(FileName))
				{
					XmlDocument doc = new XmlDocument();
                    doc.Load(FileName);
					XmlNode node = doc.SelectSingleNode("Options/Servers");
					if (node != null)
					{
						ISTServer server;
						foreach (XmlNode nodeSrv in node.ChildNodes)
						{
							if (nodeSrv.NodeType == XmlNodeType.Element && nodeSrv.Name == TSServer)
							{
								// An error in one server entry skips only that entry. Examples are
								// a missing Name attribute, a flag that is neither "True" nor
								// "False", or a password that fails to decrypt.
								try
								{
									server = new STServer(nodeSrv.Attributes[Name].Value);
									server.IsSavePwd = Convert.ToBoolean(GetAttr(nodeSrv, IsSavePwd));
									if (server.IsSavePwd)
									{
										server.Login = GetAttr(nodeSrv, Login) ?? "";
										server.Domain = GetAttr(nodeSrv, Domain) ?? "";
										string pwd = GetAttr(nodeSrv, Password);
										server.Password = pwd == null ? "" : Encryption.Decrypt(pwd);
									}
									server.UseCurrentCrd = Convert.ToBoolean(GetAttr(nodeSrv, UseCurrentCrd));
									Add(server);
								}
								catch (Exception ex)
								{
									Logger.Instance.Write(ex.Message);
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.Write(ex.Message);
			}

            // The local machine is always present after Load, even with no file, and is added with
            // no saved credentials.
            if (this[System.Environment.MachineName] == null)
            {
                this.Add(new STServer(System.Environment.MachineName));
            }

		}
		#endregion

	}
}
