/*
 * Holds the process-wide global bind variables as one static DataTable, persisted to
 * GlobalVariables.xml in a GlobalVariables folder under the application data directory. The
 * GlobalBinds getter loads the file on first read and hands out copies, the setter replaces the
 * table, and SaveFile writes whatever is current. PredefinedBinds and AssignPredefinedBinds turn
 * each row into a parameter for a connection. A single lock object guards every access to the
 * table and the loaded flag.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml;


using Quest.Toad.Db;
using Quest.Toad.Util;


namespace Quest.Toad.VirtualViews
{
    public class GlobalVariablesContents
    {
        static object globalBindsLock = new object();
        static bool loaded = false;
        static string filename = "GlobalVariables.xml";
        static DataTable globalBinds = null;
        /// <summary>
        /// The getter returns a copy, so edits to it change nothing until they are assigned back
        /// through the setter. loaded is set only after LoadFile returns, so a failed load is
        /// retried on the next read. The setter does not set loaded, so the first read still runs
        /// LoadFile, which replaces the table when the file holds variables.
        /// </summary>
        internal static DataTable GlobalBinds
        {
            get
            {

                lock (globalBindsLock)
                {
                    if (!loaded)
                    {
                        // LoadFile takes the same lock again, which is allowed because the lock is
                        // re-entrant for the owning thread.
                        LoadFile();
                        loaded = true;
                    }

                    return  globalBinds != null? globalBinds.Copy():null;
                }
            }
            set
            {
                lock (globalBindsLock)
                {
                    globalBinds = value;
                }
            }
        }

        /// <summary>
        /// Reads the field directly rather than through GlobalBinds, so it returns an empty list
        /// until the table has been loaded or assigned.
        /// </summary>
        public static List<IDataParameter> PredefinedBinds(IConnection connection)
        {
            List<IDataParameter> list;
            lock (globalBindsLock)
            {
                list = new List<IDataParameter>();
                if (globalBinds != null)
                {
                    foreach (DataRow row in globalBinds.Rows)
                    {
                        IDataParameter param = ParameterControl.GetParameter(connection, row);
                        list.Add(param);
                    }
                }
            }
            return list;
        }

        public static void AssignPredefinedBinds(SpecialExecuteContext context)
        {
            lock (globalBindsLock)
            {
                if (globalBinds != null)
                {
                    foreach (DataRow row in globalBinds.Rows)
                    {
                        IDataParameter param = ParameterControl.GetParameter(context.Connection, row);
                        string name = (string)row["Name"];
                        // Identifiers already in the context keep their value; globals only fill
                        // in names that are missing.
                        if (!context.Identifiers.ContainsKey(name))
                        {
                            context.Identifiers.Add(name, param);
                        }
                    }
                }
            }
        }
        
        public static void SaveFile()
        {
            XmlDocument document = new XmlDocument();
            XmlElement root = document.CreateElement("GlobalVariables");

            document.AppendChild(root);
            lock (globalBindsLock)
            {
                // With no table or no rows, only the empty GlobalVariables root is written, which
                // LoadFile treats as no variables.
                if (globalBinds != null && globalBinds.Rows.Count > 0)
                {
                    XmlElement ele = document.CreateElement("Variables");
                    StringWriter writer = new StringWriter();
                    // The table is stored with its schema as escaped text inside the Variables
                    // element.
                    globalBinds.WriteXml(writer, XmlWriteMode.WriteSchema);
                    ele.InnerText = writer.GetStringBuilder().ToString();
                    root.AppendChild(ele);
                }
            }
            string directoryName = System.IO.Path.Combine(Global.ApplicationDataDirectory, "GlobalVariables");
            DirectoryInfo directory = new DirectoryInfo(directoryName);
            if (!directory.Exists)
            {
                directory.Create();
            }
            XmlTextWriter xmlWriter = new XmlTextWriter(System.IO.Path.Combine(directoryName, filename), null);
            xmlWriter.Formatting = System.Xml.Formatting.Indented;
            document.Save(xmlWriter);
            xmlWriter.Close();
        }
        
        /// <summary>
        /// Load the file - but only the first time it is requested
        /// </summary>
        private static void LoadFile()
        {
            string directoryName = System.IO.Path.Combine(Global.ApplicationDataDirectory, "GlobalVariables");
            DirectoryInfo directory = new DirectoryInfo(directoryName);
            if (!directory.Exists)
            {
                directory.Create();
            }
            FileInfo file = new FileInfo(System.IO.Path.Combine(directoryName, "GlobalVariables.xml"));
            if (File.Exists(file.FullName))
            {
                XmlDocument document = new XmlDocument();
                document.XmlResolver = null;
                document.Load(file.FullName);
                // The root's InnerText is exactly the serialized table, since Variables is its
                // only child.
                if (!string.IsNullOrEmpty(document.DocumentElement.InnerText.Trim()))
                {
                    lock (globalBindsLock)
                    {
                        StringReader reader = new StringReader(document.DocumentElement.InnerText);
                        DataTable bindVariables = new DataTable("BindVariables");
                        bindVariables.ReadXml(reader);
                        globalBinds = BindVariables.GetBindVariableTable(bindVariables);
                    }
                }
            }
        }

    }
}
