using System;
using System.Collections;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Stats
{
    /// <summary>
    /// Represents a bool column in DataFrame.
    /// </summary>
    [Serializable]
    public class DFBoolColumn : DFColumn, ISerializable
    {
        /// <summary>
        /// Leaves the list empty and the properties unset; only Clone and SubColumn use it, and
        /// SetClone fills both.
        /// </summary>
        protected DFBoolColumn() {}

        /// <summary>
        /// Constructs an empty DFBoolColumn.
        /// </summary>
        public DFBoolColumn(string name)
            : base(name)
        { }

        /// <summary>
        /// Constructs a new DFBoolColumn with the given name and data.
        /// </summary>
        public DFBoolColumn(string name, params bool[] data)
            : this(name)
        {
            // The bools are added directly and skip Convert, because they are already the column
            // type.
            list_.AddRange(data);
        }

        /// <summary>
        /// Constructs a new DFBoolColumn with the given name and data.
        /// If a element can not be converted into a bool, an exception is thrown.
        /// </summary>
        public DFBoolColumn(string name, IDFColumn data)
            : base(name)
        {
            // Each value goes through Convert.ToBoolean. Text other than the true/false words
            // raises FormatException, which is rewrapped here. Other conversion failures pass
            // through unchanged.
            try
            {
                for (int i = 0; i < data.Count; ++i)
                {
                    Add(data[i]);
                }
            }
            catch (FormatException ex)
            {
                throw new InvalidArgumentException(
                    "Could not convert data in column constructor.", ex);
            }
        }

        protected DFBoolColumn(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The values must have been written as a bool[] under valuesName_; a different element
            // type makes the cast throw.
            list_.AddRange((bool[])info.GetValue(valuesName_, typeof(bool[])));
            // The marker is stored as an object, so a null marker round-trips.
            missingValue_ = info.GetValue(missingValueName_, typeof(System.Object));
        }

        //
        // Public Properties
        //

        public override Type ColumnType
        {
            get { return typeof(bool); }
        }

        [Obsolete(
            "Use is-operator to test if a data frame column is " +
            "an instance of DFBoolColumn.")]
        public override bool IsBool
        {
            get { return true; }
        }

        //
        // Indexers
        //

        /// <summary>
        /// Read/write access to values in the column.
        /// </summary>
        public bool this[int position]
        {
            // The unbox holds because every stored value came through Convert or was already a
            // bool.
            get { return (bool)base[position]; }
            set { base[position] = value; }
        }


        //
        // Constructor and Clone
        //
        public override object Clone()
        {
            // Uses the empty constructor because SetClone overwrites the name, label, properties,
            // list and marker.
            DFBoolColumn clone = new DFBoolColumn();
            SetClone(this, clone);
            return clone;
        }

        //
        // Apply and Transform
        //

        /// <summary>
        /// Execute the one argument function on each element of this
        /// DFBoolColumn. Return a DFBoolColumn of the same length filled with
        /// the results.
        /// </summary>
        public DFBoolColumn Apply(
            string name,
            NMathFunctions.BooleanUnaryFunction function)
        {
            // A default-filled array gives the result Count slots, so the indexer can set each
            // one. The result gets its name from the argument, not from this column.
            bool[] tempVec = new bool[Count];
            DFBoolColumn result = new DFBoolColumn(name, tempVec);
            for (int i = 0; i < Count; ++i)
            {
                // Missing rows are not skipped; the function sees every element.
                result[i] = function(this[i]);
            }
            return result;
        }

        /// <summary>
        /// Execute the two argument function on each element of this
        /// DFBoolColumn and the scalar. Return a DFBoolColumn of the same
        /// length filled with the results.
        /// </summary>
        public DFBoolColumn Apply(
            string name,
            NMathFunctions.BooleanBinaryFunction function,
            bool b)
        {
            bool[] tempVec = new bool[Count];
            DFBoolColumn result = new DFBoolColumn(name, tempVec);
            for (int i = 0; i < Count; ++i)
            {
                result[i] = function(this[i], b);
            }
            return result;
        }

        /// <summary>
        /// Execute the two argument function on each element of this
        /// DFBoolColumn paired up with an element of the given DFBoolColumn.
        /// Return a DFBoolColumn of the same length filled with the results.
        ///
        /// Throws a MismatchedSizeException if the two data frame columns are not
        /// the same size.
        /// </summary>
        public DFBoolColumn Apply(
            string name,
            NMathFunctions.BooleanBinaryFunction function,
            DFBoolColumn column)
        {
            // Sizes are checked before any work, so a mismatch leaves no partly built result.
            if (Count != column.Count)
                throw new MismatchedSizeException("Apply binary function",
                    Count, column.Count);
            bool[] tempVec = new bool[Count];
            DFBoolColumn result = new DFBoolColumn(name, tempVec);
            for (int i = 0; i < Count; ++i)
            {
                result[i] = function(this[i], column[i]);
            }
            return result;
        }

        /// <summary>
        /// Sets each element of this column to the result of the zero argument
        /// function. Destructively modifies the contents of this column.
        /// </summary>
        public DFBoolColumn Transform(NMathFunctions.BooleanFunction function)
        {
            for (int i = 0; i < Count; ++i)
            {
                // The function is called once per element, so a function with side effects runs
                // Count times.
                this[i] = function();
            }
            return this;
        }

        /// <summary>
        /// Execute the one argument function on each element of this column.
        /// Destructively modifies the contents of this column.
        /// </summary>
        public DFBoolColumn Transform(NMathFunctions.BooleanUnaryFunction function)
        {
            bool tempValue;
            for (int i = 0; i < Count; ++i)
            {
                // The value is read before the write so the function sees the old element.
                tempValue = this[i];
                this[i] = function(tempValue);
            }
            return this;
        }

        /// <summary>
        /// Execute the two argument function on each element of this column
        /// paired up with the given boolean. Destructively modifies the contents
        /// of this column.
        /// </summary>
        public DFBoolColumn Transform(
            NMathFunctions.BooleanBinaryFunction function,
            bool b)
        {
            bool tempValue;
            for (int i = 0; i < Count; ++i)
            {
                tempValue = this[i];
                this[i] = function(tempValue, b);
            }
            return this;
        }

        /// <summary>
        /// Execute the two argument function on each element of this column
        /// paired up with an element of the given column. Destructively
        /// modifies the contents of this column.
        ///
        /// Throws a MismatchedSizeException if the two data frame columns are
        /// not the same size.
        /// </summary>
        public DFBoolColumn Transform(
            NMathFunctions.BooleanBinaryFunction function,
            DFBoolColumn column)
        {
            // The check comes first so this column is never left half changed by a size mismatch.
            if (Count != column.Count)
                throw new MismatchedSizeException("Apply binary function",
                    Count, column.Count);
            bool tempValue;
            for (int i = 0; i < Count; ++i)
            {
                tempValue = this[i];
                this[i] = function(tempValue, column[i]);
            }
            return this;
        }

        //
        // Overrides
        //

        public override IDFColumn SubColumn(Subset subset)
        {
            // The subset decides which rows are copied and in what order.
            DFBoolColumn subColumn = new DFBoolColumn();
            SetClone(this, subColumn, subset);
            return subColumn;
        }

        /// <summary>
        /// Converts the column value at the specified position into proper object.
        /// </summary>
        public override object Convert(object obj)
        {
            // Convert.ToBoolean turns null into false and numbers into nonzero-is-true, so missing
            // markers added by Parse end up stored as false.
            return System.Convert.ToBoolean(obj);
        }

        public void GetObjectData(SerializationInfo info,
            StreamingContext context)
        {
            base.GetObjectData(info, context);
            // The values are written as a typed bool[] to match what the serialization constructor
            // reads.
            info.AddValue(valuesName_, (bool[])ToArray());
            info.AddValue(missingValueName_, (object)missingValue_);
        }

        /// <summary>
        /// Returns a new column without missing values.
        /// </summary>
        public new DFBoolColumn Clean()
        {
            // The cast holds because SubColumn on this class returns a DFBoolColumn.
            return (DFBoolColumn)base.Clean();
        }

        /// <summary>
        /// Identifies missing values.
        /// </summary>
        public override bool IsMissing(int i)
        {
            // the way DFBoolColumns are setup they can not have missing values
            return false;
        }
    }

    /// <summary>
    /// Represents a date time column in DataFrame.
    /// </summary>
    [Serializable]
    public class DFDateTimeColumn : DFColumn, ISerializable
    {
        /// <summary>
        /// Sets no date format or missing marker; Clone and SubColumn copy both from the source
        /// through SetClone.
        /// </summary>
        protected DFDateTimeColumn() {}
        /// <summary>
        /// Makes a new DFDateTimeColumn column.
        /// </summary>
        public DFDateTimeColumn(string name) : base(name)
        {
            // Both defaults come from shared settings, so changing those settings only affects
            // columns created afterwards.
            DateFormat = StatsSettings.DateTimeFormat;
            MissingValue = StatsSettings.DateTimeMissingValue;
        }

        /// <summary>
        /// Constructs a new DFDateTimeColumn with the given name and data.
        /// </summary>
        public DFDateTimeColumn(string name, params DateTime[] data)
            : this(name)
        {
            // The dates are stored directly without Convert.
            list_.AddRange(data);
        }
        /// <summary>
        /// Constructs a new DFDateTimeColumn with the given name and data.
        /// If an element can not be converted into a DataTime, an exception is thrown.
        /// </summary>
        public DFDateTimeColumn(string name, IDFColumn data)
            : base(name)
        {
            // A date-time source passes on its format and missing marker, so its missing rows keep
            // meaning missing here.
            if (data.ColumnType == this.ColumnType)
            {
                DateFormat = ((DFDateTimeColumn)data).DateFormat;
                MissingValue = ((DFDateTimeColumn)data).MissingValue;
            }
            else
            {
                DateFormat = StatsSettings.DateTimeFormat;
                MissingValue = StatsSettings.DateTimeMissingValue;
            }
            try
            {
                for (int i = 0; i < data.Count; ++i)
                {
                    // Missing source rows are replaced by this column's marker instead of being
                    // converted, because another column's marker may not convert to a date.
                    if (data.IsMissing(i))
                        Add(MissingValue);
                    else
                        Add(data[i]);
                }
            }
            catch (FormatException ex)
            {
                throw new InvalidArgumentException(
                    "Could not convert data in column constructor.", ex);
            }
        }

        protected DFDateTimeColumn(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            list_.AddRange( (DateTime[]) info.GetValue(valuesName_, typeof(DateTime[])));
            // GetDateTime requires the stored marker to be a DateTime; a null marker would not
            // read back.
            missingValue_ = info.GetDateTime(missingValueName_);
        }

        //
        // Public Properties
        //

        public override Type ColumnType
        {
            get { return typeof(DateTime); }
        }

        [Obsolete(
            "Use is-operator to test if a data frame column is " +
            "an instance of DFDateTimeColumn.")]
        public override bool IsDateTime
        {
            get { return true; }
        }

        //
        // Public Properties (non-CLS compliant)
        //

        public DateTime MissingValue
        {
            // This hides the base property with a typed one; the cast needs missingValue_ to hold
            // a DateTime.
            get { return (DateTime)missingValue_; }
            set { missingValue_ = value; }
        }

        /// <summary>
        /// Read/write access to values in the column.
        /// </summary>
        public DateTime this[int index]
        {
            get { return (DateTime)this.list_[index]; }
            // The value goes through Convert and is cast back, so only DateTime values are ever
            // stored.
            set { this.list_[index] = (DateTime)Convert(value); }
        }

        public string DateFormat
        {
            // The format lives in the properties dictionary, so it travels with clones, subsets
            // and serialization. It reads null when it was never set.
            get { return properties_.GetStringValue("DateFormat", null ); }
            set { properties_["DateFormat"] = value; }
        }

        //
        // Constructor and Clone
        //
        public override object Clone()
        {
            DFDateTimeColumn clone = new DFDateTimeColumn();
            SetClone(this, clone);
            return clone;
        }


        //
        // Apply and Transform
        //

        /// <summary>
        /// Execute the one argument function on each element of this
        /// DFDateTimeColumn. Return a DFDateTimeColumn of the same length filled with
        /// the results.
        /// </summary>
        public DFDateTimeColumn Apply(
            string name,
            NMathFunctions.DateTimeUnaryFunction function)
        {
            DateTime[] tempVec = new DateTime[Count];
            // The result is built with the name constructor, so it takes the default format and
            // missing marker, not this column's.
            DFDateTimeColumn result = new DFDateTimeColumn(name, tempVec);
            for (int i = 0; i < Count; ++i)
            {
                // The function also gets rows that hold the missing marker, and whatever it
                // returns for them is stored.
                result[i] = function(this[i]);
            }
            return result;
        }

        /// <summary>
        /// Execute the two argument function on each element of this
        /// DFDateTimeColumn and the scalar. Return a DFDateTimeColumn of the same
        /// length filled with the results.
        /// </summary>
        public DFDateTimeColumn Apply(
            string name,
            NMathFunctions.DateTimeBinaryFunction function,
            DateTime date)
        {
            DateTime[] tempVec = new DateTime[Count];
            DFDateTimeColumn result = new DFDateTimeColumn(name, tempVec);
            for (int i = 0; i < Count; ++i)
            {
                // Each element is paired with the same date.
                result[i] = function(this[i], date);
            }
            return result;
        }

        /// <summary>
        /// Execute the two argument function on each element of this
        /// DFDateTimeColumn paired up with an element of the given DFDateTimeColumn.
        /// Return a DFDateTimeColumn of the same length filled with the results.
        ///
        /// Throws a MismatchedSizeException if the two data frame columns are not
        /// the same size.
        /// </summary>
        public DFDateTimeColumn Apply(
            string name,
            NMathFunctions.DateTimeBinaryFunction function,
            DFDateTimeColumn column)
        {
            // Both columns must have the same length; a mismatch throws before anything is
            // allocated.
            if (Count != column.Count)
                throw new MismatchedSizeException("Apply binary function",
                    Count, column.Count);
            DateTime[] tempVec = new DateTime[Count];
            DFDateTimeColumn result = new DFDateTimeColumn(name, tempVec);
            for (int i = 0; i < Count; ++i)
            {
                result[i] = function(this[i], column[i]);
            }
            return result;
        }

        /// <summary>
        /// Sets each element of this column to the result of the zero argument
        /// function. Destructively modifies the contents of this column.
        /// </summary>
        public DFDateTimeColumn Transform(NMathFunctions.DateTimeFunction function)
        {
            for (int i = 0; i < Count; ++i)
            {
                this[i] = function();
            }
            return this;
        }

        /// <summary>
        /// Execute the one argument function on each element of this column.
        /// Destructively modifies the contents of this column.
        /// </summary>
        public DFDateTimeColumn Transform(NMathFunctions.DateTimeUnaryFunction function)
        {
            DateTime tempValue;
            for (int i = 0; i < Count; ++i)
            {
                // The old value is read first so the function works on the value before this step.
                tempValue = this[i];
                this[i] = function(tempValue);
            }
            return this;
        }

        /// <summary>
        /// Execute the two argument function on each element of this column
        /// paired up with the given date. Destructively modifies the contents
        /// of this column.
        /// </summary>
        public DFDateTimeColumn Transform(
            NMathFunctions.DateTimeBinaryFunction function,
            DateTime date)
        {
            DateTime tempValue;
            for (int i = 0; i < Count; ++i)
            {
                tempValue = this[i];
                this[i] = function(tempValue, date);
            }
            return this;
        }

        /// <summary>
        /// Execute the two argument function on each element of this column
        /// paired up with an element of the given column. Destructively
        /// modifies the contents of this column.
        ///
        /// Throws a MismatchedSizeException if the two data frame columns are
        /// not the same size.
        /// </summary>
        public DFDateTimeColumn Transform(
            NMathFunctions.DateTimeBinaryFunction function,
            DFDateTimeColumn column)
        {
            // Checked first so a mismatch does not leave this column partly transformed.
            if (Count != column.Count)
                throw new MismatchedSizeException("Apply binary function",
                    Count, column.Count);
            DateTime tempValue;
            for (int i = 0; i < Count; ++i)
            {
                tempValue = this[i];
                this[i] = function(tempValue, column[i]);
            }
            return this;
        }

        //
        // Overrides
        //

        public override IDFColumn SubColumn(Subset subset)
        {
            // Row choice and order come from the subset; the format and marker come from this
            // column.
            DFDateTimeColumn subColumn = new DFDateTimeColumn();
            SetClone(this, subColumn, subset);
            return subColumn;
        }

        /// <summary>
        /// Converts the column value at the specified position into proper object.
        /// </summary>
        public override object Convert(object obj)
        {
            // Strings are parsed with the current culture; text that is not a date raises
            // FormatException.
            return System.Convert.ToDateTime(obj);
        }

        public void GetObjectData(
            SerializationInfo info,
            StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Written as a typed DateTime[] to match what the serialization constructor reads.
            info.AddValue(valuesName_, (DateTime[])ToArray());
            info.AddValue(missingValueName_, missingValue_);
        }

        /// <summary>
        /// Returns a new column without missing values.
        /// </summary>
        public new DFDateTimeColumn Clean()
        {
            // The cast holds because SubColumn here always builds a DFDateTimeColumn.
            return (DFDateTimeColumn)base.Clean();
        }

        /// <summary>
        /// Identifies missing values.
        /// </summary>
        public override bool IsMissing(int i)
        {
            // DateTime equality compares values, so any row equal to the marker counts as missing,
            // even one set on purpose.
            return this[i] == MissingValue;
        }

        public override string ToString(int index)
        {
            if(IsMissing(index))
            {
                return StatsSettings.StringMissingValue;
            }
            else
            {
                // Formats with the column's own format string; a null format gives the default
                // DateTime text.
                return this[index].ToString(DateFormat);
            }
        }

        public override string[] ToStringArray()
        {
            string[] sArray = new string[Count];
            for (int i = 0; i < Count; ++i)
            {
                if (IsMissing(i))
                {
                    sArray[i] = StatsSettings.StringMissingValue;
                }
                else
                {
                    // Applies the same rule as ToString(int) to every row.
                    sArray[i] = this[i].ToString(DateFormat);
                }
            }
            return sArray;
        }

    }

    /// <summary>
    /// Represents a generic column in DataFrame.
    /// </summary>
    [Serializable]
    public class DFGenericColumn : DFColumn, ISerializable
    {
        /// <summary>
        /// Leaves the missing marker null; Clone and SubColumn copy the real one through SetClone.
        /// </summary>
        protected DFGenericColumn() {}
        /// <summary>
        /// Makes a new DFGenericColumn column.
        /// </summary>
        public DFGenericColumn(string name)
            : base(name)
        {
            // The marker comes from shared settings when the column is created.
            MissingValue = StatsSettings.GenericMissingValue;
        }

        /// <summary>
        /// Constructs a new DFGenericColumn with the given name and data.
        /// </summary>
        public DFGenericColumn(string name, ICollection data)
            : this(name, data, false)
        { }

        /// <summary>
        /// Constructs a new DFGenericColumn with the given name and data.
        /// </summary>
        public DFGenericColumn(string name, IDFColumn data)
            : base(name)
        {
            // Another generic column passes on its marker; any other source falls back to the
            // shared default.
            if (data is DFGenericColumn)
                MissingValue = ((DFGenericColumn)data).MissingValue;
            else
                MissingValue = StatsSettings.GenericMissingValue;

            for (int i = 0; i < data.Count; ++i)
            {
                // Source missing rows become this column's marker, so missing stays detectable
                // after the copy.
                if (data.IsMissing(i))
                    Add(MissingValue);
                else
                    Add(data[i]);
            }
        }

        // We need the hasHeader tag so that this version does not
        // conflict the one above, since we have to be able to cast both
        // object[] and string[] as ICollections
        internal DFGenericColumn( string name, ICollection data, bool hasHeader )
            : this(name)
        {
            // Items are added as they are, without Convert or any missing check.
            this.list_.AddRange( data );
            // When hasHeader is set, the first item is the name and is dropped; data must then
            // hold at least one item.
            if (hasHeader)
                this.list_.RemoveAt( 0 ); // remove the header name
        }


        protected DFGenericColumn( SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The values are read back as object[], matching the array written by GetObjectData.
            list_.AddRange( (object[]) info.GetValue(valuesName_, typeof(object[])));
            missingValue_ = info.GetValue(missingValueName_, typeof (object));
        }


        //
        // Public Properties
        //

        public override System.Type ColumnType
        {
            get { return typeof(object); }
        }

        //
        // Apply and Transform
        //

        /// <summary>
        /// Execute the one argument function on each element of this
        /// DFGenericColumn. Return a DFGenericColumn of the same length filled with
        /// the results.
        /// </summary>
        public DFGenericColumn Apply(
            string name,
            NMathFunctions.ObjectUnaryFunction function)
        {
            // The copy only gives the result Count slots; each slot is then overwritten with the
            // function's result.
            DFGenericColumn result = new DFGenericColumn(name, ToArray());
            for (int i = 0; i < Count; ++i)
            {
                // Missing rows also go through the function.
                result[i] = function(this[i]);
            }
            return result;
        }

        /// <summary>
        /// Execute the two argument function on each element of this
        /// DFGenericColumn and the scalar. Return a DFGenericColumn of the same
        /// length filled with the results.
        /// </summary>
        public DFGenericColumn Apply(
            string name,
            NMathFunctions.ObjectBinaryFunction function,
            object o )
        {
            DFGenericColumn result = new DFGenericColumn(name, ToArray());
            for (int i = 0; i < Count; ++i)
            {
                // Each element is paired with the same object o.
                result[i] = function(this[i], o);
            }
            return result;
        }

        /// <summary>
        /// Execute the two argument function on each element of this
        /// DFGenericColumn paired up with an element of the given DFGenericColumn.
        /// Return a DFGenericColumn of the same length filled with the results.
        ///
        /// Throws a MismatchedSizeException if the two data frame columns are not
        /// the same size.
        /// </summary>
        public DFGenericColumn Apply(
            string name,
            NMathFunctions.ObjectBinaryFunction function,
            DFGenericColumn column)
        {
            // Lengths must match before the result is built.
            if (Count != column.Count)
                throw new MismatchedSizeException("Apply binary function",
                    Count, column.Count);
            DFGenericColumn result = new DFGenericColumn(name, ToArray());
            for (int i = 0; i < Count; ++i)
            {
                result[i] = function(this[i], column[i]);
            }
            return result;
        }

        /// <summary>
        /// Execute the one argument function on each element of this column,
        /// converted to doubles, and return a new DFNumericColumn of the same
        /// length filled with the results.
        /// </summary>
        public DFNumericColumn Apply(
            string name,
            NMathFunctions.DoubleUnaryFunction function)
        {
            // The values are first converted into a new numeric column, then transformed in place
            // there; this column is not changed.
            DFNumericColumn parsed = new DFNumericColumn(name, this);
            return parsed.Transform(function);
        }

        /// <summary>
        /// Execute the two argument function on each element of this column,
        /// converted to doubles, and the scalar and return a new DFNumericColumn
        /// of the same length filled with the results.
        /// </summary>
        public DFNumericColumn Apply(
            string name,
            NMathFunctions.DoubleBinaryFunction function,
            double d)
        {
            // Same as above; only the new numeric column is changed.
            DFNumericColumn parsed = new DFNumericColumn(name, this);
            return parsed.Transform(function, d);
        }

        /// <summary>
        /// Execute the two argument function on each element of this column,
        /// converted to doubles, and the int and return a new DFNumericColumn
        /// of the same length filled with the results.
        /// </summary>
        public DFNumericColumn Apply(
            string name,
            NMathFunctions.DoubleIntFunction function,
            int x )
        {
            DFNumericColumn parsed = new DFNumericColumn(name, this);
            return parsed.Transform(function, x);
        }

        /// <summary>
        /// Execute the two argument function on each element of this column,
        /// converted to doubles, paired up with an element of the given
        /// DoubleVector and return a new DFNumericColumn of the same length
        /// filled with the results.
        /// </summary>
        public DFNumericColumn Apply(
            string name,
            NMathFunctions.DoubleBinaryFunction function,
            DoubleVector v)
        {
            DFNumericColumn parsed = new DFNumericColumn(name, this);
            return parsed.Transform(function, v);
        }

        /// <summary>
        /// Execute the two argument function on each element of this column,
        /// converted to doubles, paired up with an element of the given
        /// DFNumericColumn and return a new DFNumericColumn of the same length
        /// filled with the results.
        /// </summary>
        public DFNumericColumn Apply(
            string name,
            NMathFunctions.DoubleBinaryFunction function,
            DFNumericColumn column)
        {
            DFNumericColumn parsed = new DFNumericColumn(name, this);
            return parsed.Transform(function, column);
        }

        /// <summary>
        /// Acts like a logical index for each element of this DFColumn. If the
        /// LogicalDoubleFunction evaluates to true then its included in the
        /// result. Efficient version of: this[If(function)].
        /// </summary>
        public DFNumericColumn Apply(
            string name,
            StatsFunctions.LogicalDoubleFunction function)
        {
            // Rows are converted to doubles first; only rows for which the test returns true are
            // kept, in their original order.
            DFNumericColumn parsed = new DFNumericColumn(name, this);
            return (DFNumericColumn)
                parsed.SubColumn(new Subset(StatsFunctions.If(parsed, function)));
        }


        /// <summary>
        /// Returns a new column without missing values.
        /// </summary>
        public new DFGenericColumn Clean()
        {
            // The cast holds because SubColumn here returns a DFGenericColumn.
            return (DFGenericColumn)base.Clean();
        }

        public override object Clone()
        {
            // SetClone fills the name, label, properties, list and marker on this empty shell.
            DFGenericColumn clone = new DFGenericColumn();
            SetClone(this, clone);
            return clone;
        }

        public void GetObjectData(SerializationInfo info,StreamingContext context)
        {
            base.GetObjectData(info, context);
            // ToArray here builds an object[], which the serialization constructor reads back.
            info.AddValue(valuesName_, ToArray());
            info.AddValue(missingValueName_, missingValue_);
        }

        public override bool IsMissing(int i)
        {
            // A null element counts as missing only when the marker is also null, so Equals is
            // never called on null.
            if (this[i] == null)
                return this.MissingValue == null;
            // This is value equality through Equals, so boxed values equal to the marker count as
            // missing.
            return this[i].Equals( this.MissingValue );
        }

        //
        // Transform
        //

        /// <summary>
        /// Sets each element of this column to the result of the zero argument
        /// function. Destructively modifies the contents of this column.
        /// </summary>
        public DFGenericColumn Transform(NMathFunctions.ObjectFunction function)
        {
            for (int i = 0; i < Count; ++i)
            {
                // The function runs once per row.
                this[i] = function();
            }
            return this;
        }

        /// <summary>
        /// Execute the one argument function on each element of this column.
        /// Destructively modifies the contents of this column.
        /// </summary>
        public DFGenericColumn Transform(NMathFunctions.ObjectUnaryFunction function)
        {
            object tempValue;
            for (int i = 0; i < Count; ++i)
            {
                // The old value is read before it is replaced.
                tempValue = this[i];
                this[i] = function(tempValue);
            }
            return this;
        }

        /// <summary>
        /// Execute the two argument function on each element of this column
        /// paired up with the given object. Destructively modifies the
        /// contents of this column.
        /// </summary>
        public DFGenericColumn Transform(
            NMathFunctions.ObjectBinaryFunction function,
            object o)
        {
            object tempValue;
            for (int i = 0; i < Count; ++i)
            {
                // Each element is paired with the same object o.
                tempValue = this[i];
                this[i] = function(tempValue, o);
            }
            return this;
        }

        /// <summary>
        /// Execute the two argument function on each element of this column
        /// paired up with an element of the given column. Destructively
        /// modifies the contents of this column.
        ///
        /// Throws a MismatchedSizeException if the two data frame columns are
        /// not the same size.
        /// </summary>
        public DFGenericColumn Transform(
            NMathFunctions.ObjectBinaryFunction function,
            DFGenericColumn column)
        {
            // Lengths are compared first so a mismatch changes nothing.
            if (Count != column.Count)
                throw new MismatchedSizeException("Apply binary function",
                    Count, column.Count);
            object tempValue;
            for (int i = 0; i < Count; ++i)
            {
                tempValue = this[i];
                this[i] = function(tempValue, column[i]);
            }
            return this;
        }

        public override IDFColumn SubColumn(Subset subset)
        {
            // The subset picks the rows; the marker and properties come from this column.
            DFGenericColumn subColumn = new DFGenericColumn();
            SetClone(this, subColumn, subset);
            return subColumn;
        }

    }
}
