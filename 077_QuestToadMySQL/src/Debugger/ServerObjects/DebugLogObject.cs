using System;
using System.Collections.Generic;
using Quest.Toad.Db;
using Quest.Toad.ServerSideObject;

namespace Quest.Toad.MySQL.Debugger.ServerObjects
{
    public class DebugLogObject : DebugBaseObject
    {
        #region Data

        static DebugLogObject instance;  // Singleton instance.

        #endregion

        #region Properties

        public static DebugLogObject Instance
        {
            get
            {
                if (instance == null)
                    instance = new DebugLogObject();
                return instance;
            }
        }

        #endregion

        #region Constructors

        private DebugLogObject()
            : base(sql, "DEBUGLOG")
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the complete list of server objects this object is dependent on.
        /// </summary>
        public override List<IServerSideObject> Dependencies(IConnection connection)
        {
            // The DebugObjects server object must exist before this table can be created.
            return new List<IServerSideObject>() { DebugObjects.Instance };
        }
    
        #endregion

        #region ServerSideObject

        /// <summary>
        /// Gets wether this serverside object handles the connection
        /// </summary>
        /// <param name="connection">The conection to check</param>
        /// <returns>true if this object can handle the connection</returns>
        public override bool CanHandle(IConnection connection)
        {
            // Unlike DefinitionTableObject, this matches the connection by its type string, not
            // its class.
            return connection.Type == "MySQL" && connection.Version >= new DatabaseVersion(5, 0, 3);
        }
        #endregion

        #region SQL

        private static Sql sql = new Sql(typeof(DebugLogObject), "DebugLogTable", "Debug log table");

        ///<summary>
        ///Creates the SQL script needed for this ServerObject.
        ///</summary> 
        public static void Init()
        {
            sql.Add(
@"CREATE TABLE lorlefen.DEBUGLOG (
  id int NOT NULL AUTO_INCREMENT,
  connectionid int NOT NULL,
  type varchar(10) NOT NULL,
  db varchar(64) NULL,
  name varchar(64) NULL,
  value varchar(2000) NULL,
  PRIMARY KEY (id),
  INDEX (connectionid)
) ENGINE=InnoDB;"
, "MySQL", "5.0.3");
        }

        #endregion
    }
}
