/*
 * Opens an Excel workbook for the comparison layer. It takes the file path from the connection
 * options' current schema and hands it to an ExcelAnalyzer, whose open state is what
 * ConnectionIsOpen reports. Connect always disconnects first, checks that the file exists, then
 * picks the analyzer mode from the file extension. Real queries go through CreateDbCommand, which
 * wraps the query, this connection and the sheet object in an ExcelCommand. The IDbConnection
 * members do nothing useful: State stays Closed, Open and Close are empty, and CreateCommand
 * returns null, while Dispose tears down the analyzer through Disconnect.
 */
using System;
using System.Data;
using System.Collections;
using System.Data.Common;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Helpers;
using System.IO;

namespace Quest.DataCompare.PLExcel
{
    public class ExcelConnection : BaseConnection, System.Data.IDbConnection, IDisposable
    {
        private string m_filename = string.Empty;
        private ExcelAnalyzer m_Analyzer = null;
        /// <summary>
        /// Resource text is fetched once, when the type is initialised. The file-in-use text is
        /// appended to I/O error messages in TestConnection.
        /// </summary>
        public readonly static string PLExcel_Connection_InstallExcel2007 = ResStrHelper.GetResString("PLExcel_Connection_InstallExcel2007");
        public readonly static string PLExcel_Connection_FileInUse = ResStrHelper.GetResString("PLExcel_Connection_FileInUse");

        public string Filename
        {
            get { return m_filename; }
            set { m_filename = value; }
        }

        public ExcelAnalyzer Analyzer
        {
            get { return m_Analyzer; }
        }

        public string XlsName
        {
            get { return System.IO.Path.GetFileNameWithoutExtension(m_filename); }
        }

        public override string[] GetDBsList()
        {
            // A workbook exposes a single pseudo database named excel.
            string[] dbs = { "excel" };
            return dbs;
        }

        public override void ExecuteNonQuery(string sCommand, IDbTransaction tran)
        {
        }

        public override System.Data.DataTable ExecuteQuery(string sQuery, SortedList slParameters)
        {
            // Queries are not run here, and callers always get an empty table with no columns.
            DataTable dt = new DataTable();
            return dt;
        }

        public bool ConnectionIsOpen
        {
            get
            {
                if (m_Analyzer != null)
                {
                    return m_Analyzer.ConnectionIsOpen;
                }
                return false;
            }
        }

        public override void Disconnect()
        {
            if (m_Analyzer != null)
            {
                m_Analyzer.Disconnect();
                // Clearing the field makes ConnectionIsOpen report false and lets the next Connect
                // build a fresh analyzer.
                m_Analyzer = null;
            }
           base.Disconnect();
        }

        public override void Connect()
        {
            this.Disconnect();
            // The path is taken from CurrentSchema and overwrites any value set through Filename.
            m_filename = m_ConnectionOptions.CurrentSchema;
            
            if (!System.IO.File.Exists(m_filename) || m_filename == String.Empty)
            {
                throw new Exception(String.Format("File {0} not found.", m_filename));
            }
            // The Disconnect above leaves m_Analyzer null, so once the file exists this branch
            // always builds a new analyzer.
            if (m_filename.Length > 0 && m_Analyzer == null)
            {                
                ExcelProviderTypes mode;
                // The test ignores case: "Book.XLSX" selects OleDb, while "Book.xls" or any other
                // extension selects FlexCell.
                if (m_filename.ToLowerInvariant().EndsWith(".xlsx") == false)
                {
                    mode = ExcelProviderTypes.FlexCell;
                }
                else
                {
                    mode = ExcelProviderTypes.OleDb;
                }
                    

                m_Analyzer = new ExcelAnalyzer(false, mode);
                m_Analyzer.Connect(m_filename);
            }
            
        }

        public ExcelConnection Connection
        {
            // Casts the base class's connection field, so an InvalidCastException is thrown if
            // that field holds anything other than an ExcelConnection.
            get { return (ExcelConnection)m_idbConnection; }
        }

        public override System.Data.Common.DbCommand CreateDbCommand(string query, ObjectWithColumns obj)
        {
            return new ExcelCommand(query, this, (ExcelObjectWithColumns)obj);
        }

        public override bool TestConnection(out string Message)
        {
            Message = string.Empty;
            try
            {
                Connect();
            }
            catch (System.IO.IOException ioex)
            {
                // An IOException gets the file-in-use hint appended to its message; any other
                // exception passes its message through unchanged.
                Message = ioex.Message + System.Environment.NewLine + ExcelConnection.PLExcel_Connection_FileInUse;
                return false;
            }
            catch (Exception ex)
            {
                Message = ex.Message;
                return false;
            }
            finally
            {
                // Runs on success as well as on failure, so a successful test does not leave an
                // analyzer open.
                if (this.ConnectionIsOpen)
                {
                    Disconnect();
                }
            }
            return true;
        }

        #region IDbConnection

        public string ConnectionString
        {
            get
            {
                return string.Empty;
            }
            set
            {
                //no care
            }
        }

        public int ConnectionTimeout
        {
            get { return 0; }
        }

        public string Database
        {
            get { return String.Empty; }
        }

        public ConnectionState State
        {
            get { return ConnectionState.Closed; }
        }

        /// <summary>
        /// Begins the transaction.
        /// </summary>
        /// <returns></returns>
        public new IDbTransaction BeginTransaction()
        {
            return null;
        }

        /// <summary>
        /// Begins the transaction.
        /// </summary>
        /// <param name="il">Isolation level.</param>
        /// <returns></returns>
        public IDbTransaction BeginTransaction(IsolationLevel il)
        {
            return null;
        }

        public void Close()
        {

        }

        /// <summary>
        /// Creates the command.
        /// </summary>
        /// <returns></returns>
        public IDbCommand CreateCommand()
        {
            return null;
        }

        public void Open()
        {

        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Disconnect();
        }

        #endregion
    }
}
