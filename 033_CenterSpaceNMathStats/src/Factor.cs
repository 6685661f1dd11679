using System;
using System.Runtime.Serialization;
using System.Text;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Stats
{
  /// <summary>
  /// Base description of a factor.
  /// </summary>
  /// <remarks>
  /// <para>
  /// A factor is a partition of a set of objects into sets or
  /// subsets. This class implements a factor.  The members of the factor
  /// are the levels.  Two identical objects may not be members of the
  /// same factor.
  /// </para>
  /// <para>
  /// For example, variables required by statistical functions such as
  /// the linear models evaluation function  are designated as factors.
  /// In this case, each unique observation of the variable
  /// is a member of the factor, a member of a level of factor.
  /// </para>
  /// <para>
  /// Note that Factor was designed to map from unordered (real) indices to
  /// ordered, sorted (real) indices.  For a variable containing
  /// sex demographics, Factor would map the data to {0,0,0,1,0,1,1}, because the possible
  /// values in the variable are {female, male}.
  /// Invoking the GetLevel(Int32) method will return the
  /// string, "male" or "female."
  /// </para>
  /// </remarks>
  [Serializable]
  public class Factor : ISerializable, ICloneable
  {
    /// <summary>
    /// Construcs a new instance of Factor.
    /// </summary>
    /// <param name="levels">List of unique factors.</param>
    /// <param name="data">An index into the array of levels that
    /// identifies to which factor this instance belongs.</param>
    public Factor( object[] levels, int[] data ) : this(levels, data, "")
    { }

    /// <summary>
    /// Construcs a new instance of Factor.
    /// </summary>
    /// <param name="levels">List of unique factors.</param>
    /// <param name="data">An index into the array of levels that
    /// identifies to which factor this instance belongs.</param>
    /// <param name="name">Name of this instance.</param>
    public Factor( object[] levels, int[] data, string name )
    {
      // Only the upper bound is checked, so a negative index passes here and fails later in the
      // indexer. A null or empty data array goes to IntArray.MaxValue as is, and its result there
      // decides whether this throws.
      if( IntArray.MaxValue( data ) >= levels.Length )
        throw new InvalidArgumentException( "Invalid Factor: Categorical vector contains an invalid level." );
      // The arrays are stored by reference, so later changes the caller makes to them show through
      // Levels, Data and the indexer.
      levels_ = levels;
      data_ = data;
      name_ = name;
    }

    /// <summary>
    /// Construcs a new instance of Factor.
    /// </summary>
    /// <param name="values">List of instanced factors.</param>
    public Factor( object[] values ) : this( values, "" )
    { }

    /// <summary>
    /// Construcs a new instance of Factor.
    /// </summary>
    /// <param name="values">List of instanced factors.</param>
    /// <param name="name">Name of this instance.</param>
    public Factor( object[] values, string name )
    {
      // A sorted set needs comparable values; if any value cannot be compared, the
      // InvalidOperationException it raises sends the work to the hash-set path below.
      try
      {
        // Sorted levels make each data index follow sort order, so {"m","f","f"} gives levels
        // {"f","m"} and data {1,0,0}.
        Set uniqueSet = new Set( values, SetType.SortedSet );
        levels_ = new object[uniqueSet.Count];
        uniqueSet.Keys.CopyTo( levels_, 0 );
        data_ = new int[values.Length];
        for( int i = 0; i < values.Length; i++ )
          data_[i] = Array.BinarySearch( levels_, values[i] );
      }
      catch( InvalidOperationException )
      {
        // On this path the order of the levels follows the hash set's enumeration, not sort order,
        // so the indices depend on that order.
        Set uniqueSet = new Set( values, SetType.HashSet );
        levels_ = new object[uniqueSet.Count];
        uniqueSet.Keys.CopyTo( levels_, 0 );
        data_ = new int[values.Length];
        for( int i = 0; i < values.Length; i++ )
        {
          // A linear scan is done per value, so the cost is values times levels. Every value is in
          // the set, so a match is always found.
          for( int j = 0; j < levels_.Length; j++ )
            if( values[i].Equals( levels_[j] ) )
            {
              data_[i] = j;
              break;
            }
        }
      }
      name_ = name;
    }

    /// <summary>
    /// Construcs a new instance of Factor.
    /// </summary>
    /// <param name="levels">List of unique factors.</param>
    /// <param name="values">List of instanced factors.</param>
    public Factor( object[] levels, object[] values )
      : this( levels, values, "" )
    { }
    /// <summary>
    /// Construcs a new instance of Factor.
    /// </summary>
    /// <param name="levels">List of unique factors.</param>
    /// <param name="values">List of instanced factors.</param>
    /// <param name="name">Name of this instance.</param>
    public Factor( object[] levels, object[] values, string name )
    {
      levels_ = levels;
      data_ = new int[values.Length];
      // The -1 marker lets a value that matches no level be detected after the inner loop
      // finishes.
      int undefinedCategory = -1;

      for( int i = 0; i < values.Length; i++ )
      {
        data_[i] = undefinedCategory;
        // The first matching level wins, so if levels has a duplicate, the later copy never gets
        // an index.
        for( int j = 0; j < levels_.Length; j++ )
          if( values[i].Equals( levels_[j] ) )
          {
            data_[i] = j;
            break;
          }
        // Any value outside the given levels fails the whole construction; nothing partial is
        // kept.
        if( data_[i].Equals( undefinedCategory ) )
          throw new InvalidArgumentException( "Data value encountered that is not a factor level in Factor constructor." );
      }
      name_ = name;
    }

    // Use this to deserialize
    private const string nameName_ = "name";
    /// <summary>
    /// These key strings form the serialized format; renaming them breaks reading data that was
    /// written before.
    /// </summary>
    private const string dataName_ = "data";
    private const string levelsName_ = "levels";
    // Use to deserialize
    public Factor( SerializationInfo si, StreamingContext ctx )
    {
      name_ = si.GetString( nameName_ );
      data_ = (int[])si.GetValue( dataName_, typeof( int[] ) );
      levels_ = (object[])si.GetValue( levelsName_, typeof( object[] ) );
    }

    /// <summary>
    /// This exists only for Clone, which fills the fields directly and skips the validation in the
    /// other constructors.
    /// </summary>
    private Factor()
    { }

    #region Properties
    /// <summary>
    /// Gets the data.
    /// </summary>
    /// <value>The data associated with this instance of Factor.</value>
    public int[] Data
    {
      get { return data_; }
    }

    /// <summary>
    /// Gets the levels.
    /// </summary>
    /// <value>The list of unique factors associated with this instance of Factor.</value>
    public object[] Levels
    {
      get { return levels_; }
    }

    /// <summary>
    /// Gets the length of the data in this instance of Factor.
    /// </summary>
    /// <value>The Length property.</value>
    public int Length
    {
      get { return data_.Length; }
    }

    /// <summary>
    /// Gets and sets the name.
    /// </summary>
    /// <value>The name of this instance of Factor.</value>
    public string Name
    {
      get
      {
        return name_;
      }
      set { name_ = value; }
    }

    /// <summary>
    /// Gets the number of levels.
    /// </summary>
    /// <value>The number of levels in this instance of Factor</value>
    public int NumberOfLevels
    {
      get { return levels_.Length; }
    }

    /// <summary>
    /// Indexer to access the values .
    /// </summary>
    public object this[int index]
    {
      // Two lookups: the stored index picks the level, so an out-of-range index throws from either
      // array.
      get { return levels_[data_[index]]; }
    }

    /// <summary>
    /// Returns a string represention of the factor.
    /// </summary>
    public override string ToString()
    {
      char separator_ = ',';
      StringBuilder sb = new StringBuilder();
      // An empty factor gives an empty string, and no leading separator is written.
      if( this.Length > 0 )
      {
        sb.Append( this[0] );
        for( int i = 1; i < this.Length; i++ )
        {
          sb.Append( separator_ );
          sb.Append( this[i] );
        }
      }
      return sb.ToString();
    }

    /// <summary>
    /// Returns a string represention of the levels.
    /// </summary>
    public string LevelsToString()
    {
      return Functions.ToString( levels_, "," );
    }

    /// <summary>
    /// Returns a string represention of the data.
    /// </summary>
    public string DataToString()
    {
      return Functions.ToString( data_, "," );
    }
    #endregion

    #region Serialization Methods
    /// <summary>
    /// Serialize a <see cref="Factor"/> object.
    /// </summary>
    /// <param name="si">The serialization information for the object.</param>
    /// <param name="ctx">The stream context.</param>
    public void GetObjectData( SerializationInfo si, StreamingContext ctx )
    {
      si.AddValue( nameName_, name_ );
      si.AddValue( dataName_, data_, typeof( int[] ) );
      si.AddValue( levelsName_, levels_, typeof( object[] ) );
    }
    #endregion

    public object Clone()
    {
      Factor other = new Factor();

      // name_ is cloned without a null check, so a factor whose Name was set to null throws here.
      other.name_ = (string)name_.Clone();

      // The null checks cover a deserialized instance that may lack either array.
      if( data_ != null )
      {
        other.data_ = new int[data_.Length];
        Array.Copy( data_, other.data_, data_.Length );
      }

      if( levels_ != null )
      {
        other.levels_ = new object[levels_.Length];
        // This is a shallow copy: the clone holds new arrays but shares the level objects
        // themselves.
        Array.Copy( levels_, other.levels_, levels_.Length );
      }

      return other;
    }

    /// <summary>
    /// Implicitly converts the given instance of Factor to an array of strings representing
    /// Factor.
    /// </summary>
    /// <param name="factor"></param>
    /// <returns></returns>
    public static implicit operator string[]( Factor factor )
    {
      string[] array = new String[factor.Length];
      for( int i = 0; i < array.Length; i++ )
        array[i] = factor[i].ToString();
      return array;
    }

    /// <summary>
    /// Implicitly converts the given instance of Factor to an array of objects representing
    /// Factor.
    /// </summary>
    /// <param name="factor"></param>
    /// <returns></returns>
    public static implicit operator object[]( Factor factor )
    {
      object[] array = new object[factor.Length];
      for( int i = 0; i < array.Length; i++ )
        array[i] = factor[i];
      return array;
    }

    private int[] data_;
    private object[] levels_;
    protected string name_ = "";
  }

}
