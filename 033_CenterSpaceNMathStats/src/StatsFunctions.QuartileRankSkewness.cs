using System;
using System.Collections;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Stats {

  /// <summary>
  /// This class contains static methods that compute basic statistics, such
  /// as quartiles, ranks, root mean squares and skewness, of data stored in
  /// vectors, arrays and data frame columns.
  /// </summary>
  /// <remarks>
  /// <para>The methods are overloaded to support several data types, for
  /// example, <see cref="StatsFunctions.RMS(double[])"/> and 
  /// <see cref="StatsFunctions.RMS(int[])"/>.
  /// </para>
  /// <para>Missing value methods, such as <see cref="StatsFunctions.NaNSkewness(DoubleVector)"/>,
  /// work with the data as if it were a vector with missing values, ignoring
  /// all <c>NaN</c> elements.</para>
  /// </remarks>  
  public partial class StatsFunctions : NMathFunctions {

    /// <summary>
    /// Returns the specified quartile of data stored in an array.
    /// </summary>
    /// <remarks>
    /// The lower boundary of the data is the minimum value.  The upper boundary 
    /// of the data is the maximum value. If the quartile falls between data
    /// points they are linearly interpolated.
    /// </remarks>
    /// <param name="data">Input data.</param>
    /// <param name="quartile">
    /// Which quartile to return.  Valid values are [0,4].</param>
    /// <returns>The specified quartile of the input data.</returns>
    public static double Quartile( int[] data, int quartile ) {
      if ( quartile < 0 || quartile > 4 )
        throw new InvalidArgumentException(
          "Quartile must be between zero and four." );
      // Quartiles 0 and 4 return the minimum and maximum directly, without sorting.
      if ( quartile == 0 ) {
        return MinValue( data );
      }
      else if ( quartile == 4 ) {
        return MaxValue( data );
      }
      else {
        // The interpolation position is q/4 of the way from the first to the last sorted element.
        // For example, with 6 values, quartile 1 gives index 1.25, so the result is s[1] +
        // 0.25*(s[2]-s[1]). With 5 values, quartile 2 gives index 2.0 exactly and returns s[2].
        int[] sortedData = Sort( data );
        double index = (quartile/4.0)*(sortedData.Length - 1);
        int index1 = (int)Math.Floor( index );
        int index2 = (int)Math.Ceiling( index );
        // When the index is a whole number, the floor and the ceiling are equal, and the element
        // is returned without interpolation.
        if ( index1 == index2 ) {
          return sortedData[index1];
        }
        else {
          // The difference of two ints is computed in int before it is scaled by the fraction.
          return sortedData[index1] + 
            (index - index1)*(sortedData[index2] - sortedData[index1]);
        }
      }
    }

    /// <summary>
    /// Returns the specified quartile of an <see cref="IDFColumn"/>.
    /// </summary>
    /// <remarks>
    /// <para>The lower boundary of the data is the minimum value.  The upper boundary 
    /// of the data is the maximum value. If the quartile falls between data
    /// points they are linearly interpolated.</para>
    /// <para>If the IDFColumn is not a DFNumericColumn or a DFIntColumn it must
    /// be convertible to an array of doubles according to the rules outlined in 
    /// the remarks to class <see cref="StatsFunctions"/>.</para>
    /// </remarks>
    /// <param name="data">Input data.</param>
    /// <param name="quartile">
    /// Which quartile to return.  Valid values are [0,4].</param>
    /// <returns>The specified quartile of the input data.</returns>
    /// <exception cref="NMathFormatConvertException">Thrown when an element of the 
    /// <c>IDFColumn</c> cannot be properly formatted to type Double.</exception>
    public static double Quartile( IDFColumn data, int quartile ) {
      if ( quartile < 0 || quartile > 4 )
        throw new InvalidArgumentException(
          "Quartile must be between zero and four." );
      if ( quartile == 0 ) {
        return MinValue( data );
      }
      else if ( quartile == 4 ) {
        return MaxValue( data );
      }
      else {
        // Numeric and int columns are sorted through Sort and then interpolated in place. Every
        // other column type is converted to double and passed to the int[]... overload dispatch
        // below.
        if ( data is DFNumericColumn ) {
          DFNumericColumn sortedData = 
            (DFNumericColumn)Sort( data );
          double index = ( quartile/4.0 )*( sortedData.Count - 1 );
          int index1 = (int)Math.Floor( index );
          int index2 = (int)Math.Ceiling( index );
          if ( index1 == index2 ) {
            return sortedData[index1];
          }
          else {
            return sortedData[index1] +
              ( index - index1 )*( sortedData[index2] - sortedData[index1] );
          }
        }
        else if ( data is DFIntColumn ) {
          DFIntColumn sortedData =
            (DFIntColumn)Sort( data );
          double index = ( quartile/4.0 )*( sortedData.Count - 1 );
          int index1 = (int)Math.Floor( index );
          int index2 = (int)Math.Ceiling( index );
          if ( index1 == index2 ) {
            return sortedData[index1];
          }
          else {
            return sortedData[index1] +
              ( index - index1 )*( sortedData[index2] - sortedData[index1] );
          }
        }
        else {
          // Each element is converted before any work is done. The first element that fails aborts
          // the call, and the error is reported with "Quartile" as the context.
          double [] element = new double[data.Count];
          // convert data to array of doubles
          try {
            for ( int i = 0; i < element.Length; i++ )
              element[i] = ConvertToDouble( data[i] );
          }
          catch ( FormatException  e ) {
            throw new NMathFormatConvertException( "Quartile", DOUBLE, e );
          }
          return Quartile( element, quartile );
        }
      }
    }

    /// <summary>
    /// Returns the rank of the specified value in the data.
    /// </summary>
    /// <remarks>
    /// <para>The data are sorted in the current default sorting order and the
    /// rank of the first value in the sorted data is 1.  The order can be
    /// specified using the method <see cref="Rank(DoubleVector,double,SortingType)"/>.</para>
    /// <para>This method returns a rank between 1 and <c>N</c>+1 for a 
    /// given value.</para>
    /// </remarks>
    /// <param name="data">DoubleVector containing the data sample.</param>
    /// <param name="val">Value to find the rank of.</param>
    /// <returns>Rank of the value in the data sample.</returns>
    public static int Rank( DoubleVector data, double val ) {
      // Uses the sort order from StatsSettings.Sorting at the time of the call.
      return Rank( data, val, StatsSettings.Sorting );
    }

    /// <summary> 
    /// Returns the rank of the specified value in the data sorted in the 
    /// specified order.
    /// </summary>
    /// <remarks>
    /// This method returns a rank between 1 and <c>N</c>+1 for a given value.
    /// </remarks>
    /// <param name="data">DoubleVector containing the data sample.</param>
    /// <param name="val">Value to find the rank of.</param>
    /// <param name="order">Sorting order of the ranks.</param>
    /// <returns>Rank of the value in the data sample.</returns>
    public static int Rank( DoubleVector data, double val, 
      SortingType order ) {
      if ( order == SortingType.Descending ) {
        // The search runs on a freshly sorted copy. upper starts at Length-1, so the window covers
        // the whole sample.
        return DescendingRankSearch( Sort( data, SortingType.Descending ), 0, 
          data.Length - 1, val );
      }
      else { // ascending order
        return AscendingRankSearch( Sort( data, SortingType.Ascending ), 0, 
          data.Length - 1, val );
      }
    }

    /// <summary>
    /// Returns the rank of the specified value in the array of data.
    /// </summary>
    /// <remarks>
    /// This method returns a rank between 1 and <c>N</c>+1 for a given value.
    /// </remarks>
    /// <param name="data">Array containing the data sample.</param>
    /// <param name="val">Value to find the rank of.</param>
    /// <returns>Rank of the value in the data sample.</returns>
    public static int Rank( double[] data, double val ) {
      return Rank( data, val, StatsSettings.Sorting );
    }

    /// <summary>
    /// Returns the rank of the specified value in the array of data sorted
    /// in the specified order.
    /// </summary>
    /// <remarks>
    /// This method returns a rank between 1 and <c>N</c>+1 for a given value.
    /// </remarks>
    /// <param name="data">Array containing the data sample.</param>
    /// <param name="val">Value to find the rank of.</param>
    /// <param name="order">Sorting order of the ranks.</param>
    /// <returns>Rank of the value in the data sample.</returns>
    public static int Rank( double[] data, double val, SortingType order ) {
      if ( order == SortingType.Descending ) {
        return DescendingRankSearch( Sort( data, SortingType.Descending ), 0, 
          data.Length - 1, val );
      }
      else { // ascending order
        return AscendingRankSearch( Sort( data, SortingType.Ascending ), 0, 
          data.Length - 1, val );
      }
    }

    /// <summary>
    /// Returns the rank of the specified value in the array of data.
    /// </summary>
    /// <remarks>
    /// This method returns a rank between 1 and <c>N</c>+1 for a given value.
    /// </remarks>
    /// <param name="data">Array containing the data sample.</param>
    /// <param name="val">Value to find the rank of.</param>
    /// <returns>Rank of the value in the data sample.</returns>
    public static int Rank( int[] data, double val ) {
      return Rank( data, val, StatsSettings.Sorting );
    }

    /// <summary>
    /// Returns the rank of the specified value in the data sample in the 
    /// specified sorted order.
    /// </summary>
    /// <remarks>
    /// This method returns a rank between 1 and <c>N</c>+1 for a given value.
    /// </remarks>
    /// <param name="data">Array containing the data sample.</param>
    /// <param name="val">Value to find the rank of.</param>
    /// <param name="order">Sorting order of the ranks.</param>
    /// <returns>Rank of the value in the data sample.</returns>
    public static int Rank( int[] data, double val, SortingType order ) {
      if ( order == SortingType.Descending ) {
        return DescendingRankSearch( Sort( data, SortingType.Descending ), 0, 
          data.Length - 1, val );
      }
      else { // ascending order
        return AscendingRankSearch( Sort( data, SortingType.Ascending ), 0, 
          data.Length - 1, val );
      }
    }

    /// <summary>
    /// Returns the rank of the specified value in the <see cref="IDFColumn"/> 
    /// of data sorted in the current sorting order.
    /// </summary>
    /// <remarks>
    /// <para>This method returns a rank between 1 and <c>N</c>+1 for a 
    /// given value.</para>
    /// 
    /// <para>If the <c>IDFColumn</c> is not a <c>DFNumericColumn</c> or a <c>DFIntColumn</c>
    /// it must be convertible to an array of doubles according to the rules outlined
    /// in the remarks to class <see cref="StatsFunctions"/>.</para>
    /// </remarks>
    /// <param name="data">Input data.</param>
    /// <param name="val">Value to find the rank of.</param>
    /// <returns>Rank of the value in the data sample.</returns>
    /// <exception cref="NMathFormatConvertException">Thrown when elements of the 
    /// <c>IDFColumn</c> cannot be properly formatted to type Double.</exception>
    public static int Rank( IDFColumn data, double val ) {
      return Rank( data, val, StatsSettings.Sorting );
    }

    /// <summary>
    /// Returns the rank of the specified value in the data sorted in the 
    /// specified order.
    /// </summary>
    /// <remarks>
    /// This method returns a rank between 1 and <c>N</c>+1 for a given 
    /// value.<para>If the <c>IDFColumn</c> is 
    /// not a <c>DFNumericColumn</c> or a <c>DFIntColumn</c> it must be convertible 
    /// to an array of doubles according to the rules outlined in the remarks
    /// to class <see cref="StatsFunctions"/>.</para>
    /// </remarks>
    /// <param name="data">Array containing the data sample.</param>
    /// <param name="val">Value to find the rank of.</param>
    /// <param name="order">Sorting order of the ranks.</param>
    /// <returns>Rank of the value in the data sample.</returns>
    /// <exception cref="NMathFormatConvertException">Thrown when elements of the 
    /// <c>IDFColumn</c> cannot be properly formatted to type Double.</exception>
    public static int Rank( IDFColumn data, double val, SortingType order ) {
      if ( data is DFNumericColumn ) {
        if ( order == SortingType.Descending ) {
          return DescendingRankSearch( 
            (DFNumericColumn)Sort( data, SortingType.Descending ), 0, 
            data.Count - 1, val );
        }
        else { // ascending order
          return AscendingRankSearch( 
            (DFNumericColumn)Sort( data, SortingType.Ascending ), 0, 
            data.Count - 1, val );
        }
      }
      else if ( data is DFIntColumn ) {
        if ( order == SortingType.Descending ) {
          return DescendingRankSearch( 
            (DFIntColumn)Sort( data, SortingType.Descending ), 0, 
            data.Count - 1, val );
        }
        else { // ascending order
          return AscendingRankSearch( 
            (DFIntColumn)Sort( data, SortingType.Ascending ), 0, 
            data.Count - 1, val );
        }
      }
      else {
        // convert data to array of doubles
        double [] element = new double[data.Count];
        // A failed conversion of any element aborts the whole rank. Nothing is searched until
        // every element has converted.
        try {
          for ( int i = 0; i < element.Length; i++ )
            element[i] = ConvertToDouble( data[i] );
          return Rank( element, val, order );
        }
        catch ( FormatException  e ) {
          throw new NMathFormatConvertException( "Rank", DOUBLE, e );
        }
      }
    }

    //----------------------
    // DoubleVector Workers
    //----------------------
    private static int DescendingRankSearch( DoubleVector data, int lower, 
      int upper, double val ) {
      // This is a binary search over data that is already sorted descending. The window always
      // keeps lower and upper as candidates, and recursion stops when they are adjacent. The
      // result is the 1-based position where val would be placed before any equal values. Values
      // at or above data[lower] take rank lower+1, and values below data[upper] take rank upper+2,
      // which can be N+1.
      if ( upper <= lower + 1 ) {
        if ( val >= data[lower] ) {
          return lower + 1;
        }
        else if ( val < data[upper] ) {
          return upper + 2;
        }
        else {
          return upper + 1;
        }
      }
      else {
        int mid = ( lower + upper )/2;
        // On equality the search goes left. This is what makes val rank at the first of several
        // equal values in descending order.
        if ( val >= data[mid] ) {
          return DescendingRankSearch( data, lower, mid, val );
        }
        else {
          return DescendingRankSearch( data, mid, upper, val );
        }
      }
    }

    private static int AscendingRankSearch( DoubleVector data, int lower, 
      int upper, double val ) {
      // This is a binary search over data that is already sorted ascending. The window always
      // keeps lower and upper as candidates. The rank is one more than the number of elements
      // smaller than val. For example, with {1, 3, 5}: val 3 gives 2, val 4 gives 3, and val 6
      // gives 4, which is N+1.
      if ( upper <= lower + 1 ) {
        if ( val <= data[lower] ) {
          return lower + 1;
        }
        else if ( val > data[upper] ) {
          return upper + 2;
        }
        else {
          return upper + 1;
        }
      }
      else {
        int mid = ( lower + upper )/2;
        // On equality the search goes left. This is what makes val rank at the first of several
        // equal values.
        if ( val <= data[mid] ) {
          return AscendingRankSearch( data, lower, mid, val );
        }
        else {
          return AscendingRankSearch( data, mid, upper, val );
        }
      }
    }

    //----------------------
    // double Array Workers
    //----------------------
    private static int DescendingRankSearch( double[] data, int lower, 
      int upper, double val )  {
      if ( upper <= lower + 1 ) {
        if ( val >= data[lower] ) {
          return lower + 1;
        }
        else if ( val < data[upper] ) {
          return upper + 2;
        }
        else {
          return upper + 1;
        }
      }
      else {
        int mid = (lower + upper)/2;
        if ( val >= data[mid] ) {
          return DescendingRankSearch( data, lower, mid, val );
        }
        else {
          return DescendingRankSearch( data, mid, upper, val );
        }
      }
    }

    private static int AscendingRankSearch( double[] data, int lower, 
      int upper, double val )  {
      if ( upper <= lower + 1 ) {
        if ( val <= data[lower] ) {
          return lower + 1;
        }
        else if ( val > data[upper] ) {
          return upper + 2;
        }
        else {
          return upper + 1;
        }
      }
      else {
        int mid = ( lower + upper )/2;
        if ( val <= data[mid] ) {
          return AscendingRankSearch( data, lower, mid, val );
        }
        else {
          return AscendingRankSearch( data, mid, upper, val );
        }
      }
    }

    //---------------------
    // int Array Workers
    //---------------------
    private static int DescendingRankSearch( int[] data, int lower, int upper, 
      double val ) {
      if ( upper <= lower + 1 ) {
        if ( val >= data[lower] ) {
          return lower + 1;
        }
        else if ( val < data[upper] ) {
          return upper + 2;
        }
        else {
          return upper + 1;
        }
      }
      else {
        int mid = ( lower + upper )/2;
        if ( val >= data[mid] ) {
          return DescendingRankSearch( data, lower, mid, val );
        }
        else {
          return DescendingRankSearch( data, mid, upper, val );
        }
      }
    }

    private static int AscendingRankSearch( int[] data, int lower, int upper, 
      double val ) {
      if ( upper <= lower + 1 ) {
        if ( val <= data[lower] ) {
          return lower + 1;
        }
        else if ( val > data[upper] ) {
          return upper + 2;
        }
        else {
          return upper + 1;
        }
      }
      else {
        int mid = ( lower + upper )/2;
        if ( val <= data[mid] ) {
          return AscendingRankSearch( data, lower, mid, val );
        }
        else {
          return AscendingRankSearch( data, mid, upper, val );
        }
      }
    }

    //----------------------
    // IDFColumn Workers
    //----------------------
    private static int DescendingRankSearch( DFNumericColumn data, int lower, 
      int upper, double val ) {
      if ( upper <= lower + 1 ) {
        if ( val >= data[ lower ] ) {
          return lower + 1;
        }
        else if ( val < data[ upper ] ) {
          return upper + 2;
        }
        else {
          return upper + 1;
        }
      }
      else {
        int mid = (lower + upper)/2;
        if ( val >= data[mid] ) {
          return DescendingRankSearch( data, lower, mid, val );
        }
        else {
          return DescendingRankSearch( data, mid, upper, val );
        }
      }
    }

    private static int AscendingRankSearch( DFNumericColumn data, int lower, 
      int upper, double val ) {
      if ( upper <= lower + 1 ) {
        if ( val <= data[ lower ] ) {
          return lower + 1;
        }
        else if ( val > data[ upper ] ) {
          return upper + 2;
        }
        else {
          return upper + 1;
        }
      }
      else {
        int mid = ( lower + upper )/2;
        if ( val <= data[mid] ) {
          return AscendingRankSearch( data, lower, mid, val );
        }
        else {
          return AscendingRankSearch( data, mid, upper, val );
        }
      }
    }

    //---------------------
    // IDFColumn Workers
    //---------------------
    private static int DescendingRankSearch( DFIntColumn data, int lower, 
      int upper, double val ) {
      if ( upper <= lower + 1 ) {
        if ( val >= data[ lower ] ) {
          return lower + 1;
        }
        else if ( val < data[ upper ] ) {
          return upper + 2;
        }
        else {
          return upper + 1;
        }
      }
      else {
        int mid = ( lower + upper )/2;
        if ( val >= data[mid] ) {
          return DescendingRankSearch( data, lower, mid, val );
        }
        else {
          return DescendingRankSearch( data, mid, upper, val );
        }
      }
    }

    private static int AscendingRankSearch( DFIntColumn data, int lower, 
      int upper, double val ) {
      if ( upper <= lower + 1 ) {
        if ( val <= data[ lower ] ) {
          return lower + 1;
        }
        else if ( val > data[ upper ] ) {
          return upper + 2;
        }
        else {
          return upper + 1;
        }
      }
      else {
        int mid = ( lower + upper )/2;
        if ( val <= data[mid] ) {
          return AscendingRankSearch( data, lower, mid, val );
        }
        else {
          return AscendingRankSearch( data, mid, upper, val );
        }
      }
    }

    //----------------------
    // IDFColumn Workers
    //----------------------
    private static int DescendingRankSearch( IDFColumn data, int lower, 
      int upper, double val ) {
      // This is the general column version. It converts each element as it is visited, so only
      // about log N elements are ever converted. A FormatException from any of them is rewrapped
      // with "Rank" as the context.
      try {
        if ( upper <= lower + 1 ) {
          if ( val >= ConvertToDouble( data[ lower ] ) ) {
            return lower + 1;
          }
          else if ( val < ConvertToDouble( data[ upper ] ) ) {
            return upper + 2;
          }
          else {
            return upper + 1;
          }
        }
        else {
          int mid = ( lower + upper )/2;
          if ( val >= ConvertToDouble( data[mid] ) ) {
            return DescendingRankSearch( data, lower, mid, val );
          }
          else {
            return DescendingRankSearch( data, mid, upper, val );
          }
        }
      }
      catch ( FormatException  e ) {
        throw new NMathFormatConvertException( "Rank", DOUBLE, e );
      }
    }

    private static int AscendingRankSearch( IDFColumn data, int lower, 
      int upper, double val ) {
      try {
        if ( upper <= lower + 1 ) {
          if ( val <= ConvertToDouble( data[ lower ] ) ) {
            return lower + 1;
          }
          else if ( val > ConvertToDouble( data[ upper ] ) ) {
            return upper + 2;
          }
          else {
            return upper + 1;
          }
        }
        else {
          int mid = ( lower + upper )/2;
          if ( val <= ConvertToDouble( data[mid] ) ) {
            return AscendingRankSearch( data, lower, mid, val );
          }
          else {
            return AscendingRankSearch( data, mid, upper, val );
          }
        }
      }
      catch ( FormatException  e ) {
        throw new NMathFormatConvertException( "Rank", DOUBLE, e );
      }
    }

    /// <summary>
    /// Returns the ranks of the data in a <see cref="DoubleVector"/>.
    /// </summary>
    /// <remarks>If there are ties the values are ranked in the order in
    /// which they appear in the data.  For example: if two data values tie for the
    /// fourth position both will receive a rank of four.  The next highest data
    /// value will receive a rank of six.
    /// </remarks>
    /// <param name="data">DoubleVector containing the data.</param>
    /// <param name="order">Sorting order of the ranks.</param>
    /// <returns>Vector of integer ranks for each data point.</returns>
    /// <example>
    /// <para>
    /// In this example the data are ranked in the increasing numeric order;
    /// thus both data values of 13 get rank 1, 21 gets rank 3, and so on.
    /// Since 44 is repeated, data points 6 and 8 both get rank 6 and the next
    /// data value gets rank 8.
    /// </para>
    /// <code>
    /// double[] data1 = { 24, 79, 13, 52, 61, 44, 21, 44, 29, 13 };
    /// int[] ranks = StatsFunctions.Ranks( data1, SortingType.Ascending ); 
    /// 
    /// Console.WriteLine( "rank of the smallest element is {0}", ranks[2] );
    /// Console.WriteLine( "rank of the 5th element is {0}", ranks[4] );
    /// Console.WriteLine( "rank of the 8th element is {0}", ranks[7] );
    /// </code>
    /// </example>
    public static int[] Ranks( DoubleVector data, SortingType order ) {
      // Shell sort algorithm from Numerical Recipes in C p. 330
      int M, j, i, nn, l, tempIndex;
      double tempSort = 0;
      // The sort works on a clone, so the caller's vector is never reordered. The tie scan reads
      // the untouched original through index.
      DoubleVector sort = (DoubleVector)data.Clone();
      int[] index = new int[sort.Length];
      for ( i = 0; i < index.Length; i++ )
        index[i] = i;
      // A single element gets rank 1 directly. This happens after index is filled, but before the
      // sorting arithmetic runs.
      if ( data.Length == 1 )
        return new int[]{1};
      // M is the smallest power of two that is at least the length. For example, length 10 gives M
      // = 16 and length 8 gives M = 8. Each outer pass halves M, and the loop stops when M reaches
      // 0.
      M = (int)Math.Pow( 2.0, Math.Ceiling( 
        Math.Log( (double)sort.Length )/LOG_OF_TWO ) );
      do {
        // nn is reset to that same power of two at the start of every outer pass. The inner loop
        // then walks gaps nn-M for shrinking nn until nn equals M.
        nn = (int)Math.Pow( 2.0, Math.Ceiling( 
          Math.Log( (double)sort.Length )/LOG_OF_TWO ) );
        l = 0;
        i = M;  // gap is M
        do {
          for ( j = 0; j < sort.Length - i; j++ ) {
            // This is a compare-exchange network, not a textbook shell sort. A pair (j, j+i) is
            // compared only when the bit M of (j+1) equals l. In the first inner pass l is 0. In
            // later passes l is M and the gap is nn-M. Changing the mask, the starting gap or the
            // order of the updates to i, nn and l breaks the sort.
            if ( ( ( j + 1 ) & ( M ) ) == l ) {
              // sort and index are swapped together. After sorting, index[j] holds the original
              // position of the j-th smallest value, and that permutation is what the ranks are
              // built from.
              if ( sort[j] > sort[j+i] ) {
                tempSort = sort[j];
                sort[j] = sort[j+i];
                sort[j+i] = tempSort;
                tempIndex = index[j];
                index[j] = index[j+i];
                index[j+i] = tempIndex;
              }
            }
          }
          if ( nn != M ) {
            i = nn - M;
            nn /= 2;
            l = M;
          }
          else {
            break;
          }
        } while ( true );
        M /= 2;
      } while ( M > 0 );
      // Reversing the permutation instead of sorting again gives the descending order. It does not
      // change which elements are adjacent, so equal values stay in one run for the tie scan.
      if ( order == SortingType.Descending )
        Array.Reverse( index );
      int[] ranks = new int[index.Length];
      for ( j = 0; j < index.Length; j++ ) {
        // ranks is indexed by original position. Each element gets its 1-based place in the sorted
        // order before ties are merged.
        ranks[index[j]] = j + 1;
      }
      // look for ties (equal rank values)
      for ( j = 0; j < index.Length - 1; j++ ) {
        // Ties are found only between neighbours in sorted order. Each value in a run of equal
        // values takes the rank of the run's first member, and the next distinct value keeps its
        // own place. For example, ascending {13, 21, 13} gives ranks {1, 3, 1}.
        double compare = data[index[j]];
        for ( int k = j + 1; k < index.Length; k++ ) {
          // The inner scan stops at the first unequal value. Because the data are sorted, no later
          // element can equal compare.
          if ( compare == data[index[k]] )
            ranks[index[k]] = ranks[index[j]];
          else
            break;
        }
      }
      return ranks;
    }

    /// <summary>
    /// Ranks the data in the array of doubles.
    /// </summary>
    /// <remarks>If there are ties the values are ranked in the order in
    /// which they appear in the data.  For example: if two data values tie for the
    /// fourth position both will receive a rank of four.  The next highest data
    /// value will receive a rank of six.
    /// </remarks>
    /// <param name="data">Array of type double containing the data.</param>
    /// <param name="order">Sorting order of the ranks.</param>
    /// <returns>Array of integer ranks for each data point.</returns>
    /// <example>
    /// <para>
    /// In this example the data are ranked in the increasing numeric order;
    /// thus both data values of 13 get rank 1, 21 gets rank 3, and so on.
    /// Since 44 is repeated, data points 6 and 8 both get rank 6 and the next
    /// data value gets rank 8.
    /// </para>
    /// <code>
    /// double[] data1 = { 24, 79, 13, 52, 61, 44, 21, 44, 29, 13 };
    /// int[] ranks = StatsFunctions.Ranks( data1, SortingType.Ascending ); 
    /// 
    /// Console.WriteLine( "rank of the smallest element is {0}", ranks[2] );
    /// Console.WriteLine( "rank of the 5th element is {0}", ranks[4] );
    /// Console.WriteLine( "rank of the 8th element is {0}", ranks[7] );
    /// </code>
    /// </example>
    public static int[] Ranks( double[] data, SortingType order ) {
      // Shell sort algorithm from Numerical Recipes in C p. 330
      int M, j, i, nn, l, tempIndex;
      double tempSort = 0.0;
      double[] sort = new double[data.Length];
      // The sort works on a copy, so the caller's array is never reordered. The tie scan reads the
      // original through index.
      Array.Copy( data, sort, data.Length );
      int[] index = new int[sort.Length];
      for ( i = 0; i < index.Length; i++ )
        index[i] = i;
      if ( data.Length == 1 )
        return new int[]{1};
      M = (int)Math.Pow( 2.0, Math.Ceiling( 
        Math.Log( (double)sort.Length )/LOG_OF_TWO ) );
      do {
        nn = (int)Math.Pow( 2.0, Math.Ceiling( 
          Math.Log( (double)sort.Length )/LOG_OF_TWO ) );
        l = 0;
        i = M;  // gap is M
        do {
          for ( j = 0; j < sort.Length - i; j++ ) {
            if ( ( ( j + 1 ) & ( M ) ) == l ) {
              if ( sort[j] > sort[j+i] ) {
                tempSort = sort[j];
                sort[j] = sort[j+i];
                sort[j+i] = tempSort;
                tempIndex = index[j];
                index[j] = index[j+i];
                index[j+i] = tempIndex;
              }
            }
          }
          if ( nn != M ) {
            i = nn - M;
            nn /= 2;
            l = M;
          }
          else {
            break;
          }
        } while ( true );
        M /= 2;
      } while ( M > 0 );
      if ( order == SortingType.Descending )
        Array.Reverse( index );
      int[] ranks = new int[index.Length];
      for ( j = 0; j < index.Length; j++ ) {
        ranks[index[j]] = j + 1;
      }
      // look for ties (equal rank values)
      for ( j = 0; j < index.Length - 1; j++ ) {
        double compare = data[index[j]];
        for ( int k = j + 1; k < index.Length; k++ ) {
          if ( compare == data[index[k]] )
            ranks[index[k]] = ranks[index[j]];
          else
            break;
        }
      }
      return ranks;
    }

    /// <summary>
    /// Computes the ranks of the data stored in the array.
    /// </summary>
    /// <remarks>If there are ties the values are ranked in the order in
    /// which they appear in the data.  For example: if two data values tie for the
    /// fourth position both will receive a rank of four.  The next highest data
    /// value will receive a rank of six.
    /// </remarks>
    /// <param name="data">Array the data.</param>
    /// <param name="order">Sorting order of the ranks.</param>
    /// <returns>Array of integer ranks corresponding to the input data.</returns>
    /// <example>
    /// <para>
    /// In this example the data are ranked in the increasing numeric order;
    /// thus both data values of 13 get rank 1, 21 gets rank 3, and so on.
    /// Since 44 is repeated, data points 6 and 8 both get rank 6 and the next
    /// data value gets rank 8.
    /// </para>
    /// <code>
    /// int[] data1 = { 24, 79, 13, 52, 61, 44, 21, 44, 29, 13 };
    /// int[] ranks = StatsFunctions.Ranks( data1, SortingType.Ascending ); 
    /// 
    /// Console.WriteLine( "rank of the smallest element is {0}", ranks[2] );
    /// Console.WriteLine( "rank of the 5th element is {0}", ranks[4] );
    /// Console.WriteLine( "rank of the 8th element is {0}", ranks[7] );
    /// </code>
    /// </example>
    public static int[] Ranks( int[] data, SortingType order ) {
      // Shell sort algorithm from Numerical Recipes in C p. 330
      int M, j, i, nn, l, tempIndex;
      int tempSort = 0;
      int[] sort = new int[data.Length];
      // The sort works on a copy, so the caller's array is never reordered. The tie scan reads the
      // original through index.
      Array.Copy( data, sort, data.Length );
      int[] index = new int[sort.Length];
      for ( i = 0; i < index.Length; i++ )
        index[i] = i;
      if ( data.Length == 1 )
        return new int[]{1};
      M = (int)Math.Pow( 2.0, Math.Ceiling( 
        Math.Log( (double)sort.Length )/LOG_OF_TWO ) );
      do {
        nn = (int)Math.Pow( 2.0, Math.Ceiling( 
          Math.Log( (double)sort.Length )/LOG_OF_TWO ) );
        l = 0;
        i = M;  // gap is M
        do {
          for ( j = 0; j < sort.Length - i; j++ ) {
            if ( ( ( j + 1 ) & ( M ) ) == l ) {
              if ( sort[j] > sort[j+i] ) {
                tempSort = sort[j];
                sort[j] = sort[j+i];
                sort[j+i] = tempSort;
                tempIndex = index[j];
                index[j] = index[j+i];
                index[j+i] = tempIndex;
              }
            }
          }
          if ( nn != M ) {
            i = nn - M;
            nn /= 2;
            l = M;
          }
          else {
            break;
          }
        } while ( true );
        M /= 2;
      } while ( M > 0 );
      if ( order == SortingType.Descending )
        Array.Reverse( index );
      int[] ranks = new int[index.Length];
      for ( j = 0; j < index.Length; j++ ) {
        ranks[index[j]] = j + 1;
      }
      // look for ties (equal rank values)
      for ( j = 0; j < index.Length - 1; j++ ) {
        // The int values are compared after widening to double. For ints that widening is exact,
        // so equal ints always match.
        double compare = data[index[j]];
        for ( int k = j + 1; k < index.Length; k++ ) {
          if ( compare == data[index[k]] )
            ranks[index[k]] = ranks[index[j]];
          else
            break;
        }
      }
      return ranks;
    }

    /// <summary>
    /// Computes the ranks of the data stored in the data frame column.
    /// </summary>
    /// <remarks><para>If there are ties the values are ranked in the order in
    /// which they appear in the data.  For example: if two data values tie for the
    /// fourth position both will receive a rank of four.  The next highest data
    /// value will receive a rank of six.</para>
    /// <para>If the <c>IDFColumn</c> is not a <c>DFNumericColumn</c> or a <c>DFIntColumn</c>
    /// it must be convertible to an array of doubles according to the rules outlined
    /// in the remarks to class <see cref="StatsFunctions"/>.</para>
    /// </remarks>
    /// <param name="data">IDFColumn containing the data.</param>
    /// <param name="order">Sorting order of the ranks.</param>
    /// <returns>Vector of integer ranks for each data point.</returns>
    /// <exception cref="NMathFormatConvertException">Thrown when elements of the 
    /// <c>IDFColumn</c> cannot be properly formatted to type Double.</exception>
    /// <example>
    /// <para>
    /// This example ranks an <see cref="IDFColumn"/> in increasing
    /// order.
    /// </para>
    /// <code>
    /// // create an IDFColumn
    /// IDFColumn data = new DFNumericColumn();
    /// data.Insert( 0, 24 );
    /// data.Insert( 1, 79 );
    /// data.Insert( 2, 16 );
    /// data.Insert( 3, 52 );
    /// data.Insert( 4, 61 );
    /// 
    /// // compute the ranks without permuting the data
    /// int[] ranks = StatsFunctions.Ranks( data, SortingType.Ascending ); 
    /// 
    /// Console.WriteLine( "rank of the smallest element is {0}", ranks[2] );
    /// Console.WriteLine( "rank of the 5th element is {0}", ranks[4] );
    /// </code>
    /// </example>
    public static int[] Ranks( IDFColumn data, SortingType order ) {
      int[] ranks = null;
      if ( data is DFNumericColumn ) {
        int M, j, i, nn, l;
        int tempIndex;
        double tempSort = 0.0;
        // The clone is sorted while data stays untouched. The tie scan reads the original column
        // through index.
        DFNumericColumn sort = (DFNumericColumn)data.Clone();
        int[] index = new int[sort.Count];
        for ( j = 0; j < index.Length; j++ )
          index[j] = j;
        if ( sort.Count == 1 )
          return new int[]{1};
        M = (int)Math.Pow( 2.0, Math.Ceiling( 
          Math.Log( (double)sort.Count )/LOG_OF_TWO ) );
        do {
          nn = (int)Math.Pow( 2.0, Math.Ceiling( 
            Math.Log( (double)sort.Count )/LOG_OF_TWO ) );
          l = 0;
          i = M;  // gap is M
          do {
            for ( j = 0; j < sort.Count - i; j++ ) {
              if ( ( ( j + 1 ) & ( M ) ) == l ) {
                if ( sort[j] > sort[j+i] ) {
                  tempSort = sort[j];
                  sort[j] = sort[j+i];
                  sort[j+i] = tempSort;
                  tempIndex = index[j];
                  index[j] = index[j+i];
                  index[j+i] = tempIndex;
                }
              }
            }
            if ( nn != M ) {
              i = nn - M;
              nn /= 2;
              l = M;
            }
            else {
              break;
            }
          } while ( true );
          M /= 2;
        } while ( M > 0 );
        if ( order == SortingType.Descending )
          Array.Reverse( index );
        ranks = new int[index.Length];
        for ( j = 0; j < index.Length; j++ )
          ranks[index[j]] = j + 1;
        // look for ties (Equal rank values)
        for ( j = 0; j < index.Length - 1; j++ ) {
          double compare = (double)data[index[j]];
          for ( int k = j + 1; k < index.Length; k++ ) {
            if ( compare == (double)data[index[k]] )
              ranks[index[k]] = ranks[index[j]];
            else
              break;
          }
        }
      }
      else if ( data is DFIntColumn ) {
        int M, j, i;
        int nn, l;
        int tempIndex;
        int tempSort = 0;
        DFIntColumn sort = (DFIntColumn)data.Clone();
        int[] index = new int[sort.Count];
        for ( j = 0; j < index.Length; j++ )
          index[j] = j;
        if ( sort.Count == 1 )
          return new int[]{1};
        M = (int)Math.Pow( 2.0, Math.Ceiling( 
          Math.Log( (double)sort.Count )/LOG_OF_TWO ) );
        do {
          nn = (int)Math.Pow( 2.0, Math.Ceiling( 
            Math.Log( (double)sort.Count )/LOG_OF_TWO ) );
          l = 0;
          i = M;  // gap is M
          do {
            for ( j = 0; j < sort.Count - i; j++ ) {
              if ( ( ( j + 1 ) & ( M ) ) == l ) {
                if ( sort[j] > sort[j+i] ) {
                  tempSort = sort[j];
                  sort[j] = sort[j+i];
                  sort[j+i] = tempSort;
                  tempIndex = index[j];
                  index[j] = index[j+i];
                  index[j+i] = tempIndex;
                }
              }
            }
            if ( nn != M ) {
              i = nn - M;
              nn /= 2;
              l = M;
            }
            else {
              break;
            }
          } while ( true );
          M /= 2;
        } while ( M > 0 );
        if ( order == SortingType.Descending )
          Array.Reverse( index );
        ranks = new int[index.Length];
        for ( j = 0; j < index.Length; j++ )
          ranks[index[j]] = j + 1;
        // look for ties (Equal rank values)
        for ( j = 0; j < index.Length - 1; j++ ) {
          int compare = (int)data[index[j]];
          for ( int k = j + 1; k < index.Length; k++ ) {
            if ( compare == (int)data[index[k]] )
              ranks[index[k]] = ranks[index[j]];
            else
              break;
          }
        }
      }
      else if ( data is DFStringColumn ) {
        int M, j, i;
        int nn, l;
        int tempIndex;
        string tempSort;
        // Strings are ordered with string.CompareTo, which depends on the current culture. Ties in
        // the scan below use ==, which is ordinal equality.
        DFStringColumn sort = ( DFStringColumn )data.Clone();
        int[] index = new int[sort.Count];
        for ( j = 0; j < index.Length; j++ )
          index[j] = j;
        if ( sort.Count == 1 )
          return new int[]{1};
        M = (int)Math.Pow( 2.0, Math.Ceiling(
          Math.Log( (double)sort.Count )/LOG_OF_TWO ) );
        do {
          nn = (int)Math.Pow( 2.0, Math.Ceiling(
            Math.Log( (double)sort.Count )/LOG_OF_TWO ) );
          l = 0;
          i = M;  // gap is M
          do {
            for ( j = 0; j < sort.Count - i; j++ ) {
              if ( ( ( j + 1 ) & ( M ) ) == l ) {
                if ( ((string)sort[j]).CompareTo((string)sort[j+i]) > 0 ) {
                  tempSort = sort[j];
                  sort[j] = sort[j+i];
                  sort[j+i] = tempSort;
                  tempIndex = index[j];
                  index[j] = index[j+i];
                  index[j+i] = tempIndex;
                }
              }
            }
            if ( nn != M ) {
              i = nn - M;
              nn /= 2;
              l = M;
            }
            else {
              break;
            }
          } while ( true );
          M /= 2;
        } while ( M > 0 );
        if ( order == SortingType.Descending )
          Array.Reverse( index );
        ranks = new int[index.Length];
        for ( j = 0; j < index.Length; j++ )
          ranks[index[j]] = j + 1;
        // look for ties (Equal rank values)
        for ( j = 0; j < index.Length - 1; j++ ) {
          // Ties use ordinal string equality, while the sort order came from CompareTo. Two
          // strings that compare equal under the culture but differ in characters get separate
          // ranks.
          string compare = (string)data[index[j]];
          for ( int k = j + 1; k < index.Length; k++ ) {
            if ( compare == (string)data[index[k]] )
              ranks[index[k]] = ranks[index[j]];
            else
              break;
          }
        }
      }
      else {
        // This is the general path for other column types. Any element that is not IComparable
        // makes the cast fail, and that failure is reported as an NMathException.
        IComparable[] sort;
        // convert data to array of IComparable
        sort = new IComparable[data.Count];
        try {
          for ( int k = 0; k < data.Count; k++ )
            sort[k] = (IComparable)data[k];
        }
        catch ( InvalidCastException ) {
          throw new NMathException(
            "Method requires sorting which can only be performed " +
            "on objects implementing IComparable." );
        }
        // Shell sort algorithm from Numerical Recipes in C p. 330
        int M, j, i;
        int nn, l;
        int tempIndex;
        IComparable tempSort;
        int[] index = new int[sort.Length];
        for ( j = 0; j < index.Length; j++ )
          index[j] = j;
        if ( data.Count == 1 )
          return new int[]{1};
        M = (int)Math.Pow( 2.0, Math.Ceiling( 
          Math.Log( (double)sort.Length )/LOG_OF_TWO ) );
        try {
          do {
            nn = (int)Math.Pow( 2.0, Math.Ceiling( 
              Math.Log( (double)sort.Length )/LOG_OF_TWO ) );
            l = 0;
            i = M;  // gap is M
            do {
              for ( j = 0; j < sort.Length - i; j++ ) {
                if ( ( ( j + 1 ) & ( M ) ) == l ) {
                  // The elements are compared through their own CompareTo. Mixed element types can
                  // make CompareTo throw at this point.
                  if ( sort[j].CompareTo( sort[j+i] ) > 0 ) {
                    tempSort = sort[j];
                    sort[j] = sort[j+i];
                    sort[j+i] = tempSort;
                    tempIndex = index[j];
                    index[j] = index[j+i];
                    index[j+i] = tempIndex;
                  }
                }
              }
              if ( nn != M ) {
                i = nn - M;
                nn /= 2;
                l = M;
              }
              else {
                break;
              }
            } while ( true );
            M /= 2;
          } while ( M > 0 );
          if ( order == SortingType.Descending )
            Array.Reverse( index );
          ranks = new int[index.Length];
          for ( j = 0; j < index.Length; j++ )
            ranks[index[j]] = j + 1;
          // look for ties (Equal rank values)
          for ( j = 0; j < index.Length - 1; j++ ) {
            IComparable compare = (IComparable)data[index[j]];
            for ( int k = j + 1; k < index.Length; k++ ) {
              // object.Equals is used here because == on IComparable references would compare
              // identity, not value.
              if ( object.Equals( compare, data[index[k]] ) )
                ranks[index[k]] = ranks[index[j]];
              else
                break;
            }
          }
        }
        catch ( FormatException  e ) {
          throw new NMathFormatConvertException( "Ranks", DOUBLE, e );
        }
      }
      // The result is null only if no branch assigned it. Every branch shown does assign it.
      return ranks;
    }

    /// <summary>
    /// Ranks the data stored in the <see cref="DoubleVector"/> using the 
    /// default sorting order.
    /// </summary>
    /// <remarks>If there are ties the values are ranked in the order in
    /// which they appear in the data.  For example: if two data values tie for the
    /// fourth position both will receive a rank of four.  The next highest data
    /// value will receive a rank of six.
    /// </remarks>
    /// <param name="data">DoubleVector containing the data.</param>
    /// <returns>Vector of integer ranks for each data point.</returns>
    /// <example>
    /// <para>
    /// In this example, with the default sorting order set to descending, the
    /// data value of 79 gets rank 1, 61 gets rank 2, and so on.
    /// Since 44 is repeated, data points 6 and 8 both get rank 4 and the next
    /// data value gets rank 6.
    /// </para>
    /// <code>
    /// double[] data1 = { 24, 79, 13, 52, 61, 44, 21, 44, 29, 13 };
    /// int[] ranks = StatsFunctions.Ranks( data1 ); 
    /// 
    /// Console.WriteLine( "rank of the 2nd element is {0}", ranks[1] );
    /// Console.WriteLine( "rank of the 9th element is {0}", ranks[8] );
    /// </code>
    /// </example>
    public static int[] Ranks( DoubleVector data ) {
      return Ranks( data, StatsSettings.Sorting );
    }

    /// <summary>
    /// Ranks the data stored in the array using the default sorting order.
    /// </summary>
    /// <remarks>If there are ties the values are ranked in the order in
    /// which they appear in the data.  For example: if two data values tie for the
    /// fourth position both will receive a rank of four.  The next highest data
    /// value will receive a rank of six.
    /// </remarks>
    /// <param name="data">Array the data.</param>
    /// <returns>Array of integer ranks corresponding to the input data.</returns>
    /// <example>
    /// <para>
    /// In this example, with the default sorting order set to descending, the
    /// data value of 79 gets rank 1, 61 gets rank 2, and so on.
    /// Since 44 is repeated, data points 6 and 8 both get rank 4 and the next
    /// data value gets rank 6.
    /// </para>
    /// <code>
    /// double[] data1 = { 24, 79, 13, 52, 61, 44, 21, 44, 29, 13 };
    /// int[] ranks = StatsFunctions.Ranks( data1 ); 
    /// 
    /// Console.WriteLine( "rank of the 2nd element is {0}", ranks[1] );
    /// Console.WriteLine( "rank of the 9th element is {0}", ranks[8] );
    /// </code>
    /// </example>
    public static int[] Ranks( double[] data ) {
      return Ranks( data, StatsSettings.Sorting );
    }

    /// <summary>
    /// Ranks the data in the array using the default sorting order.
    /// </summary>
    /// <remarks>If there are ties the values are ranked in the order in
    /// which they appear in the data.  For example: if two data values tie for the
    /// fourth position both will receive a rank of four.  The next highest data
    /// value will receive a rank of six.
    /// </remarks>
    /// <param name="data">Array of type int containing the data.</param>
    /// <returns>Array of integer ranks for each data point.</returns>
    /// <example>
    /// <para>
    /// In this example, with the default sorting order set to descending, the
    /// data value of 79 gets rank 1, 61 gets rank 2, and so on.
    /// Since 44 is repeated, data points 6 and 8 both get rank 4 and the next
    /// data value gets rank 6.
    /// </para>
    /// <code>
    /// int[] data1 = { 24, 79, 13, 52, 61, 44, 21, 44, 29, 13 };
    /// int[] ranks = StatsFunctions.Ranks( data1 ); 
    /// 
    /// Console.WriteLine( "rank of the 2nd element is {0}", ranks[1] );
    /// Console.WriteLine( "rank of the 9th element is {0}", ranks[8] );
    /// </code>
    /// </example>
    public static int[] Ranks( int[] data ) {
      return Ranks( data, StatsSettings.Sorting );
    }

    /// <summary>
    /// Ranks the data stored in the <see cref="IDFColumn"/> using the 
    /// default sorting order.
    /// </summary>
    /// <remarks><para>If there are ties the values are ranked in the order in
    /// which they appear in the data.  For example: if two data values tie for the
    /// fourth position both will receive a rank of four.  The next highest data
    /// value will receive a rank of six.</para>
    /// 
    /// <para>If the <c>IDFColumn</c> is not a <c>DFNumericColumn</c> or a <c>DFIntColumn</c>
    /// it must be convertible to an array of doubles according to the rules outlined
    /// in the remarks to class <see cref="StatsFunctions"/>.</para>
    /// </remarks>
    /// <param name="data">IDFColumn containing the data.</param>
    /// <returns>Vector of integer ranks for each data point.</returns>
    /// <exception cref="NMathFormatConvertException">Thrown when elements of the 
    /// <c>IDFColumn</c> cannot be properly formatted to type Double.</exception>
    /// <example>
    /// <para>
    /// This example ranks an <see cref="IDFColumn"/> in the default
    /// sorting order.
    /// </para>
    /// <code>
    /// // create an IDFColumn
    /// IDFColumn data = new DFNumericColumn();
    /// data.Insert( 0, 24 );
    /// data.Insert( 1, 79 );
    /// data.Insert( 2, 16 );
    /// data.Insert( 3, 52 );
    /// data.Insert( 4, 61 );
    /// 
    /// // compute the ranks without permuting the data
    /// int[] ranks = StatsFunctions.Ranks( data ); 
    /// 
    /// Console.WriteLine( "rank of the 3rd element is {0}", ranks[2] );
    /// Console.WriteLine( "rank of the 5th element is {0}", ranks[4] );
    /// </code>
    /// </example>
    public static int[] Ranks( IDFColumn data ) {
      return Ranks( data, StatsSettings.Sorting );
    }

    /// <summary>
    /// Calculates the Root Mean Square (RMS) of the data in 
    /// <paramref name="data"/>.
    /// </summary>
    /// <param name="data">DoubleVector containing the data.</param>
    /// <returns>RMS of the data.</returns>
    public static double RMS( DoubleVector data ) {
      double sum = 0.0;
      for ( int i = 0; i < data.Length; i++ ) {
        sum += data[i]*data[i];
      }
      // An empty input gives 0/0, which is NaN.
      return Math.Sqrt( sum/data.Length );
    }

    /// <summary>
    /// Calculates the Root Mean Square (RMS) of the data in the <paramref name="data"/>.
    /// </summary>
    /// <param name="data">double[] containing the data.</param>
    /// <returns>RMS of the data.</returns>
    public static double RMS( double[] data ) {
      double sum = 0.0;
      for ( int i = 0; i < data.Length; i++ ) {
        sum += data[i]*data[i];
      }
      return Math.Sqrt( sum/data.Length );
    }

    /// <summary>
    /// Calculates the Root Mean Square (RMS) of the data in <paramref name="data"/>.
    /// </summary>
    /// <param name="data">int[] containing the data.</param>
    /// <returns>RMS of the data.</returns>
    public static double RMS( int[] data ) {
      double sum = 0.0;
      for ( int i = 0; i < data.Length; i++ ) {
        // The cast to double comes before the multiply, so squaring a large int does not overflow
        // the int range. An empty array gives 0/0, which is NaN.
        sum += (double)data[i]*data[i];
      }
      return Math.Sqrt( sum/data.Length );
    }

    /// <summary>
    /// Calculates the Root Mean Square (RMS) of the data in 
    /// <paramref name="data"/>.
    /// </summary>
    /// <param name="data">IDFColumn containing the data.</param>
    /// <returns>RMS of the data.</returns>
    /// <remarks>
    /// <para>If the <c>IDFColumn</c> is not a <c>DFNumericColumn</c> or a <c>DFIntColumn</c>
    /// it must be convertible to an array of doubles according to the rules outlined
    /// in the remarks to class <see cref="StatsFunctions"/>.</para>
    /// </remarks>
    /// <exception cref="NMathFormatConvertException">Thrown when an element of the 
    /// <c>IDFColumn</c> cannot be properly formatted to type Double.</exception>
    public static double RMS( IDFColumn data ) {
      double sum = 0.0;
      if ( data is DFNumericColumn ) {
        DFNumericColumn cData = (DFNumericColumn)data;
        for ( int i = 0; i < cData.Count; i++ ) {
          sum += cData[i]*cData[i];
        }
      }
      else if ( data is DFIntColumn ) {
        DFIntColumn cData = (DFIntColumn)data;
        for ( int i = 0; i < cData.Count; i++ ) {
          // The value is widened to double before squaring, so large ints cannot overflow.
          sum += (double)cData[i]*cData[i];
        }
      }
      else {
        try {
          double val;
          for ( int i = 0; i < data.Count; i++ ) {
            val = ConvertToDouble( data[i] );
            sum += val*val;
          }
        }
        catch ( FormatException  e ) {
          throw new NMathFormatConvertException( "RMS", DOUBLE, e );
        }
      }
      // data.Count is the divisor for all three branches, including converted columns.
      return Math.Sqrt( sum/data.Count );
    }

    /// <summary>
    /// Returns the skewness of the data sample.
    /// </summary>
    /// <param name="data">DoubleVector containing the data sample.</param>
    /// <returns>Skewness of the data sample.</returns>
    public static double Skewness( DoubleVector data ) {
      // Uses the bias setting from StatsSettings.Bias at the time of the call.
      return Skewness( data, StatsSettings.Bias );
    }

    /// <summary>
    /// Returns the skewness of the data stored in the array.
    /// </summary>
    /// <param name="data">Array containing the data sample.</param>
    /// <returns>Skewness of the data sample.</returns>
    public static double Skewness( double[] data ) {
      return Skewness( data, StatsSettings.Bias );
    }

    /// <summary>
    /// Returns the skewness of the data stored in the array.
    /// </summary>
    /// <param name="data">Array containing the data sample.</param>
    /// <returns>Skewness of the data sample.</returns>
    public static double Skewness( int[] data ) {
      return Skewness( data, StatsSettings.Bias );
    }

    /// <summary>
    /// Returns the skewness of the data in the <see cref="IDFColumn"/>.
    /// </summary>
    /// <param name="data">IDFColumn containing the data sample.</param>
    /// <returns>Skewness of the data sample.</returns>
    public static double Skewness( IDFColumn data ) {
      return Skewness( data, StatsSettings.Bias );
    }

    /// <summary>
    /// Returns the skewness of non-NaN values of the  <see 
    /// cref="DoubleVector"/>.
    /// </summary>
    /// <param name="data">
    /// <see cref="DoubleVector"/> containing the data sample.
    /// </param>
    /// <returns>
    /// Skewness of non-NaN elements of <paramref name="data"/>.
    /// </returns>
    public static double NaNSkewness( DoubleVector data ) {
      return NaNSkewness( data, StatsSettings.Bias );
    }

    /// <summary> 
    /// Returns the skewness of non-NaN values of the array of type 
    /// <c>double</c>.
    /// </summary>
    /// <param name="data">Array of type <c>double</c> containing the data.
    /// </param>
    /// <returns>
    /// Skewness of the non-NaN elements of <paramref name="data"/>.
    /// </returns>
    public static double NaNSkewness( double[] data ) {
      return NaNSkewness( data, StatsSettings.Bias );
    }

    /// <summary>
    /// Returns the skewness of non-NaN values of table column.
    /// </summary>
    /// <param name="data">
    /// <see cref="IDFColumn"/> containing the data sample.
    /// </param>
    /// <returns>
    /// Skewness of non-NaN elements of <paramref name="data"/>.
    /// </returns>
    public static double NaNSkewness( IDFColumn data ) {
      return NaNSkewness( data, StatsSettings.Bias );
    }

    /// <summary>
    /// Returns the skewness of the data stored in the <see cref="DoubleVector"/>.
    /// </summary>
    /// <param name="data">DoubleVector containing the data sample.</param>
    /// <param name="type">Type of skewness to return.</param>
    /// <returns>Skewness of data elements.</returns>
    /// <exception cref="InvalidArgumentException">Thrown if 
    /// <paramref name="data"/> contains fewer than three elements.</exception>
    public static double Skewness( DoubleVector data, BiasType type ) {
      // At least three values are required, because the unbiased factor n/((n-1)(n-2)) divides by
      // n-2.
      if ( data.Length < 3 ) {
        throw new InvalidArgumentException(
          "Skewness requires at least three elements." );
      }
      // compute sample mean
      double sum = 0.0;
      for ( int i = 0; i < data.Length; i++ ) {
        sum += data[i];
      }
      double mu = sum/data.Length;
      // compute sample variance and third central moment
      double sum1 = 0.0;
      double sum2 = 0.0;
      for ( int j = 0; j < data.Length; j++ ) {
        double diff = data[j] - mu;
        sum1 += diff*diff;
        // sum2 is the sum of cubed deviations from the mean. Its sign carries the direction of the
        // skew.
        sum2 += Math.Pow( diff, 3.0 );
      }
      double sampleVar;
      // Biased uses the population variance sum1/n. Unbiased uses the sample variance sum1/(n-1).
      if ( type == BiasType.Biased )
        sampleVar = sum1/data.Length;
      else
        sampleVar = sum1/(data.Length - 1);
      // If all values are equal, the variance is 0, and the result is 0/0, which is NaN.
      double skewness = ( sum2/Math.Pow( Math.Sqrt( sampleVar ), 3.0 ) );
      double n = (double)data.Length;
      double retSkewness;
      // Unbiased: n/((n-1)(n-2)) * sum2/s^3. Biased: the mean cubed deviation over sigma^3, that
      // is (sum2/n)/sigma^3. For n = 3, the unbiased factor is 3/(2*1) = 1.5.
      if ( type == BiasType.Unbiased )
        retSkewness = ( n/((n-1.0)*(n-2.0)) )*skewness;
      else
        retSkewness = skewness/n;
      return retSkewness;
    }

    /// <summary>
    /// Returns the skewness of the data stored in the array of type double.
    /// </summary>
    /// <param name="data">Array of type double containing the data sample.</param>
    /// <param name="type">Type of skewness to return.</param>
    /// <returns>Skewness of data elements.</returns>
    /// <exception cref="InvalidArgumentException">Thrown if 
    /// <paramref name="data"/> contains fewer than three elements.</exception>
    public static double Skewness( double[] data, BiasType type ) {
      if ( data.Length < 3 ) {
        throw new InvalidArgumentException(
          "Skewness requires at least three elements." );
      }
      // compute sample mean
      double sum = 0.0;
      for ( int i = 0; i < data.Length; i++ ) {
        sum += data[i];
      }
      double mu = sum/data.Length;
      // compute sample variance and third central moment
      double sum1 = 0.0;
      double sum2 = 0.0;
      for ( int j = 0; j < data.Length; j++ ) {
        double diff = data[j] - mu;
        sum1 += diff*diff;
        sum2 += Math.Pow( diff, 3.0 );
      }
      double sampleVar;
      if ( type == BiasType.Biased )
        sampleVar = sum1/data.Length;
      else
        sampleVar = sum1/(data.Length - 1);
      double skewness = ( sum2/Math.Pow( Math.Sqrt( sampleVar ), 3.0 ) );
      double n = (double)data.Length;
      double retSkewness;
      if ( type == BiasType.Unbiased )
        retSkewness = ( n/((n-1.0)*(n-2.0)) )*skewness;
      else
        retSkewness = skewness/n;
      return retSkewness;
    }

    /// <summary>
    /// Returns the skewness of the data stored in the array of type int.
    /// </summary>
    /// <param name="data">Array of type int containing the data sample.</param>
    /// <param name="type">Type of skewness to return.</param>
    /// <returns>Skewness of data elements.</returns>
    /// <exception cref="InvalidArgumentException">Thrown if 
    /// <paramref name="data"/> contains fewer than three elements.</exception>
    public static double Skewness( int[] data, BiasType type ) {
      if ( data.Length < 3 ) {
        throw new InvalidArgumentException(
          "Skewness requires at least three elements." );
      }
      // compute sample mean
      double sum = 0.0;
      for ( int i = 0; i < data.Length; i++ ) {
        sum += data[i];
      }
      double mu = sum/data.Length;
      // compute sample variance
      double sum1 = 0.0;
      double sum2 = 0.0;
      for ( int j = 0; j < data.Length; j++ ) {
        // Subtracting the double mean makes diff a double, so the cube is never computed in int.
        double diff = data[j] - mu;
        sum1 += diff*diff;
        sum2 += Math.Pow( diff, 3.0 );
      }
      double sampleVar;
      if ( type == BiasType.Biased )
        sampleVar = sum1/data.Length;
      else
        sampleVar = sum1/(data.Length - 1);
      double skewness = ( sum2/Math.Pow( Math.Sqrt( sampleVar ), 3.0 ) );
      double n = (double)data.Length;
      double retSkewness;
      if ( type == BiasType.Unbiased )
        retSkewness = ( n/((n-1.0)*(n-2.0)) )*skewness;
      else
        retSkewness = skewness/n;
      return retSkewness;
    }

    /// <summary>
    /// Returns the skewness of the data stored in the <see cref="IDFColumn"/>.
    /// </summary>
    /// <param name="data">IDFColumn containing the data sample.</param>
    /// <param name="type">Type of skewness to return.</param>
    /// <returns>Skewness of data elements.</returns>
    /// <exception cref="InvalidArgumentException">Thrown if 
    /// <paramref name="data"/> contains fewer than three elements.</exception>
    /// <exception cref="NMathFormatConvertException">Thrown when an element of the 
    /// <c>IDFColumn</c> cannot be properly formatted to type Double.</exception>
    public static double Skewness( IDFColumn data, BiasType type ) {
      // At least three values are required, because the unbiased factor divides by n-2.
      if ( data.Count < 3 ) {
        throw new InvalidArgumentException(
          "Skewness requires at least three elements." );
      }
      double sum1, sum2;
      sum1 = sum2 = 0.0;
      if ( data is DFNumericColumn ) {
        DFNumericColumn cData = (DFNumericColumn)data;
        // compute sample mean
        double sum = 0.0;
        for ( int i = 0; i < cData.Count; i++ ) {
          sum += cData[i];
        }
        double mu = sum/cData.Count;
        // compute sample variance
        for ( int j = 0; j < cData.Count; j++ ) {
          double diff = cData[j] - mu;
          sum1 += diff*diff;
          sum2 += Math.Pow( diff, 3.0 );
        }
      }
      else if ( data is DFIntColumn ) {
        DFIntColumn cData = (DFIntColumn)data;
        // compute sample mean
        double sum = 0.0;
        for ( int i = 0; i < cData.Count; i++ ) {
          sum += cData[i];
        }
        double mu = sum/cData.Count;
        // compute sample variance and third central moment
        for ( int j = 0; j < cData.Count; j++ ) {
          double diff = cData[j] - mu;
          sum1 += diff*diff;
          sum2 += Math.Pow( diff, 3.0 );
        }
      }
      else {
        double sum = 0.0;
        try {
          // Each element is converted in both passes. A FormatException in either pass is reported
          // with "Skewness" as the context.
          for ( int i = 0; i < data.Count; i++ ) {
            sum += ConvertToDouble( data[i] );
          }
          double mu = sum/data.Count;
          for ( int j = 0; j < data.Count; j++ ) {
            double diff = ConvertToDouble( data[j] ) - mu;
            sum1 += diff*diff;
            sum2 += Math.Pow( diff, 3.0 );
          }
        }
        catch ( FormatException  e ) {
          throw new NMathFormatConvertException( "Skewness", DOUBLE, e );
        }
      }
      double sampleVar;

      if ( type == BiasType.Biased )
        sampleVar = sum1/data.Count;
      else
        sampleVar = sum1/( data.Count - 1 );
      double skewness =  ( sum2/Math.Pow( Math.Sqrt( sampleVar ), 3.0 ) );
      double n = (double)data.Count;
      double retSkewness;
      if ( type == BiasType.Unbiased )
        retSkewness = ( n/((n-1.0)*(n-2.0)) )*skewness;
      else
        retSkewness = skewness/n;
      return retSkewness;
    }
  
    /// <summary>
    /// Calculates the skewness of the non-NaN elements of a <see cref=
    /// "DoubleVector"/>.
    /// </summary>
    /// <param name="data"> <see cref="DoubleVector"/> containing the
    /// data sample.</param>
    /// <param name="type">Type of skewness to return.</param>
    /// <returns>Skewness of non-NaN elements of <paramref name="data"/>.
    /// </returns>
    /// <exception cref="InvalidArgumentException">Thrown when 
    /// <paramref name="data"/> contains fewer than three non-NaN elements.</exception>
    public static double NaNSkewness( DoubleVector data, BiasType type ) {
      // determine indices of non-NaN values
      ArrayList nonNaNIndices = new ArrayList();
      // Records the positions of the non-NaN values instead of copying them. Every later pass
      // reads through these indices, so a NaN never enters the mean or the moments.
      for ( int i = 0; i < data.Length; i++ ) {
        if ( !double.IsNaN( data[i] ) ) {
          nonNaNIndices.Add( i );
        }
      }
      // The check counts non-NaN values, not the length. A vector of ten elements with eight NaNs
      // still throws, because the unbiased factor divides by (n-2).
      if ( nonNaNIndices.Count < 3 ) {
        throw new InvalidArgumentException(
          "NaNSkewness requires at least three non-NaN elements." );
      }
      // compute sample mean
      double sum = 0.0;
      for ( int i = 0; i < nonNaNIndices.Count; i++ ) {
        sum += data[(int)nonNaNIndices[i]];
      }
      double mu = sum/nonNaNIndices.Count;
      // compute sample variance and third moment
      double sum1 = 0.0;
      double sum2 = 0.0;
      for ( int j = 0; j < nonNaNIndices.Count; j++ ) {
        double diff = data[(int)nonNaNIndices[j]] - mu;
        sum1 += diff*diff;
        sum2 += Math.Pow( diff, 3.0 );
      }
      double sampleVar;
      if ( type == BiasType.Biased )
        sampleVar = sum1/nonNaNIndices.Count;
      else
        sampleVar = sum1/(nonNaNIndices.Count - 1);
      double skewness = ( sum2/Math.Pow( Math.Sqrt( sampleVar ), 3.0 ) );
      // This n must be the non-NaN count. Using data.Length would shrink the result whenever NaNs
      // are present.
      double n = nonNaNIndices.Count;
      double retSkewness;
      if ( type == BiasType.Unbiased )
        retSkewness = ( n/((n-1.0)*(n-2.0)) )*skewness;
      else
        retSkewness = skewness/n;
      return retSkewness;
    }

  } // StatsFunctions class

} // CenterSpace.NMath.Stats
