/*
 * Reads one cell. Indexing it with a 1-based row and column takes the cell's text from the
 * provider's active-sheet DataTable. A type label ("string", "double" or "datetime") is chosen
 * from the number format of the matching range in the interop worksheet. The worksheet is used
 * only for that format. The indexer remembers the last coordinates it was given.
 */
using System;
using System.Data;

using FlexCel.Core;
using FlexCel.Render;
using FlexCel.XlsAdapter;
using FlexCel.Pdf;
using FlexCel.WinForms;
using FlexCel.Report;
using Excel = Microsoft.Office.Interop.Excel;

namespace Quest.DataCompare.PLExcel.ExcelInterop
{
    // a single "cell"
    public class ExcelInteropProviderCell : CCell
    {
        // cell type
        private string m_type = string.Empty;

        // cell value
        private object m_value;

        // which file this cell belongs to
        private ExcelProvider m_provider;

        // the row location of this cell
        private int m_row = -1;

        // the column location of this cell
        private int m_col = -1;

        private Excel.Worksheet m_ws;

        /// <summary>
        /// Only the provider is null-checked; the worksheet is stored as given and is first used in
        /// getValue.
        /// </summary>
        public ExcelInteropProviderCell(ExcelProvider xProv, Excel.Worksheet ws)
        {
            if (xProv == null)
            {
                throw new ArgumentNullException("");
            }
            this.m_provider = xProv;
            m_ws = ws;
        }

        public override string Type
        {
            get
            {
                return m_type;
            }
        }

        public override object Value
        {
            get
            {
                return m_value;
            }
        }

        /// <summary>
        /// The indexer returns this same instance, so each new coordinate overwrites Type and Value
        /// on any object a caller already holds. Asking again for the current coordinates skips the
        /// lookup.
        /// </summary>
        public override CCell this[int row, int col]
        {
            get
            {
                if (m_row == row && m_col == col)
                {
                    return this;
                }
                m_row = row;
                m_col = col;
               getValue();
               return this;
            }
        }

        // get cell value with its type
        protected override void getValue()
        {

            DataTable activesheet = this.m_provider.ActiveSheetTable;
            // These defaults stay in place when there is no active sheet or the coordinates are
            // beyond the table, so such cells read as an empty "string".
            this.m_value = string.Empty;
            this.m_type = "string";

            // Coordinates are 1-based: they are compared with <= against the counts and reduced by
            // one when indexing. For example, row 3, column 2 reads Rows[2][1].
            if (activesheet != null && m_row <= activesheet.Rows.Count && m_col <= activesheet.Columns.Count)
            {
                Excel.Range range = (Excel.Range)m_ws.Cells[m_row, m_col];
                // Any format not listed below falls to "string"; so do the percent, currency and
                // fraction formats listed under Text.
                switch (range.NumberFormat.ToString())
                { 
                //General   $#,##0.00   _($* #,##0.00_);_($* (#,##0.00);_($* " - "??_);_(@_)   0.00%   # ?/?   @   m/d/yyyy   [$-F800]dddd, mmmm dd, yyyy   0   0.00E+00   [$-F400]h:mm:ss AM/PM
                    // Text
                    case "General":
                    case "$#,##0.00":
                    case "_($* #,##0.00_);_($* (#,##0.00);_($* \" - \"??_);_(@_)":
                    case "0.00%":
                    case "# ?/?":
                    case "@":
                        this.m_type = "string";
                        break;
                    // Numeric
                    case "0":
                    case "0.00E+00":
                        this.m_type = "double";
                        break;
                    // DateTime
                    case "m/d/yyyy":
                    case "[$-F800]dddd, mmmm dd, yyyy":
                    case "[$-F400]h:mm:ss AM/PM":
                        this.m_type = "datetime";
                        break;
                    default:
                        this.m_type = "string";
                        break;
                }
                // The value is always stored as text, whatever type label was chosen above.
                this.m_value = activesheet.Rows[m_row - 1][m_col - 1].ToString();
            }
        }
    }
}
