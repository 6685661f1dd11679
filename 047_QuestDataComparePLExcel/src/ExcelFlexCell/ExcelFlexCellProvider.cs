/*
 * Implements ExcelProvider on top of a FlexCel XlsFile. OpenFile picks the file format from the
 * extension and opens the workbook. It then wraps the workbook in an ExcelFlexCellProviderSheet,
 * exposed as Sheet, and caches the active sheet's name, index and size through LoadStructure.
 * ActiveSheet, Sheets and SaveTable all move FlexCel's active sheet; ActiveSheet and SaveTable
 * call LoadStructure again so the cached values follow the move. Sheet throws until OpenFile has
 * run, and SaveTable does nothing while no file is open.
 */
using FlexCel.Core;
using FlexCel.XlsAdapter;
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;

namespace Quest.DataCompare.PLExcel.ExcelFlexCell
    {
    public class ExcelFlexCellProvider : ExcelProvider
        {
        #region FlexCel things
        private string m_fileName = string.Empty;
        private FileInfo m_fileInfo;
        private XlsFile xFile;
        #endregion
        private char delimiter = '"';

        private int m_rowcount = 1;
        private int m_colcount = 1;
        
        private string m_ActiveSheetname = string.Empty;
        private int m_ActiveSheetId = -1;

        private string m_WorkbookName = string.Empty;

        //override things
        public override bool ConnectionIsOpen 
        {
            get
            {
                // Becomes true only once OpenFile completes without throwing.
                return m_fileopened;
            }
        }
        /// <summary>
        /// Backing store for ActiveSheetTable, filled only through this setter; entries are looked
        /// up by sheet name.
        /// </summary>
        public override Hashtable htSheets 
        {
            get { return m_sheets; }
            set { m_sheets = value; }
        }

        public override int SheetCount
        {
            get
            {
                return xFile.SheetCount;
            }
        }

        public override string ActiveSheet 
        {
            get 
            {
                return m_ActiveSheetname; 
            }
            set
            {
                // The FlexCel active sheet changes and LoadStructure refreshes m_ActiveSheetname.
                xFile.ActiveSheetByName = value;
                LoadStructure();
            }
        }

        /// <summary>
        /// Looks up the table stored in htSheets under the cached active sheet name. Returns null
        /// when no name is cached, no hashtable is set, or the entry is missing or is not a
        /// DataTable.
        /// </summary>
        public override System.Data.DataTable ActiveSheetTable
        {
            get 
            {
                if (m_ActiveSheetname != string.Empty)
                {
                    if (m_sheets != null)
                        return m_sheets[m_ActiveSheetname] as DataTable;
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }
        public override int ActiveSheetId 
        {
            get 
            { 
                return m_ActiveSheetId; 
            }
        }
        public override CSheet Sheet 
        {
            // Before OpenFile creates the sheet wrapper, this throws rather than returning null.
            get 
            {
                if (m_sheet == null)
                {
                    throw new System.ArgumentNullException("Sheets not loaded!");
                }
                return m_sheet;
            }
        }
        //----------------------------------------------

        #region Private Fields

        private bool m_fileopened = false;
        private Hashtable m_sheets;
        private CSheet m_sheet; 

        #endregion

        #region Constructors

        public ExcelFlexCellProvider()
            : base()
        {
            xFile = new XlsFile(false);
        }

        /// <summary>
        /// The base constructor creates its own XlsFile in its private field; this class keeps a
        /// separate one.
        /// </summary>
        public ExcelFlexCellProvider(bool AllowOverwrite) : base(AllowOverwrite)
        {
            xFile = new XlsFile(AllowOverwrite);
        }

        /// <summary>
        /// The base receives Open false because a base call to the virtual OpenFile would run this
        /// override before xFile exists; the file is opened below, once xFile is set.
        /// </summary>
        public ExcelFlexCellProvider(FileInfo fInfo, bool Open, bool AllowOverwrite) : base(fInfo, false, AllowOverwrite)
        {
            m_fileInfo = fInfo;

            m_fileName = m_fileInfo.FullName;

            if (xFile == null)
            {
                xFile = new XlsFile(AllowOverwrite);
            }
            if (Open)
            {
                OpenFile(fInfo.FullName);
            }
        }              

        public ExcelFlexCellProvider(string fName, bool Open, bool AllowOverwrite) : base(fName, false, AllowOverwrite)
        {
            m_fileName = fName;

            if (xFile == null)
            {
                xFile = new XlsFile(AllowOverwrite);
            }
            if (Open)
            {
                OpenFile(fName);
            }
        }
        #endregion

        public override bool OpenFile(string fName)
        {
            // Once a file is open, later calls return true without opening the new name.
            if (m_fileopened)
            {
                return true;
            }

            TFileFormats format;
            // Any path ending in ".xlsx" is opened as Xlsx; all others are opened as Xls.
            if (fName.ToLowerInvariant().EndsWith(".xlsx"))
            {
                format = TFileFormats.Xlsx;
            }
            else
            {
                format = TFileFormats.Xls;
            }
            xFile.Open(fName,format, delimiter, 1, 1);
            // The wrapper, the structure and the flag are set only after Open succeeds, so if Open
            // throws the provider stays closed.
            m_sheet = new ExcelFlexCellProviderSheet(xFile);
            LoadStructure();
            m_fileopened = true;
            return true;
        }

        public override bool SaveFile()
        {
            // Saves under XlsFile.ActiveFileName, the file name FlexCel holds for the workbook.
            xFile.Save(xFile.ActiveFileName);

            return true;
        }

        public override bool SaveFile(string FileName)
        {
            // An empty name is rejected with ArgumentNullException before FlexCel is called.
            if (FileName == string.Empty)
            {
                throw new System.ArgumentNullException("File name is empty!");
            }

            xFile.Save(FileName);

            return true;
        }

        public override void LoadStructure()
        {
            // Copies FlexCel's active sheet name, its 1-based index, and the row and column counts
            // into fields.
            m_ActiveSheetname = xFile.SheetName;
            m_ActiveSheetId = xFile.ActiveSheet;
            m_rowcount = xFile.RowCount;
            m_colcount = xFile.ColCount;
        }

        public override ArrayList Sheets()
        {
            ArrayList retVal = new ArrayList();
            // Sheet indexes run from 1 to SheetCount. Each one is made active to read its name,
            // and the original index is restored afterwards, so the cached active-sheet values
            // stay correct without calling LoadStructure.
            int activeID= xFile.ActiveSheet;
            for (int i = 1; i <= this.SheetCount; i++)
            {
                xFile.ActiveSheet = i;
                retVal.Add(xFile.ActiveSheetByName);
            }
            xFile.ActiveSheet = activeID;
            return retVal;
        }

        public override void SaveTable(System.Data.DataTable SourceTable, string SheetName)
        {
            if (!m_fileopened)
            {
                return;
            }

            // Selects the sheet by name and clears it, then LoadStructure refreshes the cached
            // name and counts before writing.
            xFile.ActiveSheetByName = SheetName;
            xFile.ClearSheet();
            LoadStructure();

            saveTable(SourceTable);
        }

        public override void SaveTable(System.Data.DataTable SourceTable, int SheetId)
        {
            if (!m_fileopened)
            {
                return;
            }

            // Indexes are 1-based, so any value below 1 throws.
            if (SheetId < 1)
            {
                throw new ArgumentOutOfRangeException("SheetId must be over 1");
            }

            xFile.ActiveSheet = SheetId;
            xFile.ClearSheet();
            LoadStructure();

            saveTable(SourceTable);
        }

        private void saveTable(System.Data.DataTable sourceTable)
        {
            // A null table throws after the caller has already cleared the target sheet.
            if (sourceTable == null)
            {
                throw new System.ArgumentNullException("DataTable is NULL!");
            }

            // Captions go across row 1 starting at column A; DataColumn.Caption falls back to
            // ColumnName when no caption is set.
            for (int i = 0; i <= sourceTable.Columns.Count - 1; i++)
            {
                xFile.SetCellValue(1, i + 1, sourceTable.Columns[i].Caption);
            }
            // Same layout as the base class: captions in row 1, data row i in sheet row i+2. Every
            // value is written as text through ToString.
            for (int i = 0; i <= sourceTable.Rows.Count - 1; i++)
            {
                for (int j = 0; j <= sourceTable.Columns.Count - 1; j++)
                {
                    // DBNull values become empty text through ToString. Example: a 2-row, 3-column
                    // table fills A1:C1 with captions and A2:C3 with values.
                    xFile.SetCellValue(i + 2, j + 1, sourceTable.Rows[i][j].ToString());
                }
            }
        }
    }
}
