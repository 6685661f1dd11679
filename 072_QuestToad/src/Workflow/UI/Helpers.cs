/*
 * Gathers static helpers for the workflow designer. They walk to a root activity, resolve the
 * class behind a root activity and split qualified names. They also save and restore
 * hidden-serialization properties of child activities, and choose a default database connection.
 * Save and restore share a key of child name, colon and property name, so a dictionary from
 * SaveActivityProperties fits RestoreActivityProperties on children with the same names.
 * DetermineConnection uses the session's current connection if there is one; otherwise it reads
 * Connections.xml through LoadConnections, LoadFile and XmlNodesToCollection, picks the most
 * recently used entry and converts it with SetConnection.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Workflow.ComponentModel.Serialization;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.ComponentModel.Design;
using Quest.Toad.Workflow.Activities.Database;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Grouping;
using Quest.Toad.Util;

namespace Quest.Toad.Workflow.UI
{
	internal static class Helpers
	{
        /// <summary>
        /// Follows Parent links until one is null; an activity with no parent is its own root.
        /// </summary>
        internal static Activity GetRootActivity(Activity activity)
        {
            if (activity == null)
                throw new ArgumentNullException("activity");

            while (activity.Parent != null)
                activity = activity.Parent;

            return activity;
        }
		
		/// <summary>
		/// Only a root activity can name its backing class, through the XAML x:Class property. For
		/// a child, or for a root without that value, the activity's own runtime type is returned.
		/// A named class is looked up through the designer's ITypeProvider, and a missing provider
		/// throws InvalidOperationException.
		/// </summary>
		internal static Type GetDataSourceClass(
			Activity activity, IServiceProvider serviceProvider)
		{
			if (activity == null)
				throw new ArgumentNullException("activity");
			if (serviceProvider == null)
				throw new ArgumentNullException("serviceProvider");

			Type dataSourceType = null;
			string dataSourceClassQualifiedName = null;
			if (activity == GetRootActivity(activity))
				dataSourceClassQualifiedName = 
                    activity.GetValue(WorkflowMarkupSerializer.XClassProperty) as string;

			if (!String.IsNullOrEmpty(dataSourceClassQualifiedName))
			{
				ITypeProvider typeProvider = 
                    (ITypeProvider)serviceProvider.GetService(typeof(ITypeProvider));
				if (typeProvider == null)
					throw new InvalidOperationException(typeof(ITypeProvider).Name);
				dataSourceType = 
                    typeProvider.GetType(dataSourceClassQualifiedName);

			}
			else
			{
				return activity.GetType();
			}

			return dataSourceType;
		}

		/// <summary>
		/// Splits at the last dot: "A.B.C" gives namespace "A.B" and class "C". A name without dots
		/// gives an empty namespace and the whole name as class. Null gives two empty strings.
		/// </summary>
		internal static void GetNamespaceAndClassName(string fullQualifiedName, 
			out string namespaceName, out string className)
		{
			namespaceName = string.Empty;
			className = string.Empty;
			if(null == fullQualifiedName)
				return;

			int lastIndexOfDot = fullQualifiedName.LastIndexOf('.');
			if(-1 != lastIndexOfDot)
			{
				namespaceName = 
                    fullQualifiedName.Substring(0, lastIndexOfDot);
				className = fullQualifiedName.Substring(lastIndexOfDot+1);
			}
			else
				className = fullQualifiedName;
		}

	    /// <summary>
	    /// Only direct children of a composite are visited, not deeper descendants, and a
	    /// non-composite activity yields an empty dictionary. A property qualifies when it is
	    /// public, instance, has a public setter and is marked
	    /// DesignerSerializationVisibility.Hidden, so the designer serializer does not write it.
	    /// Null values are left out. Children sharing a name share keys, so a later child
	    /// overwrites an earlier one's entry.
	    /// </summary>
	    internal static Dictionary<string, object> SaveActivityProperties(Activity activity)
	    {
	        var dict = new Dictionary<string, object>();
	        var cActivity = activity as CompositeActivity;
            if (cActivity != null)
	            foreach (Activity child in cActivity.Activities)
                {
	                PropertyInfo[] propInfo = child.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
	                foreach (PropertyInfo info in propInfo)
                    {
	                    if (info.GetSetMethod() == null) continue;
	                    Attribute attrib = Attribute.GetCustomAttribute(info, 
                            typeof (DesignerSerializationVisibilityAttribute));
	                    if (attrib != null && ((DesignerSerializationVisibilityAttribute) attrib).Visibility ==
	                        DesignerSerializationVisibility.Hidden)
	                    {
	                        object val = info.GetValue(child, null);
	                        if (val != null)
	                            dict[child.Name + ":" + info.Name] = val;
	                    }
	                }
	            }
	        return dict;
	    }
	    
        /// <summary>
        /// Applies the same filter as SaveActivityProperties so the keys line up; properties with
        /// no entry in the dictionary keep their current values, and the dictionary is only read.
        /// </summary>
        internal static void RestoreActivityProperties(Activity activity, ref Dictionary<string, object> dictionary)
	    {
	        var cActivity = activity as CompositeActivity;
            if (cActivity != null)
                foreach (Activity child in cActivity.Activities)
                {
                    PropertyInfo[] propInfo = child.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
	                foreach (PropertyInfo info in propInfo)
                    {
	                    if (info.GetSetMethod() == null) continue;
	                    Attribute attrib = Attribute.GetCustomAttribute(info, 
                            typeof (DesignerSerializationVisibilityAttribute));
	                    if (attrib != null && ((DesignerSerializationVisibilityAttribute) attrib).Visibility ==
	                        DesignerSerializationVisibility.Hidden)
	                    {
	                        string key = child.Name + ":" + info.Name;
	                        object val = null;
	                        if (dictionary.TryGetValue(key, out val))
	                            info.SetValue(child, val, null);
	                    }
	                }
	            }
	    }

        /// <summary>
        /// Transform a ConnectMediator into a ConnectionDescription
        /// </summary>
        /// <param name="connectMediator"></param>
        /// <returns></returns>
        private static ConnectionDescription SetConnection(ConnectMediator connectMediator)
        {
            ConnectionDescription cd = null;
            if (null != connectMediator)
            {
                // The group path is the mediator's GroupPath joined to its long description by a
                // backslash; null input gives null.
                cd = new ConnectionDescription(connectMediator.GroupPath + "\\" +
                            connectMediator.DescriptionLong, connectMediator.DescriptionLong,
                            Db.Provider.ConnectionTrl(connectMediator));
                // IsNullPassword is true only when the mediator holds no password at all, not when
                // it holds an empty string.
                cd.IsNullPassword = connectMediator.Password == null;
            }
            return cd;
        }

        /// <summary>
        /// Transform a connection into a ConnectionDescription
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        private static ConnectionDescription SetConnection(Db.Connection connection)
        {
            ConnectionDescription cd = null;
            if (null != connection)
            {
                // Null is returned when the connection's options have no node in the connection
                // hierarchy; otherwise the node supplies the full group path and long description.
                Node node = Global.ConnHierarchy.Find(connection.ConnectOptions);
                if (null != node)
                {
                    cd = new ConnectionDescription(node.GroupPathFull, node.ConnectOptions.DescriptionLong, connection.TypeTrlPath);
                    cd.IsNullPassword = connection.ConnectOptions.Password == null;
                }
            }

            return cd;
        }

        private static List<ConnectMediator> LoadConnections()
        {
            // Get the connections from the standard connection file
            XmlDocument xmlDoc = LoadFile(Global.ApplicationDataDirectory + "\\Connections.xml");
            // A missing or malformed file gives null, which DetermineConnection treats as having
            // no saved connections.
            if (xmlDoc == null)
                return null;
            return XmlNodesToCollection(xmlDoc);
        }

        private static XmlDocument LoadFile(string fileLocation)
        {
            if (!File.Exists(fileLocation))
                return null;
            var xmlDoc = new XmlDocument();
            // With no resolver, the document does not fetch external DTDs or entities while
            // loading.
            xmlDoc.XmlResolver = null;
            try
            {
                // Only XmlException is caught; I/O errors such as a locked file still propagate to
                // the caller.
                xmlDoc.Load(fileLocation);
            }
            catch (XmlException)
            {
                return null;
            }
            return xmlDoc;
        }

        private static List<ConnectMediator> XmlNodesToCollection(XmlDocument xmlDoc)
        {
            // Without a ConnectionHierarchy element an empty list comes back, not null.
            XmlNode root = xmlDoc.SelectSingleNode("//ConnectionHierarchy");
            var _connections = new List<ConnectMediator>();

            if (root != null)
            {
                string xPath, xPathSybase;
                ConnGroupNode db;
                XmlNode refGroupNode;

                // The platforms in the in-memory ConnectionHierarchy drive the loop, so file
                // entries for platforms absent there are not read.
                foreach (ConnGroupNode _db in (ConnListNode)ConnectionHierarchy.Instance.Root)
                {
                    db = (ConnGroupNode)_db;
                    if (db.Name.Equals("Sybase", StringComparison.InvariantCultureIgnoreCase) && db.ConnectOptions == null)
                    {
                        // Sybase is a ConnGroup but not a ConnNode then there is no way to access the
                        // provider Type
                        refGroupNode = xmlDoc.SelectSingleNode("//ConnectionHierarchy/DbPlatform[@name='Sybase']/Groups");
                        // Sybase connections sit one level deeper, under DbPlatform Sybase, then
                        // Groups, then a Group per child node, searched from the document root.
                        if (refGroupNode != null)
                        {
                            foreach (ConnGroupNode child in (ConnListNode)db)
                            {
                                // Each child group is matched first by its provider type and,
                                // failing that, by its node name.
                                xPathSybase = String.Format(CultureInfo.InvariantCulture, "Group[@name='{0}']", child.ConnectOptions.ProviderType);

                                // db to find group path
                                XmlNode sybaseGroup = refGroupNode.SelectSingleNode(xPathSybase);
                                if (sybaseGroup == null)
                                {
                                    // try group's name?
                                    xPathSybase = String.Format(CultureInfo.InvariantCulture, "Group[@name='{0}']", child.Name);
                                    sybaseGroup = refGroupNode.SelectSingleNode(xPathSybase);
                                }

                                if (sybaseGroup != null)
                                {
                                    foreach (XmlNode node in sybaseGroup.ChildNodes)
                                        if (String.Equals(node.Name, "Connections", StringComparison.InvariantCultureIgnoreCase) && node.ChildNodes.Count > 0)
                                        {
                                            foreach (XmlNode con in node.ChildNodes)
                                            {
                                                // Each child of a Connections element is parsed from
                                                // its own XML, and entries for which CreateInstance
                                                // returns null are skipped.
                                                ConnectMediator cm = ConnectMediator.CreateInstance(con.OuterXml);
                                                if (cm != null) _connections.Add(cm);
                                            }
                                        }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Other platforms are matched by the provider type of the top-level node's
                        // connect options, directly under the ConnectionHierarchy element.
                        xPath = String.Format(CultureInfo.InvariantCulture, "DbPlatform[@name='{0}']", db.ConnectOptions.ProviderType);
                        // We have a connecnode try to access through the provider Type

                        var refDBNode = root.SelectSingleNode(xPath);
                        if (refDBNode != null && refDBNode != null)
                            foreach (XmlNode node in refDBNode.ChildNodes)
                                if (string.Equals(node.Name, "Connections", StringComparison.InvariantCultureIgnoreCase) &&
                                    node.ChildNodes != null && node.ChildNodes.Count > 0)
                                {
                                    foreach (XmlNode con in node.ChildNodes)
                                    {
                                        ConnectMediator cm = ConnectMediator.CreateInstance(con.OuterXml);
                                        if (cm != null) _connections.Add(cm);
                                    }
                                }
                    }
                }
            }

            return _connections;
        }

        /// <summary>
        /// Try to get the connection from current session, then last connection used (able restore quickly)
        /// </summary>
        /// <returns>Connectiondescription or null if none founded</returns>
        internal static ConnectionDescription DetermineConnection()
        {
            ConnectionDescription _connectionD = null;

            // The AppDomain is "CompilerDomain" when the code of the Activity is generated
            if (AppDomain.CurrentDomain.FriendlyName != "CompilerDomain")
            {
                // If there is a current connection use it
                if (null != Global.CurrentConnection)
                    _connectionD = SetConnection(Global.CurrentConnection);
                else
                {
                    // If there isn't a current connection try to get a default one
                    // For that we load the Tool connections and select the connection having the most recent 
                    // LastConnectionDate.
                    List<ConnectMediator> loadedConnections = LoadConnections();
                    // Picks the entry with the latest LastConnectionDate, starting from a fixed
                    // early floor. Because the comparison is strict, the first of equally recent
                    // entries is kept, and an entry dated at or before the floor is never chosen.
                    // Example: times t1 < t2 = t3 select the second entry. If no entry passes,
                    // connection stays null and SetConnection returns null.
                    if (loadedConnections != null)
                    {
                        DateTime lastConnectionDate = new DateTime(1900,1,1);
                        ConnectMediator connection = null;
                        DateTime d;
                        foreach (ConnectMediator cm in loadedConnections)
                        {
                            d = cm.LastConnectionDate;
                            if (d > lastConnectionDate)
                            {
                                lastConnectionDate = d;
                                connection = cm;
                            }
                        }
                        _connectionD = SetConnection(connection);
                    }
                }
            }
            return _connectionD;
        }
	}

}
