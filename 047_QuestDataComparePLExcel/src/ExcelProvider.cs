/*
 * Base type for the Excel providers. Its virtual members return placeholders (false, null, -1 or
 * no action) that a derived provider such as the FlexCel one overrides, and NoRepeatColumns is
 * shared by all of them. The file-name constructors create an XlsFile only for names not ending in
 * .xlsx. When Open is true, they call the virtual OpenFile, which runs the derived override before
 * the derived constructor body. Private helpers read workbooks through the ACE OLE DB provider,
 * caching every sheet's table in m_sheets, and write a DataTable through FlexCel.
 */
namespace Quest.DataCompare.PLExcel
{
    using System;
    using System.Collections;
    using System.Data.OleDb;
    using System.Data;
    using FlexCel.Core;
    using FlexCel.XlsAdapter;
    using System.IO;
    #region ExcelProvider

    /// <summary>
    /// Base class which allow work with Excel files
    /// </summary>
    public class ExcelProvider
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ExcelProvider"/> class.
        /// </summary>
        public ExcelProvider()
        {
            xFile = new XlsFile(false);
        }

        /// <summary>
        /// Constructor for overwriting property
        /// </summary>
        public ExcelProvider(bool AllowOverwrite)
        {
            xFile = new XlsFile(AllowOverwrite);
        }

        /// <summary>
        /// Constructor for FileInfo
        /// </summary>
        public ExcelProvider(FileInfo fInfo, bool Open, bool AllowOverwrite)
        {
            // Only a name not ending in .xlsx gets an XlsFile here.
            m_fileInfo = fInfo;

            m_fileName = m_fileInfo.FullName;

            if (!m_fileName.ToLowerInvariant().EndsWith(".xlsx"))
            {
                xFile = new XlsFile(AllowOverwrite);
            }
            if (Open)
            {
                OpenFile(fInfo.FullName);
            }
        }

        /// <summary>
        /// Constructor for FileName
        /// </summary>
        public ExcelProvider(string fName, bool Open, bool AllowOverwrite)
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

        #endregion

        #region Public Methods

        public virtual void CloseFile()
        {
        }

        /// <summary>
        /// Opens the specified file.
        /// </summary>
        /// <param name="fName">File path.</param>
        /// <returns>True if file was opened successfully else returns false</returns>
        public virtual bool OpenFile(string fName) { return false; }

        public virtual bool SaveFile() { return false; }

        /// <summary>
        /// Saves file with specified name
        /// </summary>
        /// <param name="FileName">Name of the file.</param>
        public virtual bool SaveFile(string FileName) { return false; }

        /// <summary>
        /// Loads file info from opened file. For example: Sheet count
        /// </summary>
        public virtual void LoadStructure() { }

        public virtual ArrayList Sheets()
        {
            return null;
        }

        /// <summary>
        /// Suffixes repeated non-empty names in place and returns the same list; null gives a new
        /// empty list. Each later copy of a name, after its first occurrence, becomes name_1,
        /// name_2 and so on. Example: A, B, A, A becomes A, B, A_1, A_2. Blank entries are left
        /// unchanged.
        /// </summary>
        public System.Collections.Generic.List<string> NoRepeatColumns(System.Collections.Generic.List<string> cols)
        {
            if (cols == null)
                return new System.Collections.Generic.List<string>();
            for (int i = 0; i < cols.Count; i++)
            {
                if(!string.IsNullOrEmpty(cols[i]))
                {
                    // Starting at the first occurrence means that copy keeps its name whatever
                    // position i is at.
                    int index=cols.IndexOf(cols[i]);
                    int same = 1;
                    while (index < cols.Count)
                    {
                        if (index != cols.IndexOf(cols[i]) &&
                            cols[i].CompareTo(cols[index]) == 0)
                        {
                            cols[index] = cols[index] + "_" + same;
                            same++;          
                        }
                        index++;
                    }
                }
                
            }
            return cols;
        }

        public virtual int SheetCount
        {
            get { return -1; }
        }

        public virtual string ActiveSheet
        {
            get { return null; }
            set { }
        }

        public virtual bool ConnectionIsOpen
        {
            get { return false; }
        }

        public virtual System.Data.DataTable ActiveSheetTable { get { return null;} }

        public virtual int ActiveSheetId
        {
            get { return -1; }
        }

        public virtual System.Collections.Hashtable htSheets
        {
            get { return null; }
            set { }
        }

        public virtual CSheet Sheet 
        {
            get 
            {
                return null;
            }
        }

        public virtual void SaveTable(System.Data.DataTable SourceTable, string SheetName) { }

        public virtual void SaveTable(System.Data.DataTable SourceTable, int SheetId) { }

        #endregion

        #region Private Fields

        private string m_fileName = string.Empty;
        private string m_ActiveSheetname = string.Empty;
        private string m_WorkbookName = string.Empty;

        #endregion

        /// <summary>
        /// Row 1 takes the column captions. Data row i is written to sheet row i+2.
        /// </summary>
        private void saveTable(System.Data.DataTable sourceTable)
        {
            if (sourceTable == null)
            {
                throw new System.ArgumentNullException("DataTable is NULL!");
            }
            // When m_useOleDb is set, saving is refused with an exception; otherwise the file gets
            // the same layout that the derived provider writes.
            if (!m_useOleDb)
            {
                for (int i = 0; i <= sourceTable.Columns.Count - 1; i++)
                {
                    xFile.SetCellValue(1, i + 1, sourceTable.Columns[i].Caption);
                }
                for (int i = 0; i <= sourceTable.Rows.Count - 1; i++)
                {
                    for (int j = 0; j <= sourceTable.Columns.Count - 1; j++)
                    {
                        xFile.SetCellValue(i + 2, j + 1, sourceTable.Rows[i][j].ToString());
                    }
                }
            }
            else
            {
                throw new System.ArgumentNullException("Excel 2007 sheet cannot be saved in this version");
            }

        }

        private OleDbConnection getOleDbConnection(string filename)
        {
            // HDR=NO makes the first sheet row come back as data rather than as column names, and
            // IMEX=1 has the ACE driver read mixed-type columns as text. The connection is opened
            // before it is returned, and the caller owns it.
            string sqlConn = String.Format("Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0};Extended Properties=\"Excel 12.0;IMEX=1;HDR=NO;\"", filename);

            OleDbConnection conn = new OleDbConnection(sqlConn);
            conn.Open();
            return conn;
        }

        private DataTable getExcelTable(OleDbConnection conn, string tableName)
        {
            // Sheets are addressed as [name$], the form the ACE driver uses for a whole worksheet.
            OleDbCommand excelCommand = new OleDbCommand("select * from [" + tableName + "$]", conn);
            OleDbDataReader excelReader = excelCommand.ExecuteReader();

            //parameters for datatable
            int rows = 0;
            int columns = 0;

            while (excelReader.Read())
            {
                int fCount = excelReader.FieldCount;

                if (fCount > columns)
                    columns = fCount;

                rows++;
            }

            // The sheet is read a second time through a data adapter, and the first table of the
            // filled DataSet is returned.
            OleDbDataAdapter excelTableAdapter = new OleDbDataAdapter("select * from [" + tableName + "$]", conn);
            DataSet excelDataSet = new DataSet();
            excelTableAdapter.Fill(excelDataSet);
            return excelDataSet.Tables[0];
        }

        private void getExcelSheets()
        {
            // Reuses the cache after clearing it, so after this call it holds only the sheets of
            // the current connection.
            if (m_sheets == null)
            {
                m_sheets = new Hashtable();
            }
            else
            {
                m_sheets.Clear();
            }

            // Lists the workbook's tables from the OLE DB schema; a null result is turned into an
            // exception.
            DataTable sheetsTable = m_oleDbConn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
            if (sheetsTable == null)
            {
                throw new Exception("GetOleDbSchemaTable returned NULL");
            }

            //prepare array of sheet names
            string[] sheetsNames = new string[sheetsTable.Rows.Count];
            int index = 0;
            foreach (DataRow dr in sheetsTable.Rows)
            {
                string sheetName = dr["TABLE_NAME"].ToString().Trim('\'');
                // Drops the surrounding quotes and the trailing "$" of the schema name; getExcelTable
                // adds the "$" back.
                sheetsNames[index] = sheetName.EndsWith("$") ? sheetName.Remove(sheetName.Length - 1) : sheetName;
                index++;
            }

            //cache all sheet tables
            index = 0;
            while (index < sheetsNames.Length)
            {
                // Each table is stored under its name without the "$"; Hashtable.Add throws if two
                // schema rows yield the same name.
                DataTable dt = getExcelTable(m_oleDbConn, sheetsNames[index]);
                if (dt != null)
                {
                    m_sheets.Add(sheetsNames[index], dt);
                }
                index++;
            }
        }

        #region Private Fields
        private FileInfo m_fileInfo;
        private XlsFile xFile;
        /// <summary>
        /// Selects the branch in saveTable that throws instead of writing.
        /// </summary>
        private bool m_useOleDb = false;
        private OleDbConnection m_oleDbConn;

        /// <summary>
        /// Cache from sheet name to DataTable, filled by getExcelSheets.
        /// </summary>
        private Hashtable m_sheets;
        #endregion

    }

    #endregion
}
