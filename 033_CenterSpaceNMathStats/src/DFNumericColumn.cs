using System;

using CenterSpace.NMath.Core;
using System.Runtime.Serialization;

namespace CenterSpace.NMath.Stats
{
  /// <summary>
  /// A double precision data column.
  /// </summary>
  /// <remarks>
  /// The missing value for a <see cref="DFNumericColumn">numeric column</see>
  /// is <see cref="StatsSettings.NumericMissingValue"/> by default; <c>Double.NaN</c>
  /// elements are always treated as missing. The <see cref="MissingValue"/>
  /// property returns the current missing value for a specific column:
  /// <code>
  /// Console.WriteLine( "The column's missing value is {0}.", myColumn.MissingValue );
  /// </code>
  /// The string format used to display this <see cref="DFNumericColumn"/> is
  /// <see cref="StatsSettings.NumericFormat"/> by default and can be set with the
  /// <see cref="NumericFormat"/> property. If you
  /// want to change the way values are displayed in a dialog box, you should only
  /// use the <see cref="NumericFormat"/> property for that like:
  /// <code>
  /// // Change just this column's display format, in a dialog box.
  /// myColumn.NumericFormat = "E5";
  /// </code>
  /// If you want to change the way a number is displayed in a dialog box, you
  /// can use the <see cref="DFNumericColumn.ToString(int)"/>
  /// function to get a string for a number that contains the element identified:
  /// <code>
  /// // get element identified by 10th row from 3rd column
  /// DFNumericColumn myCol = (DFNumericColumn)myDataFrame[2];
  /// double value = myCol[9];
  /// // use current format
  /// string displayDouble = myCol.ToString( 9 ); 
  /// // or a specific format
  /// string displayDouble2 = Numerics.ToString( value, "E3" );
  /// </code>
  /// 
  /// <p>
  /// When creating new columns from other columns
  /// </p>
  /// <code>
  /// DFNumericColumn c0 = new DFNumericColumn( "A new column" );
  /// // ...
  /// // DFNumericColumn c2 = c0;         // CAREFUL! Just creates a reference
  /// DFNumericColumn c2 = (DFNumericColumn)c0.Clone();    // CORRECT!
  /// DFNumericColumn c4 = (DFNumericColumn)c0.SubColumn( new Subset( c0.Count ) );
  /// </code>
  /// <p>
  /// will create a double precision column according to the 
  /// current argument and all the formats associate with the new 
  /// column will be copied.
  /// </p>
  /// </remarks>
  [Serializable]
  public class DFNumericColumn : DFColumn, ISerializable
  {
    // Constructors

    /// <summary>
    /// Default constructor. Should be used with caution.
    /// </summary>
    protected DFNumericColumn()
    {
    }

    /// <summary>
    /// Constructs an empty numeric column.
    /// </summary>
    /// <param name="name">The column name.</param>
    public DFNumericColumn( string name ) : base(name)
    {
      NumericFormat = StatsSettings.NumericFormat;
      MissingValue = StatsSettings.NumericMissingValue;
    }


    /// <summary>
    /// Constructs a numeric column containing the elements of <paramref name="data"/>.
    /// </summary>
    /// <param name="name">The column name.</param>
    /// <param name="data">The data for the column.</param>
    public DFNumericColumn( string name, params double[] data ) :
      this( name )
    {
      // The params array is added as it stands, with no conversion; NaN elements will read as
      // missing.
      list_.AddRange( data );
    }

    /// <summary>
    /// Constructs a numeric column containing the elements of <paramref name="data"/>.
    /// </summary>
    /// <param name="name">The column name.</param>
    /// <param name="data">The data for the column.</param>
    public DFNumericColumn( string name, DoubleVector data ) : this( name )
    {
      // Elements are copied one by one, so later changes to the vector do not reach the column.
      for( int i = 0; i < data.Length; i++ )
        list_.Add( data[i] );
    }

    /// <summary>
    /// Constructs a numeric column containing the elements of <paramref name="data"/>.
    /// </summary>
    /// <param name="name">The column name.</param>
    /// <param name="data">The data for the column.</param>
    public DFNumericColumn( string name, int[] data ) :
      this( name )
    {
      // Int values are widened to double; an int equal to the integer missing value is copied as a
      // number, not turned into a numeric missing value.
      list_.AddRange( DoubleArray.ToArray( data ) );
    }

    /// <summary>
    /// Constructs a numeric column from an existing generic column.
    /// </summary>
    /// <param name="name">The column name.</param>
    /// <param name="data">The existing column.</param>
    public DFNumericColumn( string name, IDFColumn data ) : base(name)
    {
      // Format and missing value are copied only from a source holding Double values; any other
      // source gets the global defaults.
      if( data.ColumnType == this.ColumnType )
      {
        NumericFormat = ((DFNumericColumn)data).NumericFormat;
        MissingValue = ((DFNumericColumn)data).MissingValue;
      }
      else
      {
        NumericFormat = StatsSettings.NumericFormat;
        MissingValue = StatsSettings.NumericMissingValue;
      }

      try
      {
        for( int i = 0; i < data.Count; ++i )
        {
          // A missing source element is stored as this column's MissingValue, so a string source's
          // missing marker is never parsed as a number.
          if( data.IsMissing( i ) )
            Add( MissingValue );
          else
            Add( data[i] );
        }
      }
      catch( FormatException e )
      {
        // Only FormatException, such as unparsable text from a string column, is wrapped; other
        // conversion errors propagate as they are.
        throw new InvalidArgumentException( "Could not convert data in column constructor.", e );
      }
    }


    // Constructors for serialization

    /// <summary>
    /// Deserialization ctor.
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    protected DFNumericColumn( SerializationInfo info, StreamingContext context )
      : base( info, context )
    {
      // The values must have been written as a double array under valuesName_, as GetObjectData
      // does.
      list_.AddRange( (double[]) info.GetValue( valuesName_, typeof( double[] ) ) );
      missingValue_ = info.GetDouble( missingValueName_ );
    }


    /// <summary>
    /// The System.Type of the values stored in this column.
    /// </summary>
    public override Type ColumnType
    {
      get
      {
        return typeof( Double );
      }
    }
       

    /// <summary>
    /// Gets or sets the precision of the floating point <see cref="NumericFormat"/>.
    /// </summary>
    /// <remarks>
    /// Values less than zero set the current <see cref="NumericFormat"/> to null.
    /// </remarks>
    public int FloatPrecision
    {
      get
      {
        // Only formats of the form F followed by a digit count are understood; any other format
        // gives -1. An empty format string throws at index 0.
        if( NumericFormat == null || NumericFormat[0] != 'F' )
          return -1;
        else
          return Int32.Parse( NumericFormat.Substring( 1, NumericFormat.Length - 1 ) );
      }
      set
      {
        // A negative precision stores null, which the NumericFormat setter turns into the global
        // default format.
        if( value < 0 )
          NumericFormat = null;
        else
          NumericFormat = 'F' + value.ToString();
      }
    }

    /// <summary>
    /// Gets or changes how the numbers are formatted when the data frame that owns this column is shown
    /// in a spreadsheet window. Initially <see cref="StatsSettings.NumericFormat"/>.
    /// </summary>
    public string NumericFormat
    {
      get
      {
        return properties_.GetStringValue( "NumericFormat",
          StatsSettings.NumericFormat );
      }
      set
      {
        // Null stands for the global default, so NumericFormat never ends up holding null through
        // this setter.
        if( value == null )
          properties_["NumericFormat"] = StatsSettings.NumericFormat;
        else
          properties_["NumericFormat"] = value;
      }
    }

    /// <summary>
    /// Gets or changes the value that is used by this column to
    /// identify missing values. Initially <see cref="StatsSettings.NumericMissingValue"/>.
    /// </summary>
    public double MissingValue
    {
      get
      {
        return (double)missingValue_;
      }

      set
      {
        missingValue_ = value;
      }
    }

    // Indexers

    /// <summary>
    /// Gets or sets the double value of the <paramref name="position"/>nth element in the column.
    /// The first element has an index of 0.
    /// </summary>
    /// <param name="position"></param>
    /// <returns></returns>
    public double this[int position]
    {
      get
      {
        return (double)base[position];
      }
      set
      {
        base[position] = value;
      }
    }
    /// <summary>
    /// Applies <paramref name="function"/> to each element in this column, and returns the
    /// new column of results.
    /// </summary>
    public DFNumericColumn Apply( string name, NMathFunctions.DoubleUnaryFunction function )
    {
      // The result copies only the values; it takes the default format and missing value, not this
      // column's.
      DFNumericColumn result = new DFNumericColumn( name, ToDoubleArray() );
      // NaN and missing elements are handed to the function unchanged; what it returns for them is
      // stored as it is.
      for( int i = 0; i < Count; i++ )
        result[i] = function( this[i] );
      return result;
    }

    /// <summary>
    /// Applies <paramref name="function"/> to each element in this column together
    /// with <paramref name="d"/>.
    /// </summary>
    public DFNumericColumn Apply( string name, NMathFunctions.DoubleBinaryFunction function, double d )
    {
      DFNumericColumn result = new DFNumericColumn( name, ToDoubleArray() );
      for( int i = 0; i < Count; i++ )
        result[i] = function( this[i], d );
      return result;
    }

    /// <summary>
    /// Applies <paramref name="function"/> to each element in this column together
    /// with <paramref name="x"/>.
    /// </summary>
    public DFNumericColumn Apply( string name, NMathFunctions.DoubleIntFunction function, int x )
    {
      DFNumericColumn result = new DFNumericColumn( name, ToDoubleArray() );
      for( int i = 0; i < Count; i++ )
        result[i] = function( this[i], x );
      return result;
    }

    /// <summary>
    /// Applies <paramref name="function"/> to each element in this column together
    /// with the matching element of <paramref name="v"/>.
    /// </summary>
    public DFNumericColumn Apply( string name, NMathFunctions.DoubleBinaryFunction function, DoubleVector v )
    {
      // The length check runs before the result is built, so a mismatch allocates nothing.
      if( Count != v.Length )
        throw new MismatchedSizeException( "Apply binary function", Count,
          v.Length );

      DFNumericColumn result = new DFNumericColumn( name, ToDoubleArray() );
      for( int i = 0; i < Count; i++ )
        result[i] = function( this[i], v[i] );
      return result;
    }

    /// <summary>
    /// Applies <paramref name="function"/> to each element in this column together
    /// with the matching element of <paramref name="column"/>.
    /// </summary>
    public DFNumericColumn Apply( string name, NMathFunctions.DoubleBinaryFunction function, DFNumericColumn column )
    {
      if( Count != column.Count )
        throw new MismatchedSizeException( "Apply binary function", Count,
          column.Count );

      DFNumericColumn result = new DFNumericColumn( name, ToDoubleArray() );
      for( int i = 0; i < Count; i++ )
        result[i] = function( this[i], column[i] );
      return result;
    }

    /// <summary>
    /// Returns a new column containing a <see cref="Subset"/> of the elements
    /// in this column. The <see cref="Subset"/> contains the indices of those elements that
    /// when applied to <paramref name="function"/> return true.
    /// </summary>
    public DFNumericColumn Apply( string name, StatsFunctions.LogicalDoubleFunction function )
    {
      // The predicate runs on a copy, and the returned subset column is taken from that copy, not
      // from this column.
      DFNumericColumn result = new DFNumericColumn( name, this );
      return (DFNumericColumn)result.SubColumn( new Subset( StatsFunctions.If( result, function ) ) );
    }

    /// <summary>
    /// Returns the result of the base class <c>Clean</c> operation as a numeric column.
    /// </summary>
    /// <returns>A new column.</returns>
    public DFNumericColumn Clean()
    {
      // The cast relies on the base Clean producing its result from this column's Clone or
      // SubColumn.
      return (DFNumericColumn)base.Clean();
    }


    /// <summary>
    /// Creates a shallow copy of this <see cref="DFNumericColumn">numeric column</see>.
    /// </summary>
    public override object Clone()
    {
      // The parameterless constructor sets no format or missing value; SetClone must copy them.
      DFNumericColumn c = new DFNumericColumn();
      SetClone( this, c );
      return c;
    }

    /// <summary>
    /// Converts an instance of some other type to a Double to do the "Add" operation.
    /// </summary>
    /// <param name="obj">The object to be converted</param>
    /// <returns></returns>
    public override object Convert( object obj )
    {
      // Strings are parsed with the current culture and throw FormatException when they are not
      // numbers.
      return System.Convert.ToDouble( obj );
    }

    /// <summary>
    /// ISerializable interface implementation.
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    public void GetObjectData( SerializationInfo info, StreamingContext context )
    {
      // Put base class stuff into info first
      base.GetObjectData( info, context );

      // Then in info with an array
      info.AddValue( valuesName_, (double[])ToArray() );
      // The missing value is saved as a double under missingValueName_, matching GetDouble on the
      // way back.
      info.AddValue( missingValueName_, missingValue_ );
    }

    /// <summary>
    /// Returns true if the element at <paramref name="i"/> is NaN or equal to <c>this.MissingValue</c>.
    /// </summary>
    /// <param name="i"></param>
    /// <returns></returns>
    public override bool IsMissing( int i )
    {
      // NaN is always missing. The equality test is skipped when MissingValue is NaN, since NaN
      // never equals itself; for example, with MissingValue -999, both NaN and -999 count as
      // missing.
      return Double.IsNaN( this[i] ) || ( !Double.IsNaN( MissingValue ) && this[i] == MissingValue );
    }


    /// <summary>
    /// Returns a new <c>DFColumn</c> containing the elements
    /// identified by the indices in the <paramref name="subset"/> Subset.
    /// </summary>
    /// <param name="subset">A Subset of elements to create a new <c>DFNumericColumn</c> from.</param>
    /// <returns>A new <c>DFNumericColumn</c>.</returns>
    public override IDFColumn SubColumn( Subset subset )
    {
      DFNumericColumn c = new DFNumericColumn();
      SetClone( this, c, subset );
      return c;
    }

    /// <summary>
    /// Returns the element at <paramref name="index"/> converted into a <c>string</c>.
    /// </summary>
    /// <param name="index">The element to convert.</param>
    /// <returns>The element as a string.</returns>
    public override string ToString( int index )
    {
      // Every missing element, NaN or the chosen marker, is shown as the global string missing
      // value.
      if( IsMissing( index ) )
        return StatsSettings.StringMissingValue;
      else
        return Numerics.ToString( this[index], NumericFormat );
    }

    /// <summary>
    /// Returns the elements in the column converted into an array of <code>string</code>s.
    /// </summary>
    /// <returns>An array of strings.</returns>
    public override string[] ToStringArray()
    {
      string[] strArr = new string[Count];
      for( int i = 0; i < Count; ++i )
      {
        if( IsMissing( i ) )
          strArr[i] = StatsSettings.StringMissingValue;
        else
          strArr[i] = Numerics.ToString( this[i], NumericFormat );
      }
      return strArr;
    }


    /// <summary>
    /// Applies a function to each element in this column, modifying this column.
    /// </summary>
    /// <remarks>
    /// The function must take no arguments.
    /// </remarks>
    /// <param name="function">The delegate that is applied to this vector.</param>
    public DFNumericColumn Transform( NMathFunctions.DoubleFunction function )
    {
      // The function is called once per element in index order, so it can fill the column with a
      // sequence.
      for( int i = 0; i < Count; i++ )
        this[i] = function();
      return this;
    }

    /// <summary>
    /// Applies a function to each element in this column, modifying this column.
    /// </summary>
    /// <remarks>
    /// The function must take one argument, the current element in the column.
    /// </remarks>
    /// <param name="function">The delegate that is applied to this vector.</param>
    public DFNumericColumn Transform( NMathFunctions.DoubleUnaryFunction function )
    {
      for( int i = 0; i < Count; i++ )
      {
        double d = this[i];
        // Each result replaces the element in place; NaN or missing values go to the function like
        // any other element.
        this[i] = function( d );
      }
      return this;
    }

    /// <summary>
    /// Applies a function to each element in this column and <paramref name="x"/>, modifying this column.
    /// </summary>
    /// <remarks>
    /// The function must take two arguments, the first the current element in this column,
    /// and the second <paramref name="x"/>.
    /// </remarks>
    /// <param name="function">The delegate that is applied to this vector.</param>
    public DFNumericColumn Transform( NMathFunctions.DoubleIntFunction function, int x )
    {
      for( int i = 0; i < Count; i++ )
      {
        double d = this[i];
        this[i] = function( d, x );
      }
      return this;
    }

    /// <summary>
    /// Applies a function to each element in this column and <paramref name="d"/>, modifying this column.
    /// </summary>
    /// <remarks>
    /// The function must take two arguments, the first the current element in this column,
    /// and the second <paramref name="d"/>.
    /// </remarks>
    /// <param name="function">The delegate that is applied to this vector.</param>
    public DFNumericColumn Transform( NMathFunctions.DoubleBinaryFunction function, double d )
    {
      for( int i = 0; i < Count; i++ )
      {
        double d1 = this[i];
        this[i] = function( d1, d );
      }
      return this;
    }

    /// <summary>
    /// Applies a function to each element in this column and the corresponding element in <paramref name="v"/>, modifying this column.
    /// </summary>
    /// <remarks>
    /// The function must take two arguments, the first the current element in this column,
    /// and the second the corresponding element in <paramref name="v"/>.
    /// </remarks>
    /// <param name="function">The delegate that is applied to this vector.</param>
    public DFNumericColumn Transform( NMathFunctions.DoubleBinaryFunction function, DoubleVector v )
    {
      // Lengths are compared before the loop, so a mismatch leaves the column untouched.
      if( Count != v.Length )
        throw new MismatchedSizeException( "Apply binary function", Count,
          v.Length );

      for( int i = 0; i < Count; i++ )
      {
        double d = this[i];
        this[i] = function( d, v[i] );
      }
      return this;
    }

    /// <summary>
    /// Applies a function to each element in this column and the corresponding element in <paramref name="column"/>, modifying this column.
    /// </summary>
    /// <remarks>
    /// The function must take two arguments, the first the current element in this column,
    /// and the second the corresponding element in <paramref name="column"/>.
    /// </remarks>
    /// <param name="function">The delegate that is applied to this vector.</param>
    public DFNumericColumn Transform( NMathFunctions.DoubleBinaryFunction function, DFNumericColumn column )
    {
      // The check runs before any element is written, so a mismatched column never gets a partial
      // update.
      if( Count != column.Count )
        throw new MismatchedSizeException( "Apply binary function", Count,
          column.Count );

      for( int i = 0; i < Count; i++ )
      {
        double d = this[i];
        this[i] = function( d, column[i] );
      }
      return this;
    }
  }
}
