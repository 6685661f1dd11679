/*
 * Opens a spreadsheet file and keeps its sheets as DataTables in a hashtable keyed by sheet name.
 * Names ending in ".xlsx" are opened through an ACE OLE DB connection and served by a sheet object
 * built on this provider. Other files are opened by FlexCel's XlsFile as delimited text, and their
 * sheet object is built on that XlsFile. OpenFile runs once per instance and then calls
 * LoadStructure, which fills the hashtable through the OLE DB connection and makes the first
 * enumerated key the active sheet. ActiveSheetTable and the sheet object both read the hashtable
 * through the active name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Collections;
using System.Data.OleDb;

using FlexCel.Core;
using FlexCel.Render;
using FlexCel.XlsAdapter;
using FlexCel.Pdf;
using FlexCel.WinForms;
using FlexCel.Report;

namespace Quest.DataCompare.PLExcel.ExcelOleDb
{
    public class ExcelOleDbProvider : ExcelProvider
    {
        // Excel file name with full path
        private string m_fileName = string.Empty;

        // Excel file
        private FileInfo m_fileInfo;

        /// <summary>
        /// The parameterless and AllowOverwrite constructors always create this. The file-name
        /// constructors create it only for names not ending in ".xlsx", so it stays null for those
        /// files and SaveFile then returns false.
        /// </summary>
        private XlsFile xFile;

        // delimiter that isolates a cell text
        private char delimiter = '"';

        // the total number of rows in current sheet
        private int m_rowcount = 1;

        // the total number of cols in current sheet
        private int m_colcount = 1;

        // Oledb connection to excel 2007 file
        private OleDbConnection m_oleDbConn;

        /// <summary>
        /// Sheet name to DataTable. Hashtable enumeration order follows hashing, not workbook
        /// order, and this affects both LoadStructure and lookups by position.
        /// </summary>
        private Hashtable m_sheets;

        /// <summary>
        /// An empty name means no sheet is selected, and ActiveSheetTable returns null.
        /// </summary>
        private string m_ActiveSheetname = string.Empty;
        private int m_ActiveSheetId = -1;

        private string m_WorkbookName = string.Empty;

        // if the factory class open the excel file, mark this true
        private bool m_fileopened = false;
        
        // new ExcelOleDbProvider
        public ExcelOleDbProvider()
            : base()
        {
            xFile = new XlsFile(false);
        }

        public ExcelOleDbProvider(bool AllowOverwrite)
            : base(AllowOverwrite)
        {
            xFile = new XlsFile(AllowOverwrite);
        }

        public ExcelOleDbProvider(FileInfo fInfo, bool Open, bool AllowOverwrite)
            : base(fInfo, Open, AllowOverwrite)
        {
            m_fileInfo = fInfo;
            m_fileName = m_fileInfo.FullName;
            // The extension test is case-insensitive, so "Book.XLSX" also skips XlsFile creation.
            if (!m_fileName.ToLowerInvariant().EndsWith(".xlsx"))
            {
                xFile = new XlsFile(AllowOverwrite);
            }

            if (Open)
            {
                // Opening here discards OpenFile's result, so a text file that fails to open
                // leaves the provider unopened without an error. Exceptions from the OLE DB path
                // propagate out of the constructor.
                OpenFile(fInfo.FullName);
            }
        }

        public ExcelOleDbProvider(string fName, bool Open, bool AllowOverwrite)
            : base(fName, Open, AllowOverwrite)
        {          
            m_fileName = fName;
            if (!m_fileName.ToLowerInvariant().EndsWith(".xlsx"))
            {
                xFile = new XlsFile(AllowOverwrite);
            }
            if (Open)
            {
                OpenFile(fName);
            }
        }

        // ExcelOleDBProvider.hashtable
        public override Hashtable htSheets
        {
            get
            {
                return this.m_sheets;
            }
            set
            {
                this.m_sheets = value;
            }
        }

        // get SheetCount
        public override int SheetCount
        {
            get
            {
                if (m_sheets != null)
                {
                    return m_sheets.Count;
                }
                return 0;
            }
        }

        // get/set ActiveSheet
        public override string ActiveSheet
        {
            get
            {
                return this.m_ActiveSheetname;
            }
            set
            {
                this.m_ActiveSheetname = value;
            }
        }
        
        // get active sheet table
        public override DataTable ActiveSheetTable
        {           
            get 
            {
                if (this.m_ActiveSheetname != string.Empty)
                {
                    if (m_sheets != null)
                    {
                        return (m_sheets[this.m_ActiveSheetname] as DataTable);
                    }
                    return null;
                }
                return null;
            }
        }

        // get real sheetId from active sheet name
        public override int ActiveSheetId
        {
            get
            {
                return this.m_ActiveSheetId;
            }
        }

        private CSheet m_sheet;
        public override CSheet Sheet
        {
            get
            {
                if (this.m_sheet == null)
                {
                    throw new ArgumentNullException("Sheets not loaded!");
                } 
                else
                {
                    return this.m_sheet;
                }
            }
        } 
        
        /************************************************************************/
        /* Open an Excel file                                                   */
        /************************************************************************/
        public override bool OpenFile(string fName)
        {
            // After one successful open, later calls return true without reading anything, even
            // when a different file name is passed.
            if (this.m_fileopened == true)
            {
                return true;
            }
            if (fName.ToLowerInvariant().EndsWith(".xlsx"))
            {
                 // The connection is opened and kept in m_oleDbConn, because LoadStructure reads
                 // every sheet through it right after this.
                 this.m_oleDbConn = getOleDbConnection(fName);                
                 this.m_sheet = new ExcelOleDbProviderSheet(this);    
            }
            else
            {
                try
                {
                    // Any exception while opening turns into false. m_fileopened stays false, so a
                    // later call can try again.
                    xFile.Open(fName, TFileFormats.Text, delimiter, 1, 1, null);
                }
                catch (Exception)
                {
                    return false;
                }
                // new sheet with current xlsFile
                this.m_sheet = new ExcelOleDbProviderSheet(this.xFile);
            }

            // m_fileopened is set only after LoadStructure returns, so if loading throws, the file
            // counts as not opened.
            LoadStructure();
            this.m_fileopened = true;
            return true;
        }

        public override bool SaveFile()
        {
            if (this.xFile == null)
            {
                return false;
            }
            // Writes back to the file XlsFile reports as active; the OLE DB path has nothing here
            // to save.
            this.xFile.Save(this.xFile.ActiveFileName);
            return true;
        }

        public override bool SaveFile(string FileName)
        {
            return true;
        }

        // Load active sheet
        public override void LoadStructure()
        {         
            // Clearing the name and counts first means a workbook with no sheets ends with no
            // active sheet, and ActiveSheetTable returns null.
            m_ActiveSheetname = string.Empty;
            m_rowcount = 0;
            m_colcount = 0;            
            getExcelSheets();
            if (m_sheets != null && m_sheets.Keys.Count > 0)
            {
                // Takes whichever key the Hashtable enumerates first and stops. This is not
                // necessarily the first sheet in the workbook.
                foreach (string key in m_sheets.Keys)
                {
                    this.m_ActiveSheetname = key;
                    break;
                }
                DataTable dt = m_sheets[this.m_ActiveSheetname] as DataTable;
                if(dt != null)
                {
                    m_rowcount = dt.Rows.Count;
                    m_colcount = dt.Columns.Count;
                }
            }
        }

        // get all sheets as a string collection
        public override ArrayList Sheets()
        {
            ArrayList sheets = new ArrayList();
            if (m_sheets != null)
            {
                foreach (string key in m_sheets.Keys)
                {
                    sheets.Add(key);
                }
            }
            return sheets;
        }

        // saving a table into an Excel 2007 sheet is not supported
        public override void SaveTable(DataTable SourceTable, string SheetName)
        {
            // With no file open the call quietly does nothing; otherwise it always throws.
            if (this.m_fileopened == false)
            {
                return;
            }
            throw new ArgumentNullException("Excel 2007 sheet cannot be saved in this version");
        }

        // saving a table into an Excel 2007 sheet is not supported
        public override void SaveTable(DataTable SourceTable, int SheetId)
        {
            if (this.m_fileopened == false)
            {
                return;
            }
            throw new ArgumentNullException("Excel 2007 sheet cannot be saved in this version");
        }

        //save to current sheet
        private void saveTable(DataTable sourceTable)
        {
            if (sourceTable == null)
            {
                throw new ArgumentNullException("DataTable is NULL!");
            }
            throw new ArgumentNullException("Excel 2007 sheet cannot be saved in this version");
        }

        // open an OLE DB connection to an Excel 2007 file
        private OleDbConnection getOleDbConnection(string filename)
        {
            // HDR=NO makes the provider return the first sheet row as data instead of column
            // names. IMEX=1 asks it to read mixed-type columns as text.
            string connectionString = string.Format("Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0};Extended Properties=\"Excel 12.0;IMEX=1;HDR=NO;\"", filename);
            OleDbConnection newConnection = new OleDbConnection(connectionString);
            newConnection.Open();
            return newConnection;
        }

        // get each sheet table from excel 2007 file
        private DataTable getExcelTable(OleDbConnection conn, string tableName)
        {
            // The sheet name gets "$" appended again, because the schema names had it removed in
            // getExcelSheets; the query returns the whole used sheet.
            OleDbDataAdapter adapter = new OleDbDataAdapter("select * from [" + tableName + "$]", conn);
            DataSet sheets = new DataSet();
            // get each table data
            adapter.Fill(sheets);
            // Filling a fresh DataSet puts the single result set at Tables[0].
            return sheets.Tables[0];
        }

        // get all table names from excel 2007 file and get the all tables
        private void getExcelSheets()
        {
            // Reusing and clearing the same hashtable lets a reload replace earlier tables without
            // changing the reference handed out by htSheets.
            if (m_sheets == null)
            {
                m_sheets = new Hashtable();
            }
            else
            {
                m_sheets.Clear();
            }
            // The Tables schema lists each sheet as a TABLE_NAME ending in "$", in single quotes
            // when the name contains spaces.
            DataTable sheetNames = m_oleDbConn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
            if (sheetNames == null)
            {
                throw new Exception("GetOleDbSchemaTable returned NULL");
            }

            string[] sheetnames = new string[sheetNames.Rows.Count];
            int count = 0;

            foreach (DataRow dr in sheetNames.Rows)
            {
                // Worked example: "'My Sheet$'" trims to "My Sheet$", and removing the last
                // character gives "My Sheet".
                string table_name = dr["TABLE_NAME"].ToString().Trim('\'');
                // remove the sheetname suffix ___$
                sheetnames[count] = table_name.Remove(table_name.Length -1);
                count++;
            }
            for (count = 0; count < sheetnames.Length; count++)
            {
                DataTable curTable = getExcelTable(m_oleDbConn, sheetnames[count]);
                if (curTable != null)
                {
                    // Hashtable.Add throws on a duplicate key, so two schema rows reducing to the
                    // same name stop the load.
                    m_sheets.Add(sheetnames[count], curTable);
                }
            }  
        }
    }
}
