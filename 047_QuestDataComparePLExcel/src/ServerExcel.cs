/*
 * Adapts the generic server to Excel sources. It creates an ExcelConnection, leaves names
 * unquoted, reports no database concept and treats any non-null exception as specific. Sheets
 * listed in ExtraParameters[0] have their cached Data cleared, both when parameters are copied
 * from a server with the same current schema and when a comparison finishes. This matters because
 * the Excel data reader loads a sheet only when its Data is null.
 */
using System;
using System.Collections.Generic;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLExcel
{
    public class ServerExcel : Server
    {
        public const string ExcelID = "excel";

        public ServerExcel()
        {
            this.m_ioConnection = new ExcelConnection();
        }

        public override string Quote(string name)
        {
            if (name == null)
            {
                return string.Empty;
            }            
            // Excel sheet and column names are used as they are; null becomes an empty string.
            return name;
        }

        public override Database SelectedDatabase
        {
            get 
            {
                if (this.m_Database == null)
                {
                    // The database object is created on first access and reused afterwards.
                    base.CreateDatabaseObject(ServerExcel.ExcelID);
                }
                return this.m_Database;
            }
        }

        public override ServerType ServerType
        {
            get { return ServerType.Excel; }
        }

        public override bool HasDatabaseConcept
        {
            get { return false; }
        }

        public override string DisplayText
        {
            get
            {
                return (this.Connection.Parameters.DataSource + "  [" + Server.GetServerTitle(this.ServerType) + "]");
            }
        }

        protected override Database newDbObject()
        {
            return new ExcelDatabase();
        }

        public override bool IsSpecificSqlException(Exception e)
        {
            return e != null;
        }

        public override void CopyExtraParametersFrom(Server server)
        {
            if (server == null)
            {
                return;
            }

            base.CopyExtraParametersFrom(server);

            // A server with no extra parameters still gets the base copy, but no sheets are
            // touched.
            if (server.ExtraParameters == null || server.ExtraParameters.Length <= 0)
            {
                return;
            }

            if (server.ExtraParameters[0] is List<DataSheet>)
            {
                var sources = (List<DataSheet>)server.ExtraParameters[0];
                // Sheets are cleared only when both servers use the same current schema; otherwise
                // they keep their loaded data.
                if (this.Connection.Parameters.CurrentSchema != server.Connection.Parameters.CurrentSchema)
                {
                    return;
                }

                foreach (var sheet in sources)
                {
                    sheet.Data = null;
                }
            }
        }

        public override void OnComparisonFinished()
        {
            // This expects the server's ExtraParameters[0] to hold a List<DataSheet>; any other
            // content makes the cast throw before the base handler runs.
            foreach (var sheet in (List<DataSheet>)base.Server.ExtraParameters[0])
            {
                sheet.Data = null;
            }

            base.OnComparisonFinished();
        }
    }
}
