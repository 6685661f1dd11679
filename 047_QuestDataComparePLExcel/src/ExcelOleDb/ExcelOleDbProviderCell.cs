/*
 * Serves single cell values to the comparison layer. With a provider, it reads the active sheet's
 * cached DataTable; without one, it reads an XlsFile directly. The indexer moves one reusable
 * instance to a position and fills Value and Type.
 */
using System;
using FlexCel.XlsAdapter;
using Quest.DataCompare.PL;
using System.Data;

namespace Quest.DataCompare.PLExcel.ExcelOleDb
{
    public class ExcelOleDbProviderCell : CCell
    {
        private FlexCel.XlsAdapter.XlsFile xFile;
        private object m_value;
        private string m_type;
        private ExcelProvider m_provider;

        public override System.String Type
        {
            get { return this.m_type; }
        }

        public override System.Object Value
        {
            get { return this.m_value; }
        }

        /// <summary>
        /// A cell built from this constructor has no provider, so getValue reads the XlsFile.
        /// </summary>
        public ExcelOleDbProviderCell(FlexCel.XlsAdapter.XlsFile xlsFile)
        {
            if (xlsFile == null) throw new ArgumentNullException("");
            this.xFile = xlsFile;
        }

        public ExcelOleDbProviderCell(ExcelProvider xProv)
        {
            if (xProv == null) throw new ArgumentNullException("");
            this.m_provider = xProv;           
        }

        private int m_row = -1;
        private int m_col = -1;
        public override CCell this[int row, int col]
        {
            get
            {
                // A repeat request for the same position returns the stored value without reading
                // again, even if the active sheet has changed since.
                if ((m_row == row) && (m_col == col)) return this;
                m_row = row; m_col = col;
                getValue();

                return this;
            }
        }

        protected override void getValue()
        {
            DataTable dt = m_provider != null ? m_provider.ActiveSheetTable : null;

            // These defaults hold when nothing is found, and Type is always "string".
            m_value = string.Empty;
            m_type = "string";

            if (dt != null)
            {
                // The indexes are 1-based, as on the sheet; out-of-range positions return an
                // empty string rather than throwing.
                if (m_row <= dt.Rows.Count && m_col <= dt.Columns.Count)
                {
                    // Row and column must be at least 1. For example, row 2, column 3 reads
                    // dt.Rows[1][2].
                    m_value = dt.Rows[m_row - 1][m_col - 1].ToString();
                    m_type = "string";
                }
            }
            else if (xFile != null)
            {
                object value = xFile.GetCellValue(m_row, m_col);
                // A null cell value leaves the empty-string default in place.
                if (value != null) m_value = value.ToString();
            }
        }

    }
}
