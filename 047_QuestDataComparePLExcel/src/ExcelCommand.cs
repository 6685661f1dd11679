/*
 * Adapts the DbCommand contract to Excel so generic comparison code can get a reader. The
 * constructor captures the query text, the ExcelConnection and the sheet object. Calling
 * ExecuteReader directly, or through the base class's behavior-taking overloads via
 * ExecuteDbDataReader, builds a new ExcelDataReader from those three values. Everything else does
 * nothing useful: parameters, transactions, timeouts, scalar and non-query execution return null,
 * zero, -1 or a fixed value.
 */
using System;
using System.Data.Common;
using System.Data;


namespace Quest.DataCompare.PLExcel
{
    /// <summary>
    /// provides command to execute agains excel
    /// </summary>
    public class ExcelCommand : DbCommand
    {        
        private ExcelConnection m_connection = null;
        /// <summary>
        /// Backs the base Connection property and is kept apart from m_connection, so assigning
        /// Connection does not change which connection ExecuteReader passes to the reader.
        /// </summary>
        private DbConnection m_dbConnection = null;
        private string m_sqlCommand = string.Empty;
        private ExcelObjectWithColumns m_obj = null;

        public override string CommandText
        {
            get
            {
                return m_sqlCommand;
            }
            set
            {
                m_sqlCommand = value;
            }
        }

        protected override DbConnection DbConnection
        {
            get
            {
                return m_dbConnection;
            }
            set
            {
                m_dbConnection = value;
            }
        }

        public override CommandType CommandType
        {
            get
            {
                return CommandType.Text;
            }
            set
            {
                //no care
            }
        }

        public ExcelObjectWithColumns Object
        {
            get { return m_obj; }
            set { m_obj = value; }
        }

        public ExcelCommand(string sqlString, ExcelConnection connection, ExcelObjectWithColumns obj)
            : base()
        {
            m_sqlCommand = sqlString;
            m_connection = connection;
            m_obj = obj;
        }
        
        public DbDataReader ExecuteReader()
        {
            // A fresh reader is created on each call, using the text, connection and object
            // captured by the constructor or changed later through CommandText and Object.
            ExcelDataReader reader = new ExcelDataReader(m_connection, m_sqlCommand, m_obj);
            return reader;
        }

        protected override DbDataReader ExecuteDbDataReader(System.Data.CommandBehavior behavior)
        {
            // The CommandBehavior flags are ignored, so options such as closing the connection
            // together with the reader are not applied here.
            return this.ExecuteReader();
        }

        public override int CommandTimeout
        {
            get
            {
                return 0;
            }
            set
            {
                //no care
            }
        }

        /// <summary>
        /// Callers that read Parameters get null, so parameters cannot be added to this command.
        /// </summary>
        protected override DbParameterCollection DbParameterCollection
        {
            //no care
            get { return null; }
        }

        protected override DbTransaction DbTransaction
        {
            // no care
            get
            {
                return null;
            }
            set
            {
                //no care
            }
        }

        public override bool DesignTimeVisible
        {
            //no care
            get
            {
                return false;
            }
            set
            {
                // no care
            }
        }

        public override UpdateRowSource UpdatedRowSource
        {
            // no care
            get
            {
                return UpdateRowSource.None;
            }
            set
            {
                // no care
            }
        }

        public override void Cancel()
        {
            //no care
        }

        protected override DbParameter CreateDbParameter()
        {
            //no care
            return null;
        }

        public override int ExecuteNonQuery()
        {
            //no care
            return -1;
        }
        
        public override object ExecuteScalar()
        {
            //no care
            return null;
        }

        public override void Prepare()
        {
        }
    }
}
