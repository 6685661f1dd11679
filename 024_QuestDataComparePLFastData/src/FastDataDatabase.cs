/*
 * Builds the comparison model for a FastData source from the FastTable passed as the first entry
 * of the server's ExtraParameters. It creates one table named after the FastTable, using an empty
 * name when that is null. It then adds a FastDataColumn for each source column not tagged
 * ExcludeAdapter, mapping its CLR type to a CommonDatatype that later drives the column's blob,
 * ignore-case and ignore-whitespace behaviour.
 */
using System.Data;
using System.Xml;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;
using Quest.DataCompare.PL.Progress;
using Quest.FastData;
using System;

namespace Quest.DataCompare.PLFastData
{
    public class FastDataDatabase : Database
    {
        protected override void FillDBModel(DataSet dsDatabase, ICommandProgress plProgress)
        {
            FastTable ft = ((object[]) Server.ExtraParameters)[0] as FastTable;

            FastDataTable table = new FastDataTable();
            InitEntity(table, ft.TableName ?? string.Empty);
            table.Parent = this;
            m_itreecollTables.Add(table);

            foreach (FastColumn col in ft.Columns)
            {
                // Columns carrying an ExcludeAdapter extended property are left out of the model,
                // and so out of the column list that FastDataCommand scans for sort keys.
                if (!col.ExtendedProperties.Contains("ExcludeAdapter"))
                {
                    FastDataColumn newcol = new FastDataColumn();
                    InitEntity(newcol, col.ColumnName);
                    newcol.Parent = table;
                    // A unique source column counts as both a primary-key member and indexed. A
                    // column that is not unique gets neither.
                    newcol.IsInPrimaryKey = col.Unique;
                    newcol.HasIndex = col.Unique;
                    newcol.IsNullable = col.AllowDBNull;
                    // All eight signed and unsigned integer widths collapse to INT, while byte[]
                    // is matched separately below and becomes BYTES. Any type not listed, such as
                    // char or object, falls back to STRING, which makes it eligible for
                    // ignore-case and ignore-whitespace.
                    if (col.DataType == typeof(System.Int32)
                        || col.DataType == typeof(System.Int64)
                        || col.DataType == typeof(System.Byte)
                        || col.DataType == typeof(System.Int16)
                        || col.DataType == typeof(System.UInt32)
                        || col.DataType == typeof(System.UInt64)
                        || col.DataType == typeof(System.SByte)
                        || col.DataType == typeof(System.UInt16))
                        newcol.DataType = CommonDatatype.INT;
                    else if (col.DataType == typeof(System.String))
                        newcol.DataType = CommonDatatype.STRING;
                    else if (col.DataType == typeof(System.DateTime))
                        newcol.DataType = CommonDatatype.DATETIME;
                    else if (col.DataType == typeof(System.DateTimeOffset))
                        newcol.DataType = CommonDatatype.DATETIMETZ;
                    else if (col.DataType == typeof(System.Boolean))
                        newcol.DataType = CommonDatatype.BOOLEAN;
                    else if (col.DataType == typeof(System.Decimal))
                        newcol.DataType = CommonDatatype.DECIMAL;
                    else if (col.DataType == typeof(System.Single)
                        || col.DataType == typeof(System.Double))
                        newcol.DataType = CommonDatatype.FLOAT;
                    else if (col.DataType == typeof(System.TimeSpan))
                        newcol.DataType = CommonDatatype.TIME;
                    else if (col.DataType == typeof(System.Byte[]))
                        newcol.DataType = CommonDatatype.BYTES;
                    else if (col.DataType == typeof(System.Guid))
                        newcol.DataType = CommonDatatype.UUID;
                    else if (col.DataType == typeof(System.Xml.XmlDocument))
                        newcol.DataType = CommonDatatype.XML;
                    else
                        newcol.DataType = CommonDatatype.STRING;
                    table.Columns.Add(newcol.Name, newcol);
                }
            }
        }
    }
}
