/*
 * Writes each row as a small XML element inside a DataTable root. WriteHeader picks and encodes
 * the row element name and the exported column names, WriteRow emits one line per row with a child
 * element for each column not marked Exclude, and WriteFooter closes the root. WriteHeader must
 * run first, since WriteRow relies on columnNames and on the encoded TableName. Values are
 * formatted by the connection where it can, otherwise unwrapped through a Value property, then
 * HTML-encoded; null values give empty elements.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Xml;
using Quest.FastData;
using Quest.Toad.Trl;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Reflection;
using System.Web;

namespace Quest.Toad.ImportExport.Writers 
{
    public sealed class WriterXmlData : WriterBase
    {
        /// <summary>
        /// Encoded names of the non-excluded columns in table order, filled by WriteHeader.
        /// </summary>
        string[] columnNames = null;
        #region Methods

        public WriterXmlData(ITrl tableTrl, object tableObject, ExportOptions options) : base(tableTrl, tableObject, options) 
        {
        }

        private string tabPrefix = "<DataTable>";
        private string tabSuffix = "</DataTable>";
        public override void WriteHeader(object tableObject) 
        {
            // The row element name falls back to the file name, then to XMLTABLE, and the choice
            // is stored back into options.
            if (options.TableName == null || options.TableName.Length == 0) 
            {
                options.TableName = options.FileName;
            }
            if (options.TableName == null || options.TableName.Length == 0) 
            {
                options.TableName = "XMLTABLE";
            }
            
            List<string> strColumnNames = new List<string>();

            FastTable table = tableObject as FastTable;
            DataTable table1 = tableObject as DataTable;

            int columnsCount = table1 != null ? table1.Columns.Count : table.Columns.Count;

            for (int i = 0; i < columnsCount; i++)
            {
                FastColumn column = table1 != null ? new FastColumn(table1.Columns[i]) : table.Columns[i];
                if (!column.ExtendedProperties.ContainsKey("Exclude"))
                {
                    // EncodeName escapes characters not allowed in XML names, e.g. Order Id
                    // becomes Order_x0020_Id.
                    strColumnNames.Add(XmlConvert.EncodeName(column.ColumnName));
                }
            }

            columnNames = strColumnNames.ToArray();

            if (!String.IsNullOrEmpty(options.TableName))
            {
                // A name that starts with the wizard's default XML file-name prefix is replaced by
                // Table1.
                if (options.TableName.StartsWith(String.Format(ExportWizard.XmlFileNameFormat, string.Empty)))
                {
                    options.TableName = "Table1";    
                }
            }
            options.TableName = XmlConvert.EncodeName(options.TableName);
            streamWriter.WriteLine(tabPrefix); 
        }

        protected override bool WriteRow(object row) 
        {
            var dataRow = row as DataRow;
            var fastRow = row as FastRow;
            StringBuilder buffer = new StringBuilder(2000);
            StringBuilder columnNamesBuffer = new StringBuilder(500);

            buffer.AppendFormat("<{0}>", options.TableName);

            object[] values = dataRow != null ? dataRow.ItemArray : fastRow.ItemArray;
            // k counts only exported columns and indexes columnNames, while i indexes all values
            // and trlColumns. With columns A, B excluded, C, the value at i = 2 goes under
            // columnNames[1].
            int k = 0;
            for (int i = 0; i < values.Length; i++) 
            {
                FastColumn column = dataRow != null ? new FastColumn(dataRow.Table.Columns[i]) : fastRow.Table.Columns[i];
                if (!column.ExtendedProperties.ContainsKey("Exclude"))
                {
                    object val = values[i];
                    buffer.AppendFormat("<{0}>", columnNames[k]);
                    // Column metadata is matched by position and used only when the list is long
                    // enough; otherwise formatting proceeds without it.
                    ITrlDatatype trl = trlColumns != null && i < this.trlColumns.Count ? this.trlColumns[i] as ITrlDatatype : null;

                    if (!IsValueNull(val))
                    {
                        if (!HandledByConnection(buffer, val, trl))
                        {
                            // If was not handled, check if it is an object with IsNull and Value properties.
                            object value = val;

                            // Wrapper objects are unwrapped through a Value property, and the
                            // result is checked again for null and connection formatting before
                            // falling back to ToString.
                            PropertyInfo pi = value.GetType().GetProperty("Value");
                            if (pi != null)
                            {
                                value = pi.GetValue(value, null);
                            }

                            if (!IsValueNull(value))
                            {
                                if (!HandledByConnection(buffer,value,trl))
                                {
                                    // HtmlEncode escapes <, >, & and quotes so that cell text
                                    // cannot break the element structure.
                                    buffer.Append(HttpUtility.HtmlEncode(value.ToString()));
                                }
                            }
                        }
                    }
                
                    buffer.AppendFormat("</{0}>", columnNames[k]);
                    k++;
                }
            }
            buffer.AppendFormat("</{0}>",options.TableName);
            buffer.Append(GetLineFeed());
            streamWriter.Write(buffer.ToString());
            // Always false, so this writer never asks WriteRows to stop.
            return false;
        }

        /// <summary>
        /// Tries date/time formatting first, then SQL literal conversion. Either success counts as
        /// handled even when it yields null text, which leaves the element empty. It relies on
        /// WriterConnection, which throws when no connection is available.
        /// </summary>
        private bool HandledByConnection(StringBuilder result, object obj, ITrlDatatype columnTrl)
        {
            string s = null;
            bool OutIsNull = false;
            if (this.WriterConnection.TryDateTimeColumnValue(obj, out s, columnTrl, null, false))
            {
                if (s != null)
                {
                    result.Append(HttpUtility.HtmlEncode(s));
                }
                return true;
            }
            if (this.WriterConnection.ValueToSQLLiteral(obj, out OutIsNull, out s, this.options.UseCurrentLocale))
            {
                if (s != null)
                {
                    result.Append(HttpUtility.HtmlEncode(s));
                }
                return true;
            }
            return false;
        }


        public override void WriteFooter(object tableObject) 
        {
            streamWriter.WriteLine(tabSuffix);
        }
        #endregion
    }

}
