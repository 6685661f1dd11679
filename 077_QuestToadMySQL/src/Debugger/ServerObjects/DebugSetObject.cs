/*
 * Declares the DEBUGSET procedure as a server-side object. Init registers its CREATE PROCEDURE
 * text for MySQL 5.0.3 and later, and the private constructor hands that Sql holder and the object
 * name to the base class.
 */
using System;
using Quest.Toad.Db;
using Quest.Toad.ServerSideObject;
using System.Collections.Generic;
using Quest.Toad.Trl;

namespace Quest.Toad.MySQL.Debugger.ServerObjects
{
    /// <summary>
    /// DEBUGSET stored procedure in lorlefen, which records a named value into DEBUGLOG for the
    /// calling session.
    /// </summary>
    public class DebugSetObject : DebugBaseObject
    {
        private static DebugSetObject instance;

        public static DebugSetObject Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DebugSetObject();
                }
                return instance;
            }
        }

        /// <summary>
        /// The static sql field is set during type initialization, before Instance can call this
        /// constructor, so base always receives a non-null holder.
        /// </summary>
        private DebugSetObject()
            : base(sql, "DEBUGSET")
        {
        }

        #region IServerSideObject Members

        public override bool CanHandle(IConnection connection)
        {
            return connection.Type == "MySQL"
                && connection.Version >= new DatabaseVersion(5, 0, 3);
        }

        protected override string ObjectType
        {
            get { return "STOREDPROC"; }
        }

        public override List<IServerSideObject> Dependencies(IConnection connection)
        {
            // DEBUGLOG must exist first, because the procedure inserts into it.
            return new List<IServerSideObject>(new IServerSideObject[] { DebugLogObject.Instance });
        }

        public override object GetCustomizationObject(IConnection connection)
        {
            return null;
        }

        static Sql sql = new Sql(typeof(DebugSetObject), "DebugSetFunction",
            "Debug set function");

        public static void Init()
        {
            // Each call stores one row keyed by connection_id(). The type column is 'Value'
            // followed by t, so t = 'L' stores 'ValueL'.
            sql.Add("CREATE PROCEDURE lorlefen.DEBUGSET(IN n VARCHAR(64), IN t ENUM('P','L'), IN v VARCHAR(20000))\r\nREADS SQL DATA\r\nBEGIN\r\n  INSERT INTO DEBUGLOG (connectionid, type, name, value) VALUES (connection_id(), CONCAT('Value',t), n, v);\r\nEND;", "MySQL", "5.0.3");
        }

        #endregion
    }
}
