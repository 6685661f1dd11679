using System;

using CenterSpace.NMath.Core;
using System.Runtime.Serialization;

namespace CenterSpace.NMath.Stats
{
  /// <summary>
  /// A string data column.
  /// </summary>
  /// <remarks>
  /// The missing value for a <see cref="DFStringColumn">string column</see>
  /// is <see cref="StatsSettings.StringMissingValue"/> by default. The <see cref="MissingValue"/>
  /// property returns the current missing value for a specific column:
  /// <code>
  /// Console.WriteLine( "The column's missing value is {0}.", myColumn.MissingValue );
  /// </code>
  /// You can use the <c>ToString(int)</c> function to get a string for the
  /// element identified:
  /// <code>
  /// // get element identified by 10th row from 3rd column
  /// DFStringColumn myCol = (DFStringColumn)myDataFrame[2];
  /// string value = myCol[9];
  /// // use current format
  /// string displayString = myCol.ToString( 9 ); 
  /// </code>
  /// 
  /// <p>
  /// When creating new columns from other columns
  /// </p>
  /// <code>
  /// DFStringColumn c0 = new DFStringColumn( "A new column" );
  /// // ...
  /// // DFStringColumn c2 = c0;         // CAREFUL! Just creates a reference
  /// DFStringColumn c2 = (DFStringColumn)c0.Clone();    // CORRECT!
  /// DFStringColumn c4 = (DFStringColumn)c0.SubColumn( new Subset( c0.Count ) );
  /// </code>
  /// 
  /// </remarks>
  /// 
  [Serializable]
  public class DFStringColumn : DFColumn, ISerializable
  {
    // Constructors

    /// <summary>
    /// Default constructor. Should be used with caution.
    /// </summary>
    protected DFStringColumn()
    {
    }

    /// <summary>
    /// Constructs a string column .
    /// </summary>
    /// <param name="name">The column name.</param>
    public DFStringColumn( string name ) : base(name)
    {
      // A string column has no display format, only a missing value.
      MissingValue = StatsSettings.StringMissingValue;
    }

    /// <summary>
    /// Constructs a string column .
    /// </summary>
    /// <param name="name">The column name.</param>
    /// <param name="data">The array of data to fill the column.</param>
    public DFStringColumn( string name, params string[] data ) :
      this( name )
    {
      // Strings are stored as given; any element equal to the missing value will read as missing.
      list_.AddRange( data );
    }

    /// <summary>
    /// Constructs a string column from an existing generic column.
    /// </summary>
    /// <param name="name">The column name.</param>
    /// <param name="data">The existing column.</param>
    public DFStringColumn( string name, IDFColumn data ) : base(name)
    {
      // A type test is used here, not a ColumnType comparison, so only a DFStringColumn source
      // hands over its missing value.
      if( data is DFStringColumn )
        MissingValue = ((DFStringColumn)data).MissingValue;
      else
        MissingValue = StatsSettings.StringMissingValue;

      try
      {
        for( int i = 0; i < data.Count; ++i )
        {
          // A missing source element becomes this column's MissingValue instead of the source's
          // own text.
          if( data.IsMissing( i ) )
            Add( MissingValue );
          else
            Add( data[i] );
        }
      }
      catch( FormatException e )
      {
        // A FormatException raised while converting is wrapped with the original as inner
        // exception.
        throw new InvalidArgumentException( "Could not convert data in column constructor.", e );
      }
    }


    // Constructors for serialization

    /// <summary>
    /// Deserialization ctor.
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    protected DFStringColumn( SerializationInfo info, StreamingContext context )
      : base( info, context )
    {
      // Values are saved as a Rope and turned back into a string array here; both sides must use
      // the same Rope form.
      list_.AddRange(((Rope)info.GetValue( valuesName_, typeof( Rope ) )).ToArray() );
      // The missing value is stored as a string, so a null missing value round-trips as null.
      missingValue_ = info.GetString( missingValueName_ );
    }

    /// <summary>
    /// The System.Type of the values stored in this column.
    /// </summary>
    public override Type ColumnType
    {
      get
      {
        return typeof( string );
      }
    }


    /// <summary>
    /// Gets or changes the value that is used by this column to
    /// identify missing values. Initially <see cref="StatsSettings.StringMissingValue"/>.
    /// </summary>
    public string MissingValue
    {
      get
      {
        return (string)missingValue_;
      }

      set
      {
        missingValue_ = value;
      }
    }

    /// <summary>
    /// Gets or sets the <c>string</c> value of the <c>index</c>-th
    /// element in the column. The first element has an <c>index</c> of <c>0</c>.
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public string this[int index]
    {
      get
      {
        return (string)base[index];
      }
      set
      {
        base[index] = value;
      }
    }


    /// <summary>
    /// Applies <paramref name="function"/> to each element in this column, and returns the
    /// new column of results.
    /// </summary>
    public DFStringColumn Apply( string name, NMathFunctions.StringUnaryFunction function )
    {
      // The copy comes from ToStringArray, so missing elements start out as the global string
      // missing value, not this column's own.
      DFStringColumn result = new DFStringColumn( name, ToStringArray() );
      // Each result is set from the original element, so what the copy first held is overwritten.
      for( int i = 0; i < Count; i++ )
        result[i] = function( this[i] );
      return result;
    }

    /// <summary>
    /// Applies <paramref name="function"/> to each element in this column together
    /// with <paramref name="s"/>.
    /// </summary>
    public DFStringColumn Apply( string name, NMathFunctions.StringBinaryFunction function, string s )
    {
      DFStringColumn result = new DFStringColumn( name, ToStringArray() );
      for( int i = 0; i < Count; i++ )
        result[i] = function( this[i], s );
      return result;
    }

    /// <summary>
    /// Applies <paramref name="function"/> to each element in this column together
    /// with the matching element of <paramref name="column"/>.
    /// </summary>
    public DFStringColumn Apply( string name, NMathFunctions.StringBinaryFunction function, DFStringColumn column )
    {
      // Both columns must have the same length; the check comes before the result is built.
      if( Count != column.Count )
        throw new MismatchedSizeException( "Apply binary function", Count,
          column.Count );

      DFStringColumn result = new DFStringColumn( name, ToStringArray() );
      for( int i = 0; i < Count; i++ )
        result[i] = function( this[i], column[i] );
      return result;
    }

    /// <summary>
    /// Returns a new column containing a <c>Subset</c> of the elements
    /// in this column. The <c>Subset</c> contains the indices of those elements that
    /// when applied to <paramref name="function"/> return true.
    /// </summary>
    public DFStringColumn Apply( string name, StatsFunctions.LogicalStringFunction function )
    {
      // The predicate works on a copy, so this column is never changed.
      DFStringColumn result = new DFStringColumn( name, this );
      return (DFStringColumn)result.SubColumn( new Subset( StatsFunctions.If( result, function ) ) );
    }

    /// <summary>
    /// Applies <paramref name="function"/> to each element in a copy of this column, and returns the
    /// new column of results.
    /// </summary>
    public DFNumericColumn Apply( string name, NMathFunctions.DoubleUnaryFunction function )
    {
      // Each string is turned into a double by the numeric column constructor; text that will not
      // parse throws InvalidArgumentException.
      DFNumericColumn result = new DFNumericColumn( name, this );
      return result.Transform( function );
    }

    /// <summary>
    /// Applies <paramref name="function"/> to each element in a copy of this column together
    /// with <paramref name="d"/>.
    /// </summary>
    public DFNumericColumn Apply( string name, NMathFunctions.DoubleBinaryFunction function, double d )
    {
      DFNumericColumn result = new DFNumericColumn( name, this );
      return result.Transform( function, d );
    }

    /// <summary>
    /// Applies <paramref name="function"/> to each element in a copy of this column together
    /// with <paramref name="x"/>.
    /// </summary>
    public DFNumericColumn Apply( string name, NMathFunctions.DoubleIntFunction function, int x )
    {
      DFNumericColumn result = new DFNumericColumn( name, this );
      return result.Transform( function, x );
    }

    /// <summary>
    /// Applies <paramref name="function"/> to each element in a copy of this column together
    /// with the matching element of <paramref name="v"/>.
    /// </summary>
    public DFNumericColumn Apply( string name, NMathFunctions.DoubleBinaryFunction function, DoubleVector v )
    {
      // The length of v is checked inside the numeric Transform.
      DFNumericColumn result = new DFNumericColumn( name, this );
      return result.Transform( function, v );
    }

    /// <summary>
    /// Applies <paramref name="function"/> to each element in a copy of this column together
    /// with the matching element of <paramref name="column"/>.
    /// </summary>
    public DFNumericColumn Apply( string name, NMathFunctions.DoubleBinaryFunction function, DFNumericColumn column )
    {
      DFNumericColumn result = new DFNumericColumn( name, this );
      return result.Transform( function, column );
    }

    /// <summary>
    /// Returns a new column containing a <see cref="Subset"/> of the elements
    /// in a copy of this column. The <see cref="Subset"/> contains the indices of those elements that
    /// when applied to <paramref name="function"/> return true.
    /// </summary>
    public DFNumericColumn Apply( string name, StatsFunctions.LogicalDoubleFunction function )
    {
      // Text is parsed to numbers before the predicate sees it, so an unparsable string fails
      // before any filtering.
      DFNumericColumn result = new DFNumericColumn( name, this );
      return (DFNumericColumn)result.SubColumn( new Subset( StatsFunctions.If( result, function ) ) );
    }


    /// <summary>
    /// Returns the result of the base class <c>Clean</c> operation as a string column.
    /// </summary>
    /// <returns>A new column.</returns>
    public DFStringColumn Clean()
    {
      // The cast assumes the base Clean returns a column built by this type.
      return (DFStringColumn)base.Clean();
    }

    /// <summary>
    /// Creates a shallow copy of this <see cref="DFStringColumn">string column</see>.
    /// </summary>
    public override object Clone()
    {
      // SetClone has to set the name and missing value, which the protected constructor leaves
      // empty.
      DFStringColumn c = new DFStringColumn();
      SetClone( this, c );
      return c;
    }

    /// <summary>
    /// Converts an instance of some other type to a string to do the "Add" operation.
    /// </summary>
    public override object Convert( object obj )
    {
      // Any object converts, so adding values to a string column does not fail on conversion.
      return System.Convert.ToString( obj );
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
      info.AddValue( valuesName_, new Rope( (string[]) ToArray() ) );
      // The missing value is written after the base data and the values.
      info.AddValue( missingValueName_, missingValue_ );
    }

    /// <summary>
    /// Determines if the element at <paramref name="i"/> is a missing value, that is equal to
    /// this column's <see cref="MissingValue"/>.
    /// </summary>
    /// <param name="i"></param>
    /// <returns></returns>
    public override bool IsMissing( int i )
    {
      // String equality by value; a null element equals a null MissingValue.
      return ( this[i] == MissingValue );
    }

    /// <summary>
    /// Returns a new <c>DFColumn</c> containing the elements
    /// identified by the indices in the <paramref name="subset"/> Subset.
    /// </summary>
    /// <param name="subset">A Subset of elements to create a new <c>DFStringColumn</c> from.</param>
    /// <returns>A new <c>DFStringColumn</c>.</returns>
    public override IDFColumn SubColumn( Subset subset )
    {
      DFStringColumn c = new DFStringColumn();
      SetClone( this, c, subset );
      return c;
    }

    // Other stuff

    /// <summary>
    /// Converts the <c>DFStringColumn</c> to a <c>factor</c>.
    /// </summary>
    public Factor ToFactor()
    {
      // The factor gets the raw strings, so missing markers show up as ordinary levels.
      return new Factor( (object[])(string[])ToArray(), Name );
    }

    /// <summary>
    /// Applies a function to each element in this  column, modifying this column.
    /// </summary>
    /// <remarks>
    /// The function must take no arguments.
    /// </remarks>
    /// <param name="function">The delegate that is applied to this vector.</param>
    public DFStringColumn Transform( NMathFunctions.StringFunction function )
    {
      // The function is called once for each element, in index order.
      for( int i = 0; i < Count; i++ )
        this[i] = function();
      return this;
    }

    /// <summary>
    /// Applies a function to each element in this  column, modifying this column.
    /// </summary>
    /// <remarks>
    /// The function must take one argument, the current element in the column.
    /// </remarks>
    /// <param name="function">The delegate that is applied to this vector.</param>
    public DFStringColumn Transform( NMathFunctions.StringUnaryFunction function )
    {
      for( int i = 0; i < Count; i++ )
      {
        string d = this[i];
        this[i] = function( d );
      }
      return this;
    }

    /// <summary>
    /// Applies a function to each element in this column and <paramref name="s"/>, modifying this column.
    /// </summary>
    /// <remarks>
    /// The function must take two arguments, the first the current element in this column,
    /// and the second <paramref name="s"/>.
    /// </remarks>
    /// <param name="function">The delegate that is applied to this vector.</param>
    public DFStringColumn Transform( NMathFunctions.StringBinaryFunction function, string s )
    {
      for( int i = 0; i < Count; i++ )
      {
        string d = this[i];
        this[i] = function( d, s );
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
    public DFStringColumn Transform( NMathFunctions.StringBinaryFunction function, DFStringColumn column )
    {
      // The length check comes before any write, so a mismatch leaves the column as it was.
      if( Count != column.Count )
        throw new MismatchedSizeException( "Apply binary function", Count,
          column.Count );

      for( int i = 0; i < Count; i++ )
      {
        string d = this[i];
        this[i] = function( d, column[i] );
      }
      return this;
    }

  }

}
