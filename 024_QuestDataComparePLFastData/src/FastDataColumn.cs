/*
 * Describes one column of an in-memory FastData table for the comparison layer. Its type is held
 * in DataType, which FastDataDatabase.FillDBModel sets from the CLR column type. The type decides
 * blob, ignore-case and ignore-whitespace handling. GetStringForOrderBy marks the column as a
 * comparison key, and FastDataCommand reads that flag to build its sort order, so that call must
 * come before the command runs.
 */
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLFastData
{
    public class FastDataColumn : ObjectColumn
    {
        internal CommonDatatype DataType 
        { 
            get;
            set;
        }

        internal bool IsComparisonKeyColumn
        {
            get;
            set;
        }

        public override int Length
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public override string NativeTypeName
        {
            get { return DataType.ToString(); }
        }

        public override bool IsTypeSupported
        {
            get { return true; }
        }

        public override CommonDatatype GetCompatibleType()
        {
            return DataType;
        }

        public override bool CanUseAsKeyColumn()
        {
            return true;
        }

        public override bool IsTypeBlob()
        {
            // Only byte[] source columns are mapped to BYTES in FillDBModel.
            return (DataType == CommonDatatype.BYTES);
        }

        public override bool IsTypeTimestamp()
        {
            return false;
        }

        public override bool IsTypeGUID()
        {
            return false;
        }

        public override bool IsActualForIgnoreCase()
        {
            return (DataType == CommonDatatype.STRING);
        }

        public override bool IsActualForIgnoreWhitespace()
        {
            return (DataType == CommonDatatype.STRING);
        }

        public override bool IsActualForIgnoreIdentity()
        {
            return false;
        }

        public override string GetStringForSelect(string uniqueName)
        {
            return uniqueName;
        }

        public override string GetStringForOrderBy(string uniqueName, CommonDatatype targetColumnDataType)
        {
            // Side effect: the column becomes a sort key for FastDataCommand.ExecuteDbDataReader,
            // and nothing here clears the flag again.
            IsComparisonKeyColumn = true;
            return uniqueName;
        }
    }
}
