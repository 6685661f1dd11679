/*
 * Describes the OBJECTTABLE table in the _TOADLS schema, at version 1.0, for MySQL connections at
 * 5.0.3 or later. ExistingVersion first requires its schema dependency to be present, then looks
 * the table up by name in the schema's object list. Init registers the CREATE TABLE text used to
 * build the table.
 */
using System;
using System.Collections.Generic;
using Quest.Toad.Db;
using Quest.Toad.ServerSideObject;
using Quest.Toad.Trl;
using Quest.Toad.MySQL.Doe;


namespace Quest.Toad.MySQL.LocalStorage
{
    public class ObjectTableObject : PermissionTableObject
    {
        private static ObjectTableObject instance;

        public static ObjectTableObject Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ObjectTableObject();
                }
                return instance;
            }
        }

        private ObjectTableObject()
            : base(sql, "_TOADLS", "OBJECTTABLE")
        {
        }

        public override DatabaseVersion Version
        {
            get { return new DatabaseVersion(1, 0); }
        }

        public override DatabaseVersion ExistingVersion(IConnection connection)
        {
            // If the schema object reports no version, the table cannot exist either, so the
            // lookup is skipped.
            foreach (IServerSideObject impl in Dependencies(connection))
            {
                if (impl.ExistingVersion(connection) == null)
                {
                    return null;
                }
            }

            string objectName = this.DatabaseObject;
            string type = this.ObjectType;
            string schema = this.Schema;
            // ObjectType and Schema come from the base class, and the resulting node lists the
            // objects of that type in the schema.
            ITrlList list = TrlScheme.CreateTrl(connection.TypeTrl.Location + type + "/" + TrlParser.Encode(schema), connection) as ITrlList;
            if (list != null)
            {
                foreach (ITrl trl in list.GetTrls())
                {
                    if (string.Compare(trl.Name, objectName, true) == 0)
                    {
                        ITrlImages trlImages = trl as ITrlImages;
                        // A name match counts as installed unless the node reports image index
                        // 394; a node without images always counts.
                        if (trlImages == null || trlImages.ImageIndex != 394)
                        {
                            return new DatabaseVersion(1, 0);
                        }
                    }
                }
            }
            return null;
        }

        public override List<IServerSideObject> Dependencies(IConnection connection)
        {
            return new List<IServerSideObject>(new IServerSideObject[] { ObjectSchemaObject.Instance });
        }

        public override bool CanHandle(IConnection connection)
        {
            // Unlike the debugger objects, this checks the connection's class rather than its Type
            // string.
            return connection is MySQLConnection
                && connection.Version >= new DatabaseVersion(5, 0, 3);
        }

        private static Sql sql = new Sql(typeof(ObjectTableObject), "ObjectTable",
            "Local storage objects table");

        public static void Init()
        {
            // id is the key and created is filled by the server, while lastaccess and description
            // may stay null.
            sql.Add("CREATE TABLE _TOADLS.OBJECTTABLE (\r\n  id VARCHAR(64) PRIMARY KEY NOT NULL,\r\n  created TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP,\r\n  lastaccess TIMESTAMP NULL,\r\n  description TEXT NULL\r\n);", "MySQL", "5.0.3");
        }
    }
}
