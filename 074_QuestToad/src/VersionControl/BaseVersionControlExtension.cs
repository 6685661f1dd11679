using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.Toad.VersionControl.SqlScript;

namespace Quest.Toad.VersionControl
{
	/// <summary>
	/// Version control support every connection has: SQL scripts, object scripts from their
	/// recreate source, and file names from the project's name format. A database adds its
	/// object types by overriding GetVCTypes and GetVCSupported.
	/// </summary>
	public class BaseVersionControlExtension : IVersionControlExtension
	{
		private readonly Connection _connection;

		public BaseVersionControlExtension(Connection connection)
		{
			_connection = connection;
		}

		protected Connection Connection
		{
			get { return _connection; }
		}

		public virtual IDictionary<ITrl, string> GetScripts(IList<ITrl> trls)
		{
			Dictionary<ITrl, string> result = new Dictionary<ITrl, string>();
			foreach (ITrl trl in trls)
			{
				ITrlSource source = trl as ITrlSource;
				string script = source != null ? source.RecreateSource : null;
				if (script != null)
					result[trl] = script;
			}
			return result;
		}

		/// <summary>
		/// The objects of the types under version control, in every database (schema) or only
		/// in scopeTrl's. The base knows no modification times, so each comes without one; a
		/// database that can read them from its catalog overrides this.
		/// </summary>
		public virtual IDictionary<ITrl, DateTime?> GetLastModificationStamps(ITrl scopeTrl)
		{
			Dictionary<ITrl, DateTime?> result = new Dictionary<ITrl, DateTime?>();
			ITrlList schemas = _connection.SchemaTrl as ITrlList;
			if (schemas == null)
				return result;
			List<string> types = GetVCTypes().Cast<FolderSetting>().Select(location => location.Type).Where(type => type != "SQL").Distinct().ToList();
			foreach (ITrl schema in schemas.GetTrls().Cast<ITrl>().ToList())
			{
				if (IsSystemObject(schema) || (scopeTrl != null && schema.Name != TrlParser.Decode(scopeTrl.Location.TrimEnd('/').Split('/').Last())))
					continue;
				if (types.Contains(schema.Parser.Type) && GetVCSupported(schema))
					result[schema] = null;
				foreach (string type in types.Where(type => type != schema.Parser.Type))
				{
					ITrlList list = TrlScheme.CreateTrl(_connection.TypeTrl.Location + type + "/" + TrlParser.Encode(schema.Name), _connection) as ITrlList;
					if (list == null)
						continue;
					TrlCollection objects;
					try
					{
						objects = list.GetTrls();
					}
					catch
					{
						// The database list may be older than a drop by another session: such a
						// database is left out; any other failure stands.
						Quest.Toad.Cache.LiveCache.InvalidateCache(_connection.SchemaTrl.Location, false);
						if (schemas.GetTrls().Cast<ITrl>().Any(s => s.Name == schema.Name))
							throw;
						foreach (ITrl gone in result.Keys.Where(t => t == schema || t.Parser.Schema == schema.Name).ToList())
							result.Remove(gone);
						break;
					}
					foreach (ITrl trl in objects)
						if (!IsSystemObject(trl) && GetVCSupported(trl))
							result[trl] = null;
				}
			}
			return result;
		}

		private static bool IsSystemObject(ITrl trl)
		{
			ObjectTrl objectTrl = trl as ObjectTrl;
			return objectTrl != null && objectTrl.SystemObject;
		}

		public virtual VersionControlSyncScript GenerateSyncScript(IDictionary<ITrl, string> modifiedObjects)
		{
			return new VersionControlSyncScript { Script = string.Join(Environment.NewLine, modifiedObjects.Values.ToArray()) };
		}

		/// <summary>The SQL scripts folder; overrides append their object types after it.</summary>
		public virtual ArrayList GetVCTypes()
		{
			ArrayList list = new ArrayList();
			list.Add(new FolderSetting("SQL", "Create", true, "SQL Scripts", "SQL Scripts", "sql"));
			return list;
		}

		/// <summary>The tokens a file name format may hold.</summary>
		public virtual XmlDocument GetVCFileFormatXml()
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("FileFormat");
			doc.AppendChild(root);
			foreach (string token in new[] { "{Database}", "{Schema}", "{Object Name}" })
			{
				XmlElement element = doc.CreateElement("Token");
				element.InnerText = token;
				root.AppendChild(element);
			}
			return doc;
		}

		public virtual bool GetVCSupported(ITrl trl)
		{
			return trl is SqlScriptTrl || trl is SqlScriptFolderTrl;
		}

		/// <summary>
		/// The format with its tokens filled from the trl, without extension; a null trl gives
		/// the format itself. A server-level object is named by the trl's name.
		/// </summary>
		public virtual string GetVCFileName(ITrl trl, string fileFormat, bool server)
		{
			if (trl == null)
				return fileFormat;
			string name = server || trl.Parser.DatabaseObject == null ? trl.Name : trl.Parser.DatabaseObject;
			string result = fileFormat.Replace("{Database}", server ? trl.Name : string.Empty)
				.Replace("{Schema}", server ? string.Empty : trl.Parser.Schema ?? string.Empty)
				.Replace("{Object Name}", name);
			return RepositorySetting.NormalizeFileName(result.Trim('.'));
		}

		/// <summary>Adds a create and a change script folder for the type.</summary>
		protected void AppendChangeAndCreateItems(string type, ArrayList list)
		{
			AppendSingleItem(type, list);
			string name = _connection.Scheme.ResolveDisplayName(_connection, type);
			list.Add(new FolderSetting(type, "Change", IsServerType(type), name + " (Change)", name, "sql"));
		}

		/// <summary>Adds a create script folder for the type, named after its display name.</summary>
		protected void AppendSingleItem(string type, ArrayList list)
		{
			string name = _connection.Scheme.ResolveDisplayName(_connection, type);
			list.Add(new FolderSetting(type, "Create", IsServerType(type), name, name, "sql"));
		}

		private bool IsServerType(string type)
		{
			return _connection.SchemaTrl != null && _connection.SchemaTrl.Parser.Type == type;
		}
	}
}
