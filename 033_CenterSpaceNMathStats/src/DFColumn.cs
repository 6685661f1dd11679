using System;
using System.Data;
using System.Collections;
using System.Runtime.Serialization;

namespace CenterSpace.NMath.Stats
{

    /// <summary>
    /// Represents a column in a DataFrame.
    /// </summary>
    [Serializable]
    public abstract class DFColumn : IDFColumn, ISerializable
    {
        //
        // Serialization related names
        //
        protected const string valuesName_ = "values";
        protected const string missingValueName_ = "missingValue";
        private const string nameName_ = "name";
        private const string labelName_ = "label";
        private const string propertiesName_ = "properties";

        //
        // Constructors
        //

        /// <summary>
        /// Constructs an empty DFColumn without a name.
        /// </summary>
        protected DFColumn()
        {
            // Starts with no elements and no name; subclasses fill list_ and set their own missing
            // marker.
            list_ = new ArrayList();
            // Holds per-column settings such as a date format; it is cloned and serialized along
            // with the column.
            properties_ = new Dictionary();
        }

        /// <summary>
        /// Constructs a DFColumn with given name.
        /// </summary>
        protected DFColumn(string name)
            : this()
        {
            // The label starts equal to the name and may later be changed on its own; the name has
            // no setter.
            name_ = name;
            label_ = name;
        }

        /// <summary>
        /// Constructs a DFColumn from serialization info and context.
        /// </summary>
        protected DFColumn(SerializationInfo info, StreamingContext context)
        {
            // This does not chain to the default constructor, so the property dictionary comes
            // only from the serialized data. Each subclass adds its own values and missing marker.
            list_ = new ArrayList();
            name_ = info.GetString(nameName_);
            label_ = info.GetString(labelName_);
            properties_ =
                (Dictionary)info.GetValue(propertiesName_, typeof(Dictionary));
        }

        //
        // Public Properties
        //

        /// <summary>
        /// Gets the type of the values held in the column.
        /// </summary>
        public abstract Type ColumnType
        {
            get;
        }

        /// <summary>
        /// Retrieves the number of observations in the column.
        /// </summary>
        public int Count
        {
            get { return list_.Count; }
        }

        /// <summary>
        /// Indicates if this is a boolean column.
        /// </summary>
        [Obsolete(
            "Use is-operator to test if a data frame column is " +
            "an instance of DFBoolColumn.")]
        public virtual bool IsBool
        {
            get { return false; }
        }

        /// <summary>
        /// Indicates if this is a date and time column.
        /// </summary>
        [Obsolete(
            "Use is-operator to test if a data frame column is " +
            "an instance of DFDateTimeColumn.")]
        public virtual bool IsDateTime
        {
            get { return false; }
        }

        /// <summary>
        /// Indicates if this column is a numeric column (either int or double).
        /// </summary>
        public bool IsNumeric
        {
            // Only int and double columns count as numeric; bool, date-time, string and generic
            // columns do not.
            get { return (this is DFIntColumn || this is DFNumericColumn); }
        }

        /// <summary>
        /// Always false.
        /// </summary>
        public bool IsSynchronized
        {
            get { return false; }
        }

        /// <summary>
        /// Gets and sets the label associated with the column.
        /// </summary>
        public string Label
        {
            get { return label_; }
            set { label_ = value; }
        }

        /// <summary>
        /// Gets the name of the column.
        /// </summary>
        public string Name
        {
            get { return name_; }
        }

        /// <summary>
        /// Gets this object.
        /// </summary>
        public object SyncRoot
        {
            get { return this; }
        }

        //
        // Public properties (non-CLS compliant)
        //

        /// <summary>
        /// Gets or sets the column missingValue object.
        /// </summary>
        public object MissingValue
        {
            get { return missingValue_; }
            set { missingValue_ = value; }
        }

        //
        // Indexers (non-CLS compliant)
        //

        /// <summary>
        /// Read/write access to values in the column.
        /// </summary>
        public object this[int position]
        {
            get { return list_[position]; }
            // Every write goes through the subclass Convert, so the list only holds values of the
            // column's type. A value that cannot be converted throws here and the list is left
            // unchanged.
            set { list_[position] = Convert(value); }
        }

        //
        // Public methods
        //

        /// <summary>
        /// Appends an object to the end of this column.
        /// </summary>
        public void Add(object obj)
        {
            // Converted before it is stored, so Add, Insert and the setter all apply the same type
            // rule.
            list_.Add(Convert(obj));
        }

        /// <summary>
        /// Creates a copy of this column.
        /// </summary>
        public abstract object Clone();

        /// <summary>
        /// Returns as factor of the values in this column.
        /// </summary>
        public Factor GetFactor()
        {
            // Copies the values in column order so the factor sees them as they appear, including
            // missing markers.
            object[] levels = new object[this.Count];
            for( int i = 0; i < this.Count; i++ ) levels[i] = this[i];

            return new Factor( levels, this.name_ );
        }

        /// <summary>
        /// Creates factors for the values in this column based upon a specified
        /// ordering of factor levels.
        /// </summary>
        public Factor GetFactor( object[] levels )
        {
            object[] thisFlat = new object[this.Count];
            for( int i = 0; i < this.Count; i++ ) thisFlat[i] = this[i];

            // The caller fixes the level order; the column values are only looked up against those
            // levels.
            return new Factor( levels, thisFlat, this.name_ );
        }

        /// <summary>
        /// For serialization.
        /// </summary>
        public void GetObjectData(
            SerializationInfo info,
            StreamingContext context)
        {
            info.AddValue(nameName_, name_);
            info.AddValue(labelName_, label_);
            // Values and the missing marker are not written here; each subclass adds them under
            // valuesName_ and missingValueName_.
            info.AddValue(propertiesName_, properties_);
        }

        /// <summary>
        /// Returns a new column without missing values.
        /// </summary>
        public virtual IDFColumn Clean()
        {
            // One flag per row: true keeps the row. For example, with rows 1 and 3 missing out of
            // 4, only rows 0 and 2 are kept.
            bool[] include = new bool[Count];
            for (int i = 0; i < Count; ++i)
            {
                include[i] = !IsMissing(i);
            }
            // The result is a new column of the same subclass with the same name, label,
            // properties and missing marker.
            return SubColumn(new Subset(include));
        }

        /// <summary>
        /// Converts the column value at the specified position into proper object.
        /// </summary>
        public virtual object Convert(object obj)
        {
            // Base rule stores objects unchanged; typed subclasses override this to force their
            // element type.
            return obj;
        }

        /// <summary>
        /// Copies the entire column into a compatible one-dimensional Array,
        /// starting at the beginning of the target array.
        /// </summary>
        public void CopyTo(Array array)
        {
            CopyTo(array, 0);
        }

        /// <summary>
        /// Copies the entire column into a compatible one-dimensional Array,
        /// starting at position in the target.
        /// </summary>
        public void CopyTo(Array array, int position)
        {
            // Walks the column in order; the target must have room from position up to position +
            // Count - 1, or SetValue throws.
            IEnumerator myEnumerator = GetEnumerator();
            int i = 0;
            while (myEnumerator.MoveNext())
            {
                array.SetValue(myEnumerator.Current, position + i);
                i++;
            }
        }

        /// <summary>
        /// Returns an enumerator that can iterate through the column.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return list_.GetEnumerator();
        }

        /// <summary>
        /// Identifies missing values.
        /// </summary>
        public virtual bool IsMissing(int i)
        {
            // This is reference equality on object. Boxed values equal only when they are the same
            // instance, so subclasses override this with a value comparison.
            return this[i] == MissingValue;
        }

        /// <summary>
        /// Inserts an element into the column at the specified index.
        /// </summary>
        public void Insert(int position, object obj)
        {
            list_.Insert(position, Convert(obj));
        }

        /// <summary>
        /// Permutes the data in the column, moving the element in position i
        /// to position permutation[i].
        /// </summary>
        public DFColumn Permute(params int[] permutation)
        {
            // The copy keeps the original order, so each element is read before any slot is
            // overwritten. For example, [2, 0, 1] sends element 0 to slot 2, element 1 to slot 0
            // and element 2 to slot 1.
            ArrayList tempList = list_.Clone() as ArrayList;
            for (int i = 0; i < tempList.Count; ++i)
            {
                // The permutation must have at least Count entries, and each must be a valid
                // index. Repeated targets overwrite each other and leave some slots holding their
                // old values.
                list_[permutation[i]] = tempList[i];
            }
            // The column is changed in place; the returned value is this same column, not a copy.
            return this;
        }

        /// <summary>
        /// Removes the element at the specified index.
        /// </summary>
        public object RemoveAt(int position)
        {
            // The element is read before removal so it can be returned. Later elements shift down
            // by one.
            object removedItem = list_[position];
            list_.RemoveAt(position);
            return removedItem;
        }

        /// <summary>
        /// Returns a new column that is a subset of the this one.
        /// </summary>
        public IDFColumn SubColumn(Core.Slice slice)
        {
            // The slice is resolved against the current length. For example, begin 1, length 3 and
            // stride 2 on ten rows selects rows 1, 3 and 5.
            int begin = slice.Begin(Count);
            int length = slice.Length(Count);
            int stride = slice.Stride;
            int[] index = IntArray.Index(begin, length, stride);
            return SubColumn(new Subset(index));
        }

        /// <summary>
        /// Each subclass returns its own type so that missing markers and properties survive
        /// subsetting.
        /// </summary>
        public abstract IDFColumn SubColumn(Subset subset);

        /// <summary>
        /// Copies the column into an untype Array.
        /// </summary>
        public Array ToArray()
        {
            // Builds an array of ColumnType, so each subclass can cast the result to its own typed
            // array.
            return list_.ToArray(ColumnType);
        }

        /// <summary>
        /// Returns a new array with all data element converted to doubles.
        /// </summary>
        /// <remarks>
        /// Missing values are converted to NaN.
        /// If the data column is of strings, each element is parsed and converted.
        /// </remarks>
        ///
        /// <exception cref="NMathFormatConvertException">Thrown if
        /// the data can not be converted into a double.
        /// </exception>
        public double[] ToDoubleArray()
        {
            double[] value = new double[Count];

            // Double and int columns are unboxed directly; this avoids the parsing path for values
            // already numeric.
            if (this is DFNumericColumn)
            {
                for (int i = 0; i < Count; ++i)
                {
                    if (IsMissing(i))
                        value[i] = Double.NaN;
                    else
                        value[i] = (double)this[i];
                }
                return value;
            }

            if (this is DFIntColumn)
            {
                for (int i = 0; i < Count; ++i)
                {
                    if (IsMissing(i))
                        value[i] = Double.NaN;
                    else
                        value[i] = (int)this[i];
                }
                return value;
            }

            // Other column types go through the general converter. Only FormatException is
            // rewrapped, naming this method.
            try
            {
                for (int i = 0; i < Count; ++i)
                {
                    if (IsMissing(i))
                        value[i] = Double.NaN;
                    else
                        value[i] = StatsFunctions.ConvertToDouble(this[i]);
                }
            }
            catch (FormatException ex)
            {
                throw new
                    StatsFunctions.NMathFormatConvertException("ToDoubleArray()",
                    typeof(double), ex);
            }
            return value;
        }

        /// <summary>
        /// Returns a new vector with all data element converted to doubles.
        /// </summary>
        /// <remarks>
        /// Missing values are converted to NaN.
        /// If the data column is of strings, each element is parsed and converted.
        /// </remarks>
        ///
        /// <exception cref="NMathFormatConvertException">Thrown if
        /// the data can not be converted into a double.
        /// </exception>
        public Core.DoubleVector ToDoubleVector()
        {
            Core.DoubleVector value = new Core.DoubleVector(Count);

            if (this is DFNumericColumn)
            {
                for (int i = 0; i < Count; ++i)
                {
                    if (IsMissing(i))
                        value[i] = Double.NaN;
                    else
                        value[i] = (double)this[i];
                }
                return value;
            }

            if (this is DFIntColumn)
            {
                for (int i = 0; i < Count; ++i)
                {
                    if (IsMissing(i))
                        value[i] = Double.NaN;
                    else
                        value[i] = (double)(int)this[i];
                }
                return value;
            }

            try
            {
                for (int i = 0; i < Count; ++i)
                {
                    if (IsMissing(i))
                        value[i] = Double.NaN;
                    else
                        value[i] = StatsFunctions.ConvertToDouble(this[i]);
                }
            }
            catch (FormatException ex)
            {
                throw new
                    StatsFunctions.NMathFormatConvertException("ToDoubleVector()",
                    typeof(double), ex);
            }
            return value;
        }

        /// <summary>
        /// Converts the column to an integer array if it is an
        /// instance of DFIntColumn, otherwise throws a
        /// NMathException.NMathException exception.
        /// </summary>
        public int[] ToIntArray()
        {
            // Only a real int column qualifies; a double column holding whole numbers is still
            // rejected.
            if (!(this is DFIntColumn))
                throw new Core.NMathException("Column:" + name_ + " is not integer.");
            // The cast holds because ToArray builds an int[] from ColumnType.
            return (int[])ToArray();
        }

        /// <summary>
        /// Returns as string with each element of this column seperated with ",".
        /// </summary>
        public override string ToString()
        {
            // Elements are joined with a comma and no surrounding spaces.
            return Functions.ToString(this, ",");
        }

        /// <summary>
        /// Returns a string that represents the specified element of this column.
        /// </summary>
        public virtual string ToString(int index)
        {
            // Missing rows print the shared missing-value text rather than the marker object.
            if (IsMissing(index))
            {
                return StatsSettings.StringMissingValue;
            }
            else
            {
                return this[index].ToString();
            }
        }

        /// <summary>
        /// Converts the column to an array of strings.
        /// </summary>
        public virtual string[] ToStringArray()
        {
            // Same rule as ToString(int), applied to every row.
            string[] sArray = new string[Count];
            for (int i = 0; i < sArray.Length; ++i)
            {
                if (IsMissing(i))
                {
                    sArray[i] = StatsSettings.StringMissingValue;
                }
                else
                {
                    sArray[i] = this[i].ToString();
                }
            }
            return sArray;
        }

        /// <summary>
        /// Swaps the elements in positions position1 and position2.
        /// </summary>
        public void Swap(int position1, int position2)
        {
            // Swaps the raw stored values, with no conversion; both positions must be in range.
            object tempObject = list_[position1];
            list_[position1] = list_[position2];
            list_[position2] = tempObject;
        }

        //
        // Protected Data
        //

        protected ArrayList list_;
        protected string name_ = "";
        protected string label_ = "";
        protected object missingValue_ = null;

        /// <summary>
        /// Internal so that other library types can read and set column properties directly.
        /// </summary>
        internal Dictionary properties_;

        //
        // Protected Methods
        //
        protected static void SetClone(DFColumn source, DFColumn target)
        {
            // The name and label are copied as they are; the target keeps the source's missing
            // marker rather than its own default.
            target.name_ = source.name_;
            target.label_ = source.label_;
            // The property dictionary is cloned, so later changes to the copy's settings, such as
            // a date format, do not affect the source.
            target.properties_ = source.properties_.Clone() as
                CenterSpace.NMath.Stats.Dictionary;
            // The target's list is cleared first, so the target ends up holding exactly the
            // source's elements. Elements are added by reference, not deep copied.
            target.list_.Clear();
            for (int i = 0; i < source.Count; ++i)
            {
                target.list_.Add((source.list_[i]));
            }
            target.missingValue_ = source.missingValue_;
        }

        /// <summary>
        /// This variant replaces the target's list with only the rows chosen by the subset, in
        /// subset order.
        /// </summary>
        protected static void SetClone(DFColumn source, DFColumn target, Subset subset)
        {
            target.name_ = source.name_;
            target.label_ = source.label_;
            target.properties_ = source.properties_.Clone() as
                CenterSpace.NMath.Stats.Dictionary;
            target.list_ = Functions.SubList(source.list_, subset);
            target.missingValue_ = source.missingValue_;
        }

        //
        // Public (Internal) Static methods
        //

        /// <summary>
        /// Returns a new DFColumn which is the appropriate subclass for the
        /// ICollection.
        /// </summary>
        /// <remarks>
        /// Method attempts to parse the data in the ICollection into an
        /// appropriate data type.
        /// </remarks>
        /// <param name="data">ICollection of objects to be parsed into a column.</param>
        /// <seealso cref="Parse(ICollection, string)"/>
        public static DFColumn Parse(ICollection data)
        {
            // Treats the first item as the header and tries to parse the values.
            return Parse(data, true);
        }

        /// <summary>
        /// Returns a new DFColumn which is the appropriate subclass for the
        /// ICollection.
        /// </summary>
        /// <remarks>
        /// Method attempts to parse the data in the ICollection into an
        /// appropriate data type.
        /// </remarks>
        /// <param name="data">ICollection of objects to be parsed into a column.</param>
        /// <param name="parse">Determines whether the values are to be parsed.</param>
        /// <seealso cref="Parse(ICollection, string)"/>
        public static DFColumn Parse(ICollection data, bool parse)
        {
            // The first item of data becomes the column name.
            return Parse(data, true, null, parse);
        }

        /// <summary>
        /// Returns a new DFColumn which is the appropriate subclass for the
        /// ICollection.
        /// </summary>
        /// <remarks>
        /// Method attempts to parse the data in the ICollection into an
        /// appropriate data type.
        /// </remarks>
        /// <param name="data">ICollection of objects to be parsed into a column.</param>
        /// <param name="headerName">Name for the new column.</param>
        /// <seealso cref="Parse(ICollection)"/>
        public static DFColumn Parse(ICollection data, string headerName)
        {
            // The name is given, so every item in data is treated as a value.
            return Parse(data, headerName, true);
        }

        /// <summary>
        /// Returns a new DFColumn which is the appropriate subclass for the
        /// ICollection.
        /// </summary>
        /// <remarks>
        /// Method attempts to parse the data in the ICollection into an
        /// appropriate data type.
        /// </remarks>
        /// <param name="data">ICollection of objects to be parsed into a column.</param>
        /// <param name="headerName">Name for the new column.</param>
        /// <param name="parse">Determines whether the values are to be parsed.</param>
        /// <seealso cref="Parse(ICollection)"/>
        public static DFColumn Parse(ICollection data, string headerName, bool parse)
        {
            // The name comes from the argument, so no item is taken off the front.
            return Parse(data, false, headerName, parse);
        }

        /// <summary>
        /// Creates a DFColumn from a DataColumn.
        /// </summary>
        public static DFColumn Parse(DataColumn column)
        {
            // Only the column type is read; the returned column is empty and the caller fills in
            // the rows. float maps to double and ushort maps to int. Types with no case, such as
            // long or decimal, become generic columns.
            if (  column.DataType == typeof( double ) ||
                  column.DataType == typeof( float ) )
                return new DFNumericColumn( column.ColumnName );
            else if ( column.DataType == typeof( Int16 ) ||
                        column.DataType == typeof( Int32 ) ||
                        column.DataType == typeof( ushort ) )
                return new DFIntColumn( column.ColumnName );
            else if (column.DataType == typeof(DateTime))
                return new DFDateTimeColumn(column.ColumnName);
            else if (column.DataType == typeof(bool))
                return new DFBoolColumn(column.ColumnName);
            else if (column.DataType == typeof(string))
                return new DFStringColumn(column.ColumnName);
            else
                return new DFGenericColumn(column.ColumnName);
        }

        //
        // Protected (Internal) Static methods
        //

        //
        // Returns a new DFColumn from the data in an ICollection; if parse is
        // true, tries int, double and bool before falling back to string.
        //
        internal static DFColumn Parse
            (ICollection data, bool hasHeader, string headerName, bool parse)
        {

            // Every item is read as text before any type is tried, so later steps parse strings.
            string[] dataArray = StringArray.ToArray(data);
            string name = headerName;

            // TrimFront removes the first string and returns it, so dataArray is one shorter
            // afterwards.
            if (hasHeader)
                name = StringArray.TrimFront(ref dataArray);

            // Sized from the original count, so it may be one longer than dataArray when a header
            // was taken. Only the first dataArray.Length flags are used.
            bool[] missing = new bool[data.Count];
            for (int i = 0; i < dataArray.Length; ++i)
            {
                missing[i] = StatsSettings.ParseAsMissing(dataArray[i]);
            }

            // The tries run from strictest to loosest: int, then double, then bool, then string.
            // Text such as "3" lands in an int column, and "3.5" falls through to double.
            if (parse)
            {
                // try int
                try
                {
                    // Any exception from any row throws away the partly built column and moves on
                    // to the next type.
                    DFIntColumn iCol = new DFIntColumn(name);
                    for (int i = 0; i < dataArray.Length; ++i)
                    {
                        if (missing[i])
                            iCol.Add(iCol.MissingValue);
                        else
                            iCol.Add(dataArray[i]);
                    }
                    return iCol;
                }
                catch (Exception) { }

                // try double
                try
                {
                    DFNumericColumn dCol = new DFNumericColumn(name);
                    for (int i = 0; i < dataArray.Length; ++i)
                    {
                        if (missing[i])
                            dCol.Add(dCol.MissingValue);
                        else
                            dCol.Add(dataArray[i]);
                    }
                    return dCol;
                }
                catch (Exception) { }

                // try bool
                try
                {
                    DFBoolColumn bCol = new DFBoolColumn(name);
                    for (int i = 0; i < dataArray.Length; ++i)
                    {
                        if (missing[i])
                            bCol.Add(bCol.MissingValue);
                        else
                            bCol.Add(dataArray[i]);
                    }
                    return bCol;
                }
                catch (Exception) { }
            }

            // give up, use default string
            DFStringColumn sCol = new DFStringColumn(name);
            for (int i = 0; i < dataArray.Length; ++i)
            {
                if (missing[i])
                    sCol.Add(sCol.MissingValue);
                else
                    sCol.Add(dataArray[i]);
            }
            return sCol;
        }

    } // class DFColumn

} // namespace CenterSpace.NMath.Stats
