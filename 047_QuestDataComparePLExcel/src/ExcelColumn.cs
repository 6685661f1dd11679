/*
 * Describes one column of an Excel sheet to the shared comparison layer. Its type is whatever
 * CommonDatatype a caller stores in DataType, and that one value drives NativeTypeName,
 * GetCompatibleType and the ignore-case and ignore-whitespace checks. Every other capability query
 * returns a fixed answer: any column can be a key, and none is treated as blob, timestamp, GUID or
 * identity.
 */
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLExcel
{
    public class ExcelColumn : ObjectColumn
    {
        private CommonDatatype m_XType;

        public CommonDatatype DataType
        {
            get { return m_XType; }
            set { m_XType = value; }
        }

        public override string NativeTypeName
        {
            get { return m_XType.ToString(); }
        }

        public override bool IsTypeSupported
        {
            get { return true; }
        }

        public override string FullName
        {
            get
            {
                return this.Parent.FullName + "." + this.Name;
            }
        }
      
        /// <summary>
        ///  Column length in bytes
        /// </summary>
        public override int Length
        {
            // No byte length is known for a sheet column, so -1 is reported, and assigning a
            // length throws.
            get { return -1; }
            set { throw new System.NotImplementedException("Setter for property Length is not implemented."); }
        }

        public override CommonDatatype GetCompatibleType()
        {
            return m_XType;
        }

        public override bool CanUseAsKeyColumn()
        {
            return true;
        }

        public override bool IsTypeBlob()
        {
            return false;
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
            return (this.GetCompatibleType() == CommonDatatype.VarChar);
        }

        public override bool IsActualForIgnoreWhitespace()
        {
            return (this.GetCompatibleType() == CommonDatatype.VarChar);
        }

        public override string GetStringForSelect(string uniqueName)
        {
            // Yields the quoted name aliased to the caller's unique name: if NameQuoted is Q and
            // the alias is C1, the text is "Q as C1". GetStringForOrderBy then sorts by that alias
            // alone and ignores the target column's type.
            return this.NameQuoted + " as " + uniqueName;
        }

        public override string GetStringForOrderBy(string uniqueName, CommonDatatype targetColumnDataType)
        {
            return uniqueName;
        }

        public override bool IsActualForIgnoreIdentity()
        {
            return false;
        }
    }
}
