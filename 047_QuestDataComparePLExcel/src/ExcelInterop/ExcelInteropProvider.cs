/*
 * Reads a workbook through Excel automation and caches every worksheet as a DataTable of cell
 * display text. OpenFile switches the thread culture to en-US, opens the file read-only, builds
 * the sheet wrapper and calls LoadStructure. LoadStructure records the active sheet and fills
 * m_sheets through getExcelSheets and getExcelTable. ActiveSheetTable then serves the cached table
 * for the sheet named in m_ActiveSheetname. CloseFile must follow, to release the COM objects,
 * quit Excel and restore the culture saved by OpenFile; saving is not supported.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Runtime.InteropServices;
using System.Globalization;
using System.Threading;

namespace Quest.DataCompare.PLExcel.ExcelInterop
{
    /// <summary>
    /// Microsoft Interop provider
    /// </summary>
    public class ExcelInteropProvider : ExcelProvider
    {
        /// <summary>
        /// Maps each worksheet name to the DataTable loaded for it, and is rebuilt by every
        /// LoadStructure call.
        /// </summary>
        private Hashtable m_sheets;
        // Excel application object
        private Microsoft.Office.Interop.Excel.Application m_app;
        private Microsoft.Office.Interop.Excel.Workbooks wbs;
        private Microsoft.Office.Interop.Excel.Workbook wb;
        private string m_fileName = string.Empty;
        private int m_rowcount = 1;
        private int m_colcount = 1;
        private string m_ActiveSheetname = string.Empty;
        private string m_WorkbookName = string.Empty;
        /// <summary>
        /// Holds the thread culture saved by OpenFile, which CloseFile puts back.
        /// </summary>
        private System.Globalization.CultureInfo Oldci;
        private CSheet m_sheet = null;

        public override bool ConnectionIsOpen
        {
            get 
            {
                // Reports true as soon as the Application object exists, and OpenFile creates that
                // object even when the file then turns out to be missing.
                if (m_app == null) return false;
                return true;
            }        
        }

        public override Hashtable htSheets
        {
            get { return m_sheets; }
            set { m_sheets = value; }
        }

        public override int SheetCount
        {
            // Counts the Sheets collection, which can include chart sheets, whereas Sheets() lists
            // only worksheets.
            get { return wb.Sheets.Count; }
        }

        public override string ActiveSheet
        {
            get { return m_ActiveSheetname; }
            set 
            {
                // A null name is ignored. The named sheet is activated in Excel, but the cached
                // tables are not reloaded.
                if (value != null)
                {
                    m_ActiveSheetname = value;
                    ((Microsoft.Office.Interop.Excel.Worksheet)wb.Sheets[value]).Activate();
                }
            }
        }

        public override DataTable ActiveSheetTable
        {
            get
            {
                // Returns null when no sheet is active or nothing has been loaded. The table comes
                // from the cache filled at open time, not from Excel.
                string name = m_ActiveSheetname;
                if (name != string.Empty)
                {
                    if (m_sheets != null)
                    {
                        DataTable tbl = m_sheets[name] as DataTable;
                        return tbl;
                    }

                    return null;
                }

                return null;
            }
        }

        public override int ActiveSheetId
        {
            get { return -1; }
        }      

        public override CSheet Sheet
        {
            get 
            {
                // The sheet is set only by a successful OpenFile, so reading Sheet before that
                // throws.
                if (m_sheet == null) throw new ArgumentNullException("Sheets not loaded!");
                return m_sheet; 
            }
        }

        public ExcelInteropProvider()
        {
        }

        public ExcelInteropProvider(bool AllowOverwrite)
            : base(AllowOverwrite)
        { }

        /// <summary>
        /// 关闭Excel
        /// </summary>
        public override void CloseFile()
        {
            base.CloseFile();
            if (m_app != null)
            {
                try
                {
                    if (wb != null)
                    {
                        // Excel indexes sheets from 1. Each sheet wrapper is released until its
                        // reference count reaches zero, and only then is the workbook released.
                        for (int i = 1; i <= wb.Sheets.Count; i++)
                        {
                            object wt = wb.Sheets[i];
                            try
                            {
                                while (System.Runtime.InteropServices.Marshal.ReleaseComObject(wt) > 0)
                                {
                                }
                                wt = null;
                            }
                            catch { }

                        }
                        try
                        {
                            while (System.Runtime.InteropServices.Marshal.ReleaseComObject(wb) > 0)
                            {
                            }
                        }
                        catch { }

                        wb = null;
                    }
                    if (wbs != null)
                    {
                        try
                        {
                            while (System.Runtime.InteropServices.Marshal.ReleaseComObject(wbs) > 0)
                            {
                            } ;
                        }
                        catch { }
                        wbs = null;
                    }
                    // The getter returns m_app, which is known to be non-null here, so no new
                    // Excel instance is started.
                    app.Quit();
                    try
                    {
                        while (System.Runtime.InteropServices.Marshal.ReleaseComObject(app) > 0)
                        {
                        } ;
                    }
                    catch
                    {
                    }
                    this.app = null;
                    // 垃圾回收
                    GC.GetTotalMemory(true);
                    Thread.CurrentThread.CurrentCulture = Oldci;
                    // Together with GetTotalMemory(true) above, these full collections, with
                    // finalizers run in between, let any remaining COM wrappers release their
                    // Excel references.
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    GC.Collect();

                }
                catch (Exception)
                {
                }
            }
        }

        public Microsoft.Office.Interop.Excel.Application app
        {
            get
            {
                // The Application is created lazily, so any access to app, including the one in
                // OpenFile, starts Excel.
                if (m_app == null)
                {
                    m_app = new Microsoft.Office.Interop.Excel.Application();
                }
                return m_app;
            }
            set
            {

                m_app = value;
            }
        }

        public override bool OpenFile(string fName)
        {
            this.Oldci = Thread.CurrentThread.CurrentCulture;
            // Excel is driven under en-US for the whole session, and CloseFile restores the saved
            // culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            wbs = app.Workbooks;
            // Suppresses Excel's prompts so that opening and closing run without user interaction.
            app.DisplayAlerts = false;
            if (wbs != null)
            {
                if (System.IO.File.Exists(fName))
                {
                    // The third argument opens the workbook read-only; every other option keeps
                    // Excel's default.
                    wb = wbs.Open(fName, Type.Missing, true, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                        Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);

                    m_sheet = new ExcelInteropProviderSheet(this, wb);

                    LoadStructure();

                    return true;
                }
                else
                {
                    return false;
                }
            }



            return false;
        }

        public override bool SaveFile()
        {
            return false;
        }

        public override bool SaveFile(string FileName)
        {
            return false;
        }

        public override void LoadStructure()
        {
            m_ActiveSheetname = ((Microsoft.Office.Interop.Excel.Worksheet)wb.ActiveSheet).Name;
            // These row and column counts are those of the whole worksheet grid, not of its used
            // range.
            m_rowcount = ((Microsoft.Office.Interop.Excel.Worksheet)wb.ActiveSheet).Rows.Count;
            m_colcount = ((Microsoft.Office.Interop.Excel.Worksheet)wb.ActiveSheet).Columns.Count;
            getExcelSheets();

        }

        public override System.Collections.ArrayList Sheets()
        {
            System.Collections.ArrayList list = new System.Collections.ArrayList();
            if (wb != null)
            {
                foreach (Microsoft.Office.Interop.Excel.Worksheet wt in wb.Worksheets)
                {
                    list.Add(wt.Name);
                }
            }


            return list;
        }

        public override void SaveTable(DataTable SourceTable, string SheetName)
        {
        }

        public override void SaveTable(DataTable SourceTable, int SheetId)
        {
        }

        #region Private Methods
        //获取sheet的数据
        private DataTable getExcelTable(string tableName)
        {
            DataTable excelTable = new DataTable();

            Microsoft.Office.Interop.Excel.Worksheet wt = (Microsoft.Office.Interop.Excel.Worksheet)wb.Sheets[tableName];
            Microsoft.Office.Interop.Excel.Range rg = wt.UsedRange;
            object[,] arr = rg.Value2 as object[,];
            // Columns run from 1 to the last used column, so empty leading columns are kept. For
            // example, a used range that starts at column 3 and spans 2 columns gives columns
            // named "1" to "4", and the first two hold empty text.
            for (int i = 1; i < rg.Columns.Count + rg.Column; i++)
            {
                excelTable.Columns.Add(i.ToString());
            }
            // Rows likewise start at sheet row 1, so blank rows above the used range become rows
            // of empty strings.
            for (int i = 1; i < rg.Rows.Count + rg.Row; i++)
            {
                DataRow dr = excelTable.NewRow();
                object[] objcell = new object[rg.Columns.Count + rg.Column - 1];
                for (int j = 1; j < rg.Columns.Count + rg.Column; j++)
                {
                    Microsoft.Office.Interop.Excel.Range rgRows = (Microsoft.Office.Interop.Excel.Range)wt.Cells[i, j];
                    // Sets shrink-to-fit on the cell before its Text is read. The workbook is open
                    // read-only, and nothing here saves it.
                    rgRows.ShrinkToFit = true;
                    // Text is the value as displayed under its number format, so every cell is
                    // stored as a string.
                    objcell.SetValue(rgRows.Text.ToString(), j - 1);

                    try
                    {
                        // Each cell Range is released at once, so per-cell COM wrappers do not
                        // pile up across large sheets.
                        while (System.Runtime.InteropServices.Marshal.ReleaseComObject(rgRows) > 0)
                        {
                        } ;
                    }
                    catch { }
                }
                dr.ItemArray = objcell;
                excelTable.Rows.Add(dr);
            }
            try
            {
                while (System.Runtime.InteropServices.Marshal.ReleaseComObject(rg) > 0)
                {
                } ;
            }
            catch { }
            return excelTable;
        }
        //获取所有sheet的数据
        private void getExcelSheets()
        {
            if (m_sheets == null)
            {
                m_sheets = new Hashtable();
            }
            else
            {
                m_sheets.Clear();
            }
            // Sized from Worksheets.Count, so every slot is filled with a worksheet name.
            string[] strTableNames = new string[wb.Worksheets.Count];
            Microsoft.Office.Interop.Excel.Sheets sts = wb.Worksheets;
            int i = 0;
            foreach (Microsoft.Office.Interop.Excel.Worksheet wt in sts)
            {
                strTableNames[i] = wt.Name;
                i++;
            }
            // Names are gathered first, and then each sheet is loaded into the cache by name.
            for (i = 0; i < strTableNames.Length; i++)
            {
                DataTable dt = getExcelTable(strTableNames[i]);
                if (dt != null)
                    m_sheets.Add(strTableNames[i], dt);
            }
            try
            {
                while (System.Runtime.InteropServices.Marshal.ReleaseComObject(sts) > 0)
                {
                } ;
            }
            catch { }
        }
        #endregion
    }
}
