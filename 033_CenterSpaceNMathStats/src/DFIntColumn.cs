using System;

using CenterSpace.NMath.Core;
using System.Runtime.Serialization;

namespace CenterSpace.NMath.Stats
{
  /// <summary>
  /// An integer data column.
  /// </summary>
  /// <remarks>
  /// The missing value for an <see cref="DFIntColumn">integer column</see>
  /// is <see cref="StatsSettings.IntegerMissingValue"/> by default. The <see cref="MissingValue"/>
  /// property returns the current missing value for a specific column:
  /// <code>
  /// Console.WriteLine( "The column's missing value is {0}.", myColumn.MissingValue );
  /// </code>
  /// The string format used to display this <c>DFIntColumn</c> is <see cref="StatsSettings.IntegerFormat"/>
  /// by default and can be set with the <see cref="IntegerFormat"/> property. If you want to
  /// change the way values are displayed in a dialog box, you should only
  /// use the <see cref="IntegerFormat"/> property for that like:
  /// <code>
  /// // Change just this column's display format, in a dialog box.
  /// myColumn.IntegerFormat = "E5";
  /// </code>
  /// If you want to change the way a number is displayed in a dialog box, you
  /// can use the <see cref="DFIntColumn.ToString(int)"/>
  /// function to get a string for a number that contains the element identified:
  /// <code>
  /// // get element identified by 10th row from 3rd column
  /// DFIntColumn myCol = (DFIntColumn)myDataFrame[2];
  /// int value = myCol[9];
  /// // use current format
  /// string displayInt = myCol.ToString( 9 ); 
  /// // or a specific format
  /// string displayInt2 = Numerics.ToString( value, "E3" );
  /// </code>
  /// 
  /// <p>
  /// When creating new columns from other columns
  /// </p>
  /// <code>
  /// DFIntColumn c0 = new DFIntColumn( "A new integer column" );
  /// // ...
  /// // DFIntColumn c2 = c0;         // CAREFUL! Just creates a reference
  /// DFIntColumn c2 = (DFIntColumn)c0.Clone();    // CORRECT!
  /// DFIntColumn c4 = (DFIntColumn)c0.SubColumn( new Subset( c0.Count ) );
  /// </code>
  /// <p>
  /// will create an integer column according to the 
  /// current argument and all the formats associate with the new 
  /// column will be copied.
  /// </p>
  /// </remarks>
  [Serializable]
  public class DFIntColumn : DFColumn, ISerializable
  {
    // Constructors

    /// <summary>
    /// Default constructor. Should be used with caution.
    /// </summary>
    protected DFIntColumn()
    {
    }

    /// <summary>
    /// Constructs an empty integer column.
    /// </summary>
    /// <param name="name">The column name.</param>
    public DFIntColumn( string name ) : base(name)
    {
      IntegerFormat = StatsSettings.IntegerFormat;
      MissingValue = StatsSettings.IntegerMissingValue;
    }

    /// <summary>
    /// Constructs a integer column containing the elements of <paramref name="data"/>.
    /// </summary>
    /// <param name="name">The column name.</param>
    /// <param name="data">The data for the column.</param>
    public DFIntColumn( string name, params int[] data ) :
      this( name )
    {
      // The params array is passed through IntArray.ToArray before being stored; elements are
      // appended after the format and missing value are set by the chained constructor.
      list_.AddRange( IntArray.ToArray( data ) );
    }

    /// <summary>
    /// Constructs a integer column from an existing generic column.
    /// </summary>
    /// <param name="name">The column name.</param>
    /// <param name="data">The existing column.</param>
    public DFIntColumn( string name, IDFColumn data ) : base(name)
    {
      // Format and missing value are copied only when the source holds Int32 values; any other
      // column type gets the global defaults.
      if( data.ColumnType == this.ColumnType )
      {
        // This cast assumes that a column reporting Int32 as its ColumnType is a DFIntColumn.
        IntegerFormat = ((DFIntColumn)data).IntegerFormat;
        MissingValue = ((DFIntColumn)data).MissingValue;
      }
      else
      {
        IntegerFormat = StatsSettings.IntegerFormat;
        MissingValue = StatsSettings.IntegerMissingValue;
      }

      try
      {
        for( int i = 0; i < data.Count; ++i )
        {
          // A missing source element is written as this column's own MissingValue rather than
          // converted, so the missing marker of a numeric or string source never has to parse as
          // an int.
          if( data.IsMissing(i) )
            Add( MissingValue );
          else
            Add( data[i] );
        }
      }
      catch( FormatException e )
      {
        // A FormatException from converting a source element is rethrown with the original as
        // inner exception; other conversion failures, such as overflow, pass through unchanged.
        throw new InvalidArgumentException( "Could not convert data in column constructor.", e );
      }
    }


    // Constructors for serialization

    /// <summary>
    /// Deserialization ctor.
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    protected DFIntColumn( SerializationInfo info, StreamingContext context )
      : base( info, context )
    {
      // Elements are stored under valuesName_ as a plain int array, and GetObjectData writes them
      // under the same key.
      list_.AddRange( (int[]) info.GetValue( valuesName_, typeof( int[] ) ) );
      // The missing value is restored straight into the field, with no other check or conversion.
      missingValue_ = info.GetInt32( missingValueName_ );
    }


    /// <summary>
    /// The System.Type of the values stored in this column.
    /// </summary>
    public override Type ColumnType
    {
      get
      {
        return typeof( Int32 );
      }
    }

    /// <summary>
    /// Gets or sets how the integer is to be formatted when the data frame
    /// that owns this column is shown in a spread sheet window.
    /// <see cref="StatsSettings.IntegerFormat"/> by default.
    /// </summary>
    public string IntegerFormat
    {
      get
      {
        return properties_.GetStringValue( "IntegerFormat",
              StatsSettings.IntegerFormat );
      }
      set
      {
        // Setting null puts the global default back rather than storing null, so the getter never
        // returns a null format from this setter.
        if( value == null )
          properties_["IntegerFormat"] = StatsSettings.IntegerFormat;
        else
          properties_["IntegerFormat"] = value;
      }
    }

    /// <summary>
    /// Gets or changes the value that is used by this column to
    /// identify missing values. Initially the <see cref="StatsSettings.IntegerMissingValue"/>.
    /// </summary>
    public int MissingValue
    {
      get
      {
        return (int)missingValue_;
      }

      set
      {
        missingValue_ = value;
      }
    }

    // Indexers

    /// <summary>
    /// Gets or sets the int value of the <paramref name="position"/>nth element in the column.
    /// The first element has an index of 0.
    /// </summary>
    /// <param name="position"></param>
    /// <returns></returns>
    public int this[int position]
    {
      get
      {
        return (int)base[position];
      }
      set
      {
        base[position] = value;
      }
    }

    /// <summary>
    /// Applies <paramref name="function"/> to each element in a copy of this column, and returns the
    /// new column of results.
    /// </summary>
    public DFIntColumn Apply( string name, NMathFunctions.IntUnaryFunction function )
    {
      // The result starts as a copy of this column's values, so it keeps the default format and
      // missing value rather than this column's own.
      DFIntColumn result = new DFIntColumn( name, ToIntArray() );
      // Missing elements are passed to the function like any other value; the function decides
      // what they become.
      for( int i = 0; i < Count; i++ )
        result[i] = function( this[i] );
      return result;
    }

    /// <summary>
    /// Applies <paramref name="function"/> to each element in a copy of this column together
    /// with <paramref name="x"/>.
    /// </summary>
    public DFIntColumn Apply( string name, NMathFunctions.IntBinaryFunction function, int x )
    {
      DFIntColumn result = new DFIntColumn( name, ToIntArray() );
      for( int i = 0; i < Count; i++ )
        result[i] = function( this[i], x );
      return result;
    }

    /// <summary>
    /// Applies <paramref name="function"/> to each element in a copy of this column together
    /// with the a matching element of <paramref name="column"/>.
    /// </summary>
    public DFIntColumn Apply( string name, NMathFunctions.IntBinaryFunction function, DFIntColumn column )
    {
      // Both columns must have the same length; the check runs before any result column is built.
      if( Count != column.Count )
        throw new MismatchedSizeException( "Apply binary function", Count,
          column.Count );

      DFIntColumn result = new DFIntColumn( name, ToIntArray() );
      for( int i = 0; i < Count; i++ )
        result[i] = function( this[i], column[i] );
      return result;
    }

    /// <summary>
    /// Returns a new column containing a <see cref="Subset"/> of the elements
    /// in a copy of this column. The <see cref="Subset"/> contains the indices of those elements that
    /// when applied to <paramref name="function"/> return true.
    /// </summary>
    public DFIntColumn Apply( string name, StatsFunctions.LogicalIntFunction function )
    {
      // The copy goes through the column constructor so missing elements keep this column's
      // missing value, and the subset indices refer to the copy.
      DFIntColumn result = new DFIntColumn( name, this );
      return (DFIntColumn)result.SubColumn( new Subset( StatsFunctions.If( result, function ) ) );
    }

    /// <summary>
    /// Applies <paramref name="function"/> to each element in a copy of this column, and returns the
    /// new column of results.
    /// </summary>
    public DFNumericColumn Apply( string name, NMathFunctions.DoubleUnaryFunction function )
    {
      // Conversion goes through the numeric column constructor, so a missing int becomes the
      // numeric column's missing value rather than a converted int.
      DFNumericColumn result = new DFNumericColumn( name, this );
      // Transform changes the new numeric column in place and returns it; this column is left as
      // it is.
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
      // The length of v is checked inside the numeric Transform, not here.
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
    /// in this column. The <see cref="Subset"/> contains the indices of those elements that
    /// when applied to <paramref name="function"/> return true.
    /// </summary>
    public DFNumericColumn Apply( string name, StatsFunctions.LogicalDoubleFunction function )
    {
      // Elements are converted to double before the predicate runs, so it sees numeric missing
      // values, not int ones.
      DFNumericColumn result = new DFNumericColumn( name, this );
      return (DFNumericColumn)result.SubColumn( new Subset( StatsFunctions.If( result, function ) ) );
    }



    /// <summary>
    /// Returns the result of the base class <c>Clean</c> operation as an integer column.
    /// </summary>
    /// <returns>A new column.</returns>
    public DFIntColumn Clean()
    {
      // The cast assumes the base Clean builds its result with this type's SubColumn or Clone.
      return (DFIntColumn)base.Clean();
    }


    /// <summary>
    /// Creates a shallow copy of this <see cref="DFIntColumn">integer column</see>.
    /// </summary>
    public override object Clone()
    {
      // The protected constructor leaves name, format and missing value unset; SetClone has to
      // fill in everything.
      DFIntColumn c = new DFIntColumn();
      SetClone( this, c );
      return c;
    }

    /// <summary>
    /// Converts an instance of some other type to a Int32 to do the "Add" operation.
    /// </summary>
    /// <param name="obj">The object to be converted</param>
    /// <returns></returns>
    public override object Convert( object obj )
    {
      // Throws for values that are not convertible or fall outside the Int32 range.
      return System.Convert.ToInt32( obj );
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
      info.AddValue( valuesName_, (int[])ToArray() );
      // The missing value is written after the base data and values, under a name read back by the
      // deserialization constructor.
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
      // Plain equality: any stored value equal to MissingValue counts as missing, so that value
      // cannot also stand for real data.
      return ( this[i] == MissingValue );
    }


    /// <summary>
    /// Returns a new <c>DFColumn</c> containing the elements
    /// identified by the indices in the <paramref name="subset"/> Subset.
    /// </summary>
    /// <param name="subset">A Subset of elements to create a new <c>DFIntColumn</c> from.</param>
    /// <returns>A new <c>DFIntColumn</c>.</returns>
    public override IDFColumn SubColumn( Subset subset )
    {
      DFIntColumn c = new DFIntColumn();
      SetClone( this, c, subset );
      return c;
    }

    /// <summary>
    /// Returns the object at <paramref name="index"/> converted into a <c>string</c>.
    /// </summary>
    /// <param name="index">The element to convert.</param>
    /// <returns>The element as a string.</returns>
    public override string ToString( int index )
    {
      // A missing element is shown as the global string missing value, whatever this column's own
      // MissingValue is.
      if( IsMissing( index ) )
        return StatsSettings.StringMissingValue;
      else
        return Numerics.ToString( this[index], IntegerFormat );
    }

    /// <summary>
    /// Returns the elements in the <c>DFIntColumn</c> converted into an array of <code>string</code>s.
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
          strArr[i] = Numerics.ToString( this[i], IntegerFormat );
      }
      return strArr;
    }


    /// <summary>
    /// Applies a function to each element in this  column, modifying this column.
    /// </summary>
    /// <remarks>
    /// The function must take no arguments.
    /// </remarks>
    /// <param name="function">The delegate that is applied to this vector.</param>
    public DFIntColumn Transform( NMathFunctions.IntFunction function )
    {
      // The function is called once per element in index order, so a generator of successive
      // values fills the column in that order.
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
    public DFIntColumn Transform( NMathFunctions.IntUnaryFunction function )
    {
      for( int i = 0; i < Count; i++ )
      {
        int d = this[i];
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
    public DFIntColumn Transform( NMathFunctions.IntBinaryFunction function, int x )
    {
      for( int i = 0; i < Count; i++ )
      {
        int d = this[i];
        this[i] = function( d, x );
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
    public DFIntColumn Transform( NMathFunctions.IntBinaryFunction function,  DFIntColumn column )
    {
      // Lengths are checked before anything is written, so a mismatch leaves this column
      // unchanged.
      if( Count != column.Count )
        throw new MismatchedSizeException( "Apply binary function", Count,
          column.Count );

      for( int i = 0; i < Count; i++ )
      {
        int d = this[i];
        this[i] = function( d, column[i] );
      }
      return this;
    }
  }
}
