/*
 * Base for per-column value formatters: a subclass converts a raw value with GetValue and writes
 * it to an Excel range, while the formatting settings come from the column's ConfigDefine extended
 * property.
 */
using Quest.FastData;
using Quest.Toad.ImportExport.Writers.ColumnFormat.ColumnDefine;
using Quest.Toad.Exceptions;
using Syncfusion.XlsIO;

namespace Quest.Toad.ImportExport.Writers.ColumnFormat.FormatOperation
{
    internal abstract class ColumnFormatOperationBase
    {
        protected FastColumn Column;
        protected abstract object GetValue(object value);
        public abstract IMigrantRange GetFormatExcelRange(IMigrantRange range, object value);

        public ColumnFormatOperationBase(FastColumn column)
        {
            Column = column;
        }

        protected virtual ConfigDefineBase ColumnConfigDefine
        {
            get
            {
                // A column without this property throws BaseException, so the property must be set
                // before formatting.
                if (Column.ExtendedProperties["ConfigDefine"] != null)
                    return (ConfigDefineBase)Column.ExtendedProperties["ConfigDefine"];
                throw new BaseException("The config define property is null");
            }
        }

        public virtual string GetFormatText(object value)
        {
            try
            {
                return ColumnDefine.ConfigDefineBase.GetFormat(this.GetValue(value), ColumnConfigDefine);
            }
            catch (System.Exception)
            {
                return string.Empty;
            }
        }
    }
}
