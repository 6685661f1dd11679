using System;
using CenterSpace.NMath.Core;
namespace CenterSpace.NMath.Stats {
/// <summary>
/// DoubleArray wraps a double[] array with
/// convenient methods for computing descriptive statistics of, and
/// transforming the <see cref="Array"/>. In addition, static methods implement
/// these functions for general single-dimensional double[] arrays.
/// </summary>
//===========================================================
internal class DoubleArray : IComparable {
   //-------------
   // Private data
   //-------------
   private double[] dArray;

   #region Static Methods
   //-------------
   // Static methods
   //-------------

   /// <summary>
   /// Return the median of the array.  The array is not modified
   /// in the process.
   /// </summary>
   /// <param name="dArray">The array to find the
   /// median of.</param>
   /// <returns>The median of the given array.</returns>
   internal static double Median(double[] dArray) {
      // The median of an empty array is undefined here: with n = 0, KthLargest reads index -1 and
      // throws.
      int n = dArray.Length;
      // KthLargest reorders the array it is given, so the work is done on a copy to keep the
      // caller's array unchanged.
      double[] copy = Copy(dArray);
      // For an even count the median averages the two middle order statistics. For {4, 1, 3, 2}
      // that is ranks 2 and 3, giving (2 + 3) / 2 = 2.5.
      if (n % 2 == 0) {
         double lower = KthLargest(copy, n/2);
         // The second selection runs on the copy already partly ordered by the first. This still
         // works because KthLargest only relies on the values, not on their starting order.
         double upper = KthLargest(copy, n/2 + 1);
         return (lower + upper) / 2.0;
      }
      else {
         // For an odd count the single middle rank is (n+1)/2. For n = 5 that is rank 3, the third
         // smallest.
         return KthLargest(copy, (n+1)/2);
      }
   }

   /// <summary>
   /// Extend an array and add a value <paramref name="d"/>.
   /// </summary>
   /// <param name="dArray">The array to extend.</param>
   /// <param name="d">The value to add.</param>
   /// <returns>The newly formed array.</returns>
   internal static double[] Append(double[] dArray, double d) {
      int n = dArray.Length;
      double[] extArray = new double[n+1];
      Array.Copy(dArray, 0, extArray, 0, n);
      extArray[n] = d;
      return extArray;
   }

   /// <summary>
   /// Returns a new array formed by dropping the specified element.
   /// </summary>
   /// <param name="dArray">The array to drop the element from.</param>
   /// <param name="index">The element to be dropped from the array.</param>
   /// <returns>A new array formed by dropping the specified element.</returns>
   internal static double[] Drop(double[] dArray, int index) {
      int n = dArray.Length;
      // An out-of-range index returns the same array instance rather than a copy, so callers must
      // not assume that a new array is always returned.
      if (index < 0 || index >= n) {
         return dArray;
      }
      double[] dropped = new double[n-1];
      // The elements before index keep their positions. The n-1-index elements after it shift left
      // by one.
      Array.Copy(dArray, 0, dropped, 0, index);
      Array.Copy(dArray, index+1, dropped, index, n-1-index);
      return dropped;
   }

   /// <summary>
   /// Returns whether the array is sorted.
   /// </summary>
   /// <param name="dArray">The array to check.</param>
   /// <returns><c>true</c> if the array is sorted, else <c>false</c>.</returns>
   internal static bool IsSorted(double[] dArray) {
      for (int i = 1; i < dArray.Length; i++) {
         if (dArray[i] < dArray[i-1]) {
            return false;
         }
      }
      return true;
   }

   /// <summary>
   /// Returns whether an array contains missing data.
   /// </summary>
   /// <param name="dArray">The array to check for missing data</param>
   /// <returns><c>true</c> if the array contains missing data.</returns>
   internal static bool HasMissingData(double[] dArray) {
      for (int i = 0; i < dArray.Length; i++) {
         // Only Numerics.IsMissing decides what counts as missing here. RemoveMissing further down
         // tests double.IsNaN instead, and the two tests may not agree.
         if (Numerics.IsMissing(dArray[i])) {
            return true;
         }
      }
      return false;			
   }


   /// <summary>
   /// Removes missing data from the array
   /// </summary>
   /// <param name="dArray">The array to remove missing data from</param>
   /// <returns>A new array with the missing data removed</returns>
   internal static double[] RemoveMissingData(double[] dArray) {
      DoubleList tempDArray = new DoubleList();
      // The capacity is preset to the input length, so the list never regrows while values are
      // added.
      tempDArray.Capacity = dArray.Length;
      for (int i = 0; i < dArray.Length; i++) {
         if (Numerics.IsMissing(dArray[i])) {
            continue;
         }
         tempDArray.Add(dArray[i]);
      }
      return tempDArray.ToArray();
   }

   /// <summary>
   /// Returns an one-dimensional double array of specifed size filled with random
   /// numbers from a uniform distribution on the interval [0,1).
   /// </summary>
   /// <param name="size">The size of the one-dimensional array.</param>
   /// <returns>An one-dimensional double array of specifed
   /// size filled with random numbers from a uniform distribution
   /// on the interval [0,1).</returns>
   internal static double[] Random(int size) {
      double[] result = new double[size];
      // A new generator is built on every call, so separate calls do not share one random
      // sequence.
      RandGenMTwist rndGen = new RandGenMTwist();
      for (int i = 0; i < result.Length; i++)
         result[i] = rndGen.NextDouble();
      return result;      
   }

   /// <summary>
   /// Returns an array of the elements that pass the <paramref name="filter"/>.
   /// </summary>
   /// <param name="dArray">The array to filter.</param>
   /// <param name="filter">The filter specification.</param>
   /// <returns>An array of the elements that pass the <paramref name="filter"/>.</returns>
   /// <seealso cref="FieldOperators.If"/>
   internal static double[] Filter(double[] dArray, string filter) {
      // An empty, null or "*" filter returns the input array itself, not a copy.
      if (filter == "" || filter == null || filter == "*") {
         return dArray;
      }
      // Any failure, whether parsing the filter or evaluating the predicate, is swallowed and
      // yields an empty array. An empty result is therefore ambiguous: either nothing matched or
      // the filter was invalid.
      try {
         DoubleList newDArray = new DoubleList();
         FOdTob fo = FOdTob.GetInstance(filter);
         for (int i = 0; i < dArray.Length; i++) {
            if (fo.Predicate(dArray[i])) {
               newDArray.Add(dArray[i]);
            }
         }
         return newDArray.ToArray();
      }
      catch (Exception) {
         double[] zero = new double[0];
         return zero;
      }
   }

   /// <summary>
   /// Find the Kth largest element of an array
   /// </summary>
   /// <param name="dArray">The array to find the Kth largest element of the <see cref="Array"/> array..</param>
   /// <param name="K">The "rank" of the element.</param>
   /// <remarks>
   /// <para>This method only puts enough elements in position such
   /// that you know where the Kth largest element is.  The
   /// array is not necessarily sorted in its entirity.
   /// </para>
   ///
   /// <para>This routine uses Quicksort until the partition subarray is
   /// few enough elements that it should use insertion sort.</para>
   ///
   /// <para>The technique is based on an implementation by Robert 
   /// Sedgewick.
   /// </para>
   /// </remarks>
   internal static double KthLargest(double[] dArray, int K) {
      // K is 1-based and counts from the smallest element. K = 1 selects the minimum, so despite
      // the name this is the Kth smallest. The array is reordered in place.
      int k = K - 1;                                    
      int l = 0;
      int r = dArray.Length - 1;
      int i, j;
      double v;

      while (true) {
         // When at most two elements remain, putting them in order settles the element at position
         // k.
         if (r <= l+1) {
            if (r == l+1 && dArray[r] < dArray[l])
               Numerics.Swap(ref dArray[l], ref dArray[r]);
            v = dArray[k];
            break;
         }

         // Median-of-three pivot. The middle element moves to l+1, then l, l+1 and r are ordered
         // so that a[l] <= a[l+1] <= a[r].
         int mid = (l+r) >> 1;
         Numerics.Swap(ref dArray[mid],  ref dArray[l+1]);
         if (dArray[l]>dArray[r])
            Numerics.Swap(ref dArray[l], ref dArray[r]); 
         if (dArray[l+1]>dArray[r])
            Numerics.Swap(ref dArray[l+1], ref dArray[r]);
         // After these swaps a[l] <= v <= a[r]. Those two act as sentinels that stop the inner
         // scans without bounds checks; changing this ordering can make i or j run off the
         // subarray.
         if (dArray[l]>dArray[l+1])           
            Numerics.Swap(ref dArray[l], ref dArray[l+1]);

         i = l+1;
         j= r;
         v = dArray[l+1];
         while (true) {
            // Elements equal to the pivot stop both scans. That keeps partitions balanced when the
            // array has many duplicates.
            do i++; while (dArray[i] < v);
            do j--; while (dArray[j] > v);
            if (j < i) break;
            Numerics.Swap(ref dArray[i], ref dArray[j]);
         } 
         // The pivot moves into its final sorted position j.
         dArray[l+1]= dArray[j];
         dArray[j]=v;
         // Only the side that contains k is kept. When j == k both conditions hold, the range
         // becomes empty, and the next pass returns a[k].
         if (j >= k) r = j-1;
         if (j <= k) l = i;
      }
      return v;
   }

   /// <summary>
   /// Reverses the order of the elements in the array.
   /// </summary>
   /// <param name="dArray">The array to reverse</param>
   internal static void Reverse(double[] dArray) {
      // The copy is needed because writing into dArray in place would overwrite the elements that
      // are still to be read.
      double[] reversedArray = Copy(dArray);
		for (int i = 0; i < dArray.Length; i++) {
         dArray[i] = reversedArray[dArray.Length - i - 1];
      }
   }

   /// <summary>
   /// Converts a one-dimensional array into the lower triangle of a
   /// symmetric matrix.
   /// </summary>
   /// <param name="dArray">The one-dimensional array to convert.</param>
   /// <param name="dimension">The dimension of the triangle</param>
   /// <returns>The lower triangle of a symmetric matrix.</returns>
   internal static double[][] ToLowerTriangle(double[] dArray, int dimension) {
      // A lower triangle including the diagonal has dimension(dimension+1)/2 entries. For
      // dimension 3 that is 6, filled row by row as 1, 2 and 3 entries.
      int reqLength = dimension*(dimension + 1)/2;
      if (dArray.Length != reqLength) {
         throw new ArgumentException("Invalid array: " + reqLength + 
            " elements expected.");
      }
      double[][] result = new double[dimension][];
      int oneDIndex = 0;
      for (int i = 0; i < dimension; i++) {
         result[i] = new double[i+1];
         for (int j = 0; j <= i; j++) {
            result[i][j] = dArray[oneDIndex++];
         }
      }
      return result;
   }

   /// <summary>
   /// Converts an array into a strings, using a comma as a delimiter.
   /// </summary>
   /// <param name="dArray">The array to convert.</param>
   /// <returns>A comma delimited string of the array.</returns>
   internal static string ToString(double[] dArray) {
      return ToString(dArray, ",");
   }

   /// <summary>
   /// Converts an array into a strings, using the given delimiter.
   /// </summary>
   /// <param name="dArray">The array to convert.</param>
   /// <param name="linker">The linking string between the converted elements.</param>
   /// <returns>A delimited string of the array.</returns>
   internal static string ToString(double[] dArray, string linker) {
      System.Text.StringBuilder sb = new System.Text.StringBuilder();
      // Each element except the last is followed by the linker, so the result never has a trailing
      // delimiter. An empty array gives "".
      for (int i = 0; i < dArray.Length - 1; i++) {
         sb.Append(Numerics.ToString(dArray[i]));
         sb.Append(linker);
      }
      if (dArray.Length > 0) {
         sb.Append(Numerics.ToString(dArray[dArray.Length - 1]));
      }
      return sb.ToString();
   }

   /// <summary>
   /// Compare two given arrays of doubles.
   /// </summary>
   /// <param name="array1">The first array</param>
   /// <param name="array2">The second array</param>
   /// <returns>0 if the arrays are equal; 1 if <paramref name="array1"/> is
   /// greater than <paramref name="array2"/>; -1 if 
   /// <paramref name="array1"/> is less than <paramref name="array2"/>.</returns>
   /// <remarks>The arrays are first compared element-wise.  If
   /// all elements are equal, the arrays are then compared with
   /// respect to size, smaller meaning less.</remarks>
   internal static int Compare(double[] array1, double[] array2) {
      int len1 = array1.Length; 
      int len2 = array2.Length; 
      int lim = Math.Min(len1, len2);

      for (int i = 0; i < lim; i++) {
         // double.CompareTo orders NaN below every other value and treats NaN as equal to NaN, so
         // arrays containing NaN still compare consistently.
         int c = array1[i].CompareTo(array2[i]);
         if (c != 0) {
            return c;
         }
      }
      // If all shared elements are equal, the shorter array is the smaller. For example, {1, 2}
      // compares less than {1, 2, 0}.
      if (len1 > len2) {
         return 1;
      }
      else if (len1 < len2) {
         return -1;
      }
      else {
         return 0;
      }
   }

   /// <summary>
   /// Creates an array of <see cref="double"/>s of given <paramref name="count"/>
   /// initialized to the value of the second parameter.
   /// </summary>
   /// <param name="count">The number of elements in the new array</param>
   /// <param name="aDouble">The value to initialize the array with.</param>
   /// <returns>A reference to the newly created array.</returns>
   internal static double[] New(int count, double aDouble) {
      double[] result = new double[count];
      
      // A new double[] is already zeroed, so the fill pass is skipped for 0.0.
      if (aDouble == 0.0) {
         return result;
      }
      Fill(result, aDouble); 	
      return result;
   }
  
  /// <summary>
   /// Creates an array of <see cref="double"/>s of given <paramref name="count"/>
   /// initialized to the value of the second parameter.
   /// </summary>
   /// <param name="xCount">The size of the 1st dimension of the new array</param>
   /// <param name="yCount">The size of the 2nd dimension of the new array</param>
   /// <param name="aDouble">The value to initialize the array with.</param>
   /// <returns>A reference to the newly created array.</returns>
   internal static double[][] New(int xCount, int yCount, double aDouble) {
      double[][] result = new double[xCount][];
      for (int i = 0; i < result.Length; i++) {
         // Each row is a separate array, so changing one row never affects another.
         result[i] = New(yCount, aDouble);
      }
      return result;
   }

   /// <summary>
   /// Creates an matrix of <see cref="double"/>s of given <paramref name="xCount"/>-by-
   /// <paramref name="yCount"/>
   /// initialized to the value of the second parameter.
   /// </summary>
   /// <param name="xCount">The size of the 1st dimension of the new matrix</param>
   /// <param name="yCount">The size of the 2nd dimension of the new matrix</param>
   /// <param name="aDouble">The value to initialize the matrix with.</param>
   /// <returns>A reference to the newly created matrix.</returns>
   internal static double[,] NewMatrix(int xCount, int yCount, double aDouble) {
      double[,] result = new double[xCount, yCount];
      for (int i = 0; i < xCount; i++) {
         for (int j = 0; j < yCount; j++) {
            result[i,j] = aDouble;
         }
      }
      return result;
   }

   /// <summary>
   /// Converts the elements of a given array into a new array of double.
   /// </summary>
   /// <param name="iArray">An array.</param>
   /// <returns>The array of same length as the given array, containing the
   /// equivalent double values of the elements in the given array.</returns>
   internal static double[] ToArray(int[] iArray) {  
      double[] result = new double[iArray.Length];
      for (int i = 0; i < iArray.Length; i++) {
         result[i] = iArray[i];
      }
      return result;
   }

   /// <summary>
   /// Converts the elements of a given <see cref="IList"/> or <see cref="Array"/> 
   /// into a new <see cref="Array"/> of double.
   /// </summary>
   /// <param name="c">A one-dimensional collection</param>
   /// <returns>The array of same length as the given collection, containing the
   /// rational values of the elements in the given collection.</returns>
   /// <seealso cref="SafeConvert(ICollection)"/>
   internal static double[] Convert(System.Collections.ICollection c) {
      // The result length is fixed by c.Count. The enumerator must yield at least that many items,
      // and extra items are ignored.
      double[] result = new double[c.Count];
      System.Collections.IEnumerator enumerator = c.GetEnumerator();
      for (int i = 0; i < result.Length; i++) {
         enumerator.MoveNext();
         // Each element goes through its string form and is parsed by Numerics.Convert, so
         // conversion failures propagate. SafeConvert substitutes NaN instead.
         result[i] = Numerics.Convert(enumerator.Current.ToString());
      }     
      return result;
   }

   /// <summary>
   /// Converts the elements of a given <see cref="IList"/> or <see cref="Array"/> into 
   /// a new <see cref="Array"/> of double.
   /// </summary>
   /// <param name="c">A one-dimensional collection</param>
   /// <returns>The array of same length as the given collection, containing the
   /// rational values of the elements in the given collection.</returns>
   /// <remarks>Any problems in converting an element set it equal to <see cref="double.NaN"/>.</remarks>
   /// <seealso cref="Convert(ICollection)"/>
   internal static double[] SafeConvert(System.Collections.ICollection c) {
      double[] result = new double[c.Count];
      System.Collections.IEnumerator enumerator = c.GetEnumerator();
      for (int i = 0; i < result.Length; i++) {
         enumerator.MoveNext();
         try {
            // Conversion here uses System.Convert directly rather than parsing the string form, so
            // the results may differ from Convert for some inputs.
            result[i] = System.Convert.ToDouble(enumerator.Current);
         }
         catch (Exception) {
            result[i] = double.NaN;
         }
      }     
      return result;
   }

   /// <summary>
   /// Creates an array of <see cref="Double"/>s initialized to the value of the second
   /// parameter.
   /// </summary>
   /// <param name="count">The number of elements in the new array.</param>
   /// <param name="aDouble">The value to initialize the array with.</param>
   /// <returns>A reference to the newly created array.</returns>
   internal static System.Collections.IList Repeat(int count, double aDouble) {
      double[] result = new double[count];
      DoubleArray.Fill(result, aDouble); 		
      // The returned IList is a fixed-size view over the double[], so Add and Remove on it throw.
      return System.Collections.ArrayList.Adapter(result);
   }


   /// <summary>
   /// Creates a copy of an array of doubles
   /// </summary>
   /// <param name="dArray">The array to copy.</param>
   /// <returns>A reference to the new array.</returns>
   internal static double[] Copy(double[] dArray) {
      // A null input gives null rather than throwing.
      if (dArray == null) return null;
      double[] copy = new double[dArray.Length];
      Array.Copy(dArray, 0, copy, 0, dArray.Length);
      return copy;
   }

   /// <summary>
   /// Append an array onto the end of another array of doubles.
   /// </summary>
   /// <param name="d1">The array of doubles to be appended on.</param>
   /// <param name="d2">The array of doubles to be appended.</param>
   /// <returns>A new array containing <paramref name="d1"/> followed by
   /// <paramref name="d2"/>.</returns>
   internal static double[] Append(double[] d1, double[] d2) {
      double[] result = new double[d1.Length + d2.Length];
      Array.Copy(d1, 0, result, 0, d1.Length);
      Array.Copy(d2, 0, result, d1.Length, d2.Length);
      return result;
   }


   /// <summary>
   /// Fills an array of doubles with a specified value.
   /// </summary>
   /// <param name="dArray">The array to fill.</param>
   /// <param name="from">The positional index of the first element to fill.</param>
   /// <param name="length">The number of elements to fill</param>
   /// <param name="aDouble">The value to fill the array with.</param>
   internal static void Fill(double[] dArray, int from, int length, double aDouble) {
      // The caller must keep from + length within the array; otherwise the write throws partway,
      // after some elements have already been filled.
      for (int i = from; i < from + length; i++) {
         dArray[i] = aDouble;
      }
   }

   /// <summary>
   /// Fills an array of doubles with a specified value.
   /// </summary>
   /// <param name="dArray">The array to fill.</param>
   /// <param name="aDouble">The value to fill the array with.</param>
   internal static void Fill(double[] dArray, double aDouble) {
      for (int i = 0; i < dArray.Length; i++) {
         dArray[i] = aDouble;
      }
   }

   /// <summary>
   /// Returns an <see cref="Array"/> containing the elements of an
   /// <see cref="ICollection"/> in the same order they appear in the
   /// collection..
   /// </summary>
   /// <param name="c">The collection to turn into an <see cref="Array"/>.</param>
   /// <returns>An array of <see cref="double"/>s containing the same elements
   /// as the given collection in the same order.</returns>
   internal static double[] ToArray(System.Collections.ICollection c) {
      double[] array = new double[c.Count];
      // CopyTo needs the collection's elements to be storable as double. Other element types make
      // the copy throw.
      c.CopyTo(array, 0);
      return array;
   }

   /// <summary>
   /// Returns an <see cref="Array"/> of the elements selected from a given
   /// <see cref="Array"/> according to a given <see cref="Subset"/> specification.
   /// </summary>
   /// <param name="dArray">The source <see cref="Array"/></param>
   /// <param name="subset">The <see cref="Subset"/> to select.</param>
   /// <returns>The subset selection from the <see cref="Array"/>.</returns>
   internal static double[] SubArray(double[] dArray, Subset subset) {
      // The result length comes from subset.Length while the loop runs over subset.Indices, so the
      // two must agree.
      double[] subArray = new double[subset.Length];
      int[] indices = subset.Indices;
      for (int i = 0; i < indices.Length; i++) {
         subArray[i] = dArray[indices[i]];
      }
      return subArray;
   }

   /// <summary>
   /// Converts an array of doubles to their frequency.
   /// </summary>
   /// <param name="dArray">The array of doubles to convert</param>
   internal static void ToFrequency(double[] dArray) {
      // Each element becomes its share of the total. For {1, 3} the sum is 4, giving {0.25, 0.75}.
      // A zero sum produces NaN or infinities.
      double sum = 0.0;
      for (int i = 0; i < dArray.Length; i++) {
         sum += dArray[i];
      }

      for (int i = 0; i < dArray.Length; i++) {
         dArray[i] = dArray[i]/sum;
      }
   }

   /// <summary>
   /// Removes missing values from an array of doubles.
   /// </summary>
   /// <param name="dArray">The array of doubles</param>
   internal static void RemoveMissing(ref double[] dArray) {
      IntList indices = new IntList();
      for (int i = 0; i < dArray.Length; i++) {
         // Only NaN is removed here. The array reference itself is replaced, so other holders of
         // the old array still see the original.
         if (Double.IsNaN(dArray[i])) {
            continue;
         }
         indices.Add(i);
      }
      dArray = DoubleArray.SubArray(dArray, new Subset(indices.ToArray()));
   }

   /// <summary>
   /// Converts an array of doubles to it's zScore equivilent
   /// </summary>
   /// <param name="dArray">The array to convert to zScore's</param>
   internal static void ToZScore(double[] dArray) {
      // Uses the sample SD (n - 1 denominator). Constant data has SD 0, and every value is mapped
      // to 0 rather than dividing by zero.
      double mean = Mean(dArray);
      double sd = SD(dArray);
      if (sd == 0.0) {
         for (int i = 0; i < dArray.Length; i++) {
            dArray[i] = 0.0;
         }
      }
      else {
         for (int i = 0; i < dArray.Length; i++) {
            dArray[i] = (dArray[i] - mean)/sd;
         }
      }
   }

   /// <summary>
   /// Applies an FO1To1 to each element of an array of doubles.
   /// </summary>
   /// <param name="dArray">The array to apply the operation.</param>
   /// <param name="fo">The FO1To1 to apply.</param>
   internal static void Apply(double[] dArray, FO1To1 fo) {
      for (int i = 0; i < dArray.Length; i++) {
         dArray[i] = fo.Transform(dArray[i]);
      }
   }

   /// <summary>
   /// Creates a new array of doubles by transforming each element of
   /// a given array of doubles.
   /// </summary>
   /// <param name="dArray">The array of doubles to transform</param>
   /// <param name="fo">The transform to apply.</param>
   /// <returns>The transformed array.</returns>
   internal static double[] Transform(double[] dArray, FO1To1 fo) {
      double[] transformed = new double[dArray.Length];
      for (int i = 0; i < dArray.Length; i++) {
         transformed[i] = fo.Transform(dArray[i]);
      }
      return transformed;
   }

   /// <summary>
   /// Counts the number of elements in an array of doubles that pass a
   /// given predicate.
   /// </summary>
   /// <param name="dArray">The array of doubles to count</param>
   /// <param name="predicate">The predicate to test against.</param>
   /// <returns>The number of elements in the array that pass the predicate.</returns>
   internal static int CountIf(double[] dArray, FOdTob predicate) {
      int count = 0;
      for (int i = 0; i < dArray.Length; i++) {
         if (predicate.Predicate(dArray[i])) {
            count++;
         }
      }
      return count;
   }

   /// <summary>
   /// Counts the number of elements in an array of doubles that pass a
   /// given predicate.
   /// </summary>
   /// <param name="dArray">The array of doubles to count</param>
   /// <param name="fo">The predicate to test against.</param>
   /// <param name="indices">The indices of the elements in the array that
   /// satisfy the predicate.</param>
   /// <returns>The number of elements in the array that satisfy the predicate.</returns>
   internal static int CountIf(double[] dArray, FOdTob fo, 
      out int[] indices) {
      // Matching indices are added in ascending order, so the returned indices are sorted.
      IndexSet matches = new IndexSet(dArray.Length);
      for (int i = 0; i < dArray.Length; i++) {
         if (fo.Predicate(dArray[i])) {
            matches.Add(i);
         }
      }
      indices = matches.ToArray();
      return indices.Length;
   }

   /// <summary>
   /// Counts the number of elements in an array of doubles whose values
   /// fall in the each given range.
   /// </summary>
   /// <param name="dArray">The array of doubles.</param>
   /// <param name="range">An array of doubles which give the points
   /// to separate the array elements into disjoint ranges.</param>
   /// <returns>An array of <see cref="int"/>s where entry i of
   /// the array gives the number of elements in <paramref name="dArray"/> falling
   /// into the interval [<paramref name="range"/> i,<paramref name="range"/> i+1).</returns>
   /// <remarks>
   /// Note that each range is left closed, except the upper bound of the
   /// highest range which is a closed endpoint.
   /// </remarks>
   internal static int[] CountRange(double[] dArray, double[] range) {
      // n break points give n - 1 bins. All bins except the last use LeftOpen and the last uses
      // Closed, so the top break point is counted in the final bin. Fewer than two break points
      // throws or gives no bins.
      int[] counts = new int[range.Length - 1];
      for (int i = 0; i < range.Length - 1; i++) {
         FOdTob fo = new If.Between(range[i], range[i+1], 
            i == range.Length - 2 ? If.SetOpenType.Closed : If.SetOpenType.LeftOpen);
         counts[i] = CountIf(dArray, fo);
      }
      return counts;
   }

   /// <summary>
   /// Returns the minimum value of a given array of doubles.
   /// </summary>
   /// <param name="dArray">The array of doubles.</param>
   /// <returns>The minimum value in the array.</returns>
   internal static double MinValue(double[] dArray) {
      // An empty array makes MinIndex return 0, and indexing it throws.
      return dArray[MinIndex(dArray)];
   }

   /// <summary>
   /// Returns the index of the first minimum value of a given array of doubles.
   /// </summary>
   /// <param name="dArray">The array of doubles.</param>
   /// <returns>The index of the first occurrence of the minimum value in the
   /// array.</returns>
   internal static int MinIndex(double[] dArray) {
      // The search starts from double.MaxValue and uses a strict <, so the first occurrence wins.
      // If no element is below the start value (for example all NaN), index 0 is returned.
      double d = double.MaxValue;
      int min = 0;
      for (int i = 0; i < dArray.Length; i++) {
         if (dArray[i] < d) {
            d = dArray[i];
            min = i;
         }
      }
      return min;
   }

   /// <summary>
   /// Returns the maximum value of a given array of doubles.
   /// </summary>
   /// <param name="dArray">The array of doubles.</param>
   /// <returns>The maximum value in the array.</returns>
   internal static double MaxValue(double[] dArray) {
      return dArray[MaxIndex(dArray)];
   }

   /// <summary>
   /// Returns the index of the first maximum value of a given array of doubles.
   /// </summary>
   /// <param name="dArray">The array of doubles.</param>
   /// <returns>The index of the first occurrence of the maximum value in the
   /// array.</returns>
   internal static int MaxIndex(double[] dArray) {
      // double.MinValue is the most negative finite double. With the strict >, the first maximum
      // wins, and index 0 is returned when nothing exceeds the start value.
      double d = double.MinValue;
      int max = 0;
      for (int i = 0; i < dArray.Length; i++) {
         if (dArray[i] > d) {
            d = dArray[i];
            max = i;
         }
      }
      return max;
   }

   /// <summary>
   /// Returns the sum of the elements of an array of doubles selected by a given
   /// FOdTob.
   /// </summary>
   /// <param name="dArray">The array of double to sum</param>
   /// <param name="predicate">The predicate specifying the mask on which to
   /// sum over.</param>
   /// <returns>The sum of the selected elements.</returns>
   internal static double SumIf(double[] dArray, FOdTob predicate) {
      double sum = 0.0;
      for (int i = 0; i < dArray.Length; i++) {
         if (predicate.Predicate(dArray[i])) {
            sum += dArray[i];
         }
      }
      return sum;
   }

   /// <summary>
   /// Returns the sum of the elements of a double-precision array.
   /// </summary>
   /// <param name="dArray">The array of double to sum</param>
   /// <returns>The sum of the elements.</returns>
   internal static double Sum(double[] dArray) {
      double sum = 0.0;
      for (int i = 0; i < dArray.Length; i++) {
         sum += dArray[i];
      }
      return sum;
   }

   /// <summary>
   /// Returns the summation of the absolute values 
   /// of the elements of a double-precision array.
   /// </summary>
   /// <param name="dArray">The array of double to sum</param>
   /// <returns>The summation of the absolute values of the elements.</returns>
   internal static double AbsSum(double[] dArray) {
      double sum = 0.0;
      for (int i = 0; i < dArray.Length; i++) {
         sum += Math.Abs(dArray[i]);
      }
      return sum;
   }

   /// <summary>
   /// Returns the sum of the elemnts of a two-dimensional double precision array.
   /// </summary>
   /// <param name="dMatrix">The two-dimensional array of double to sum.</param>
   /// <returns>The sum of the elements.</returns>
   internal static double Sum(double[,] dMatrix) {
      double sum = 0.0;
      for (int i = 0; i < dMatrix.GetLength(0); i++) {
         for (int j = 0; j < dMatrix.GetLength(1); j++) {
            sum += dMatrix[i,j];
         }
      }
      return sum;
   }

   /// <summary>
   /// Combines two arrays together into a new array of doubles according to
   /// a given binary FO2To1.
   /// </summary>
   /// <param name="array1">The first array</param>
   /// <param name="array2">The second array</param>
   /// <param name="fo">The binary FO2To1</param>
   /// <returns>The combined result.</returns>
   internal static double[] Combine(double[] array1, double[] array2,
      FO2To1 fo) {
      // The output length follows array1. array2 must be at least as long.
      double[] combined = new double[array1.Length];
      for (int i = 0; i < array1.Length; i++) {
         combined[i] = fo.Transform(array1[i], array2[i]);
      }
      return combined;
   }

   /// <summary>
   /// Applies an inner product function to two arrays of doubles.
   /// </summary>
   /// <param name="array1">The first array</param>
   /// <param name="array2">The second array</param>
   /// <param name="fo">The binary FO2To1</param>
   /// <returns>The combined result.</returns>
   internal static double InnerProduct(double[] array1, double[] array2,
      FO2To1 fo) {
      double sum = 0.0;
      for (int i = 0; i < array1.Length; i++) {
         sum += fo.Transform(array1[i], array2[i]);
      }
      return sum;
   }

   /// <summary>
   /// Applies an n-to-1 statistic to an array of doubles.
   /// </summary>
   /// <param name="dArray">The array to apply the operator too</param>
   /// <param name="nto1">The n-to-1 statistic to apply</param>
   internal static double Statistics(double[] dArray, FOnTo1 nto1) {
      return nto1.Statistics(dArray);
   }

   /// <summary>
   /// Returns the "Arithmetic Mean" of an array of doubles.
   /// </summary>
   /// <param name="dArray">The array of doubles.</param>
   /// <returns>The arithmetic mean of the elements in the array.</returns>
   internal static double Mean(double[] dArray) {
      // An empty array gives 0/0, which is NaN.
      return Sum(dArray)/dArray.Length;
   }

   /// <summary>
   /// Returns the entropy of an array of doubles.  With
   /// <c>n</c> elements of an array, the entropy gives a number from 
   /// 0 to <c>Log(n)</c>.
   /// </summary>
   /// <param name="dArray">The array of doubles.</param>
   /// <returns>The diversity of the array.</returns>
   internal static double Entropy(double[] dArray) {
      double sum = 0.0;
      for (int i = 0; i < dArray.Length; i++) {
         // Values at or below Numerics.VirtualZero are skipped, treating 0·log 0 as 0. Negative
         // inputs are skipped too. The inputs are expected to be proportions, as from ToFrequency.
         if (dArray[i] <= Numerics.VirtualZero) {
            continue;
         }
         sum += dArray[i]*Math.Log(dArray[i]);
      }
      return -1.0 * sum;
   }

   /// <summary>
   /// Returns the entropy with Log2 base of an array of doubles.  
   /// With <c>n</c> elements of an array, the entropy gives a number from 
   /// 0 to <c>Log2(n)</c>.
   /// </summary>
   /// <param name="dArray">The array of doubles.</param>
   /// <returns>The diversity of the array.</returns>
   internal static double EntropyBase2(double[] dArray) {
      double sum = 0.0;
      for (int i = 0; i < dArray.Length; i++) {
         // Only exact zeros are skipped here, unlike Entropy. Negative values reach Math.Log and
         // give NaN.
         if (dArray[i] == 0.0) {
            continue;
         }
         sum += dArray[i]*Math.Log(dArray[i]);
      }
      // The natural-log sum is divided by Numerics.Log2 to change base. For {0.5, 0.5} the result
      // is 1.
      return -1.0 * (sum / Numerics.Log2);
   }

   /// <summary>
   /// Returns the Gini-Simpson diversity of an array of doubles.
   /// </summary>
   /// <param name="dArray">The array of doubles.</param>
   /// <returns>The diversity of the array.</returns>
   internal static double Diversity(double[] dArray) {
      double sum = 0.0;
      for (int i = 0; i < dArray.Length; i++) {
         sum += dArray[i]*dArray[i];
      }
      // This is 1 minus the sum of squared proportions. For {0.5, 0.5} that is 1 - 0.5 = 0.5.
      return 1.0 - sum;
   }



   /// <summary>
   /// Returns the variance of an array of doubles.
   /// </summary>
   /// <param name="dArray">The array of doubles.</param>
   /// <returns>The sample variance (with an <c>n - 1</c> denominator) of the
   /// elements in the array.</returns>
   internal static double Variance(double[] dArray) {
      double mean = Mean(dArray);
      double sum = 0.0;
      int count = 0;
      for (int i = 0; i < dArray.Length; i++) {
         sum += (mean - dArray[i])*(mean - dArray[i]);
         count++;
      }
      // The n - 1 denominator means a single element gives 0/0, which is NaN.
      return sum/(count - 1);
   }

   /// <summary>
   /// Returns the standard deviation of an array of doubles.
   /// </summary>
   /// <param name="dArray">The array of doubles.</param>
   /// <returns>The sample standard deviation of the elements in 
   /// the array.</returns>
   internal static double SD(double[] dArray) {
      return Math.Sqrt(Variance(dArray));
   }

   /// <summary>
   /// Returns the covariance of two arrays of doubles.
   /// </summary>
   /// <param name="array1">The first array</param>
   /// <param name="array2">The second array</param>
   /// <returns>
   /// The sample covariance (with an <c>n - 1</c> denominator) of the elements in the arrays.
   /// </returns>
   internal static double Covariance(double[] array1, double[] array2) {
      double mean1 = Mean(array1);
      double mean2 = Mean(array2);
      double sum = 0.0;
      for (int i = 0; i < array1.Length; i++) {
         sum += (array1[i] - mean1)*(array2[i] - mean2);
      }
      // array2 must be at least as long as array1.
      return sum/(array1.Length - 1);
   }

   /// <summary>
   /// Returns the correlation of two arrays of doubles.
   /// </summary>
   /// <param name="array1">The first array</param>
   /// <param name="array2">The second array</param>
   /// <returns>
   /// The Pearson correlation of the elements in the arrays.
   /// </returns>
   internal static double Correlation(double[] array1, double[] array2) {
      // If either variance is 0, the result is a division by zero, giving NaN or infinity.
      return Covariance(array1, array2)/Math.Sqrt(Variance(array1)*Variance(array2));
   }

   /// <summary>
   /// Determines an empirical, left, P-value of a given double, x, 
   /// against an array of doubles.
   /// </summary>
   /// <param name="dArray">The array of doubles, assumed to be sorted.</param>
   /// <param name="dValue">The score to determine the P-value for.</param>
   /// <param name="sort">
   /// Set to <c>true</c> to indicate that the array should first be sorted, 
   /// otherwise the array is assumed to be sorted already.
   /// </param>
   /// <returns>The P-value of the double relative to the array.</returns>
   internal static double LeftPValue(double[] dArray, double dValue, 
      bool sort) {
      if (sort) {
         // Sorting is in place and changes the caller's array. The count itself does not depend on
         // order, so sort only affects the array.
         Array.Sort(dArray);
      }
      return (double)CountIf(dArray, new If.LTOrEq(dValue))/(double)dArray.Length;
   }

   /// <summary>
   /// Determines an empirical, right, P-value of a given double, x, 
   /// against an array of doubles.
   /// </summary>
   /// <param name="dArray">The array of doubles, assumed to be sorted.</param>
   /// <param name="dValue">The score to determine the P-value for.</param>
   /// <param name="sort">
   /// Set to <c>true</c> to indicate that the array should first be sorted, 
   /// otherwise the array is assumed to be sorted already.
   /// </param>
   /// <returns>The P-value of the double relative to the array.</returns>
   internal static double RightPValue(double[] dArray, double dValue, 
      bool sort) {
      if (sort) {
         Array.Sort(dArray);
      }
      return (double)CountIf(dArray, new If.GTOrEq(dValue))/(double)dArray.Length;
   }

   /// <summary>
   /// Determines an empirical, two tailed, P-value of a given double, x, 
   /// against an array of doubles.
   /// </summary>
   /// <param name="dArray">The array of doubles, assumed to be sorted.</param>
   /// <param name="dValue">The score to determine the P-value for.</param>
   /// <param name="sort">
   /// Set to <c>true</c> to indicate that the array should first be sorted, 
   /// otherwise the array is assumed to be sorted already.
   /// </param>
   /// <returns>The P-value of the double relative to the array.</returns>
   internal static double TwoSidedPValue(double[] dArray, double dValue, 
      bool sort) {
      if (sort) {
         Array.Sort(dArray);
      }
      double left = LeftPValue(dArray, dValue, false);
      double right = RightPValue(dArray, dValue, false);
      // The smaller tail is doubled, so the result can exceed 1 when dValue lies near the centre
      // of the data.
      return Math.Min(left, right)*2.0;
   }

   /// <summary>
   /// Determines an empirical, two tailed, confidence interval against an array of doubles.
   /// </summary>
   /// <param name="dArray">The array of doubles, assumed to be sorted.</param>
   /// <param name="range">The range of the confidence interval.</param>
   /// <param name="sort">
   /// Set to <c>true</c> to indicate that the array should first be sorted, 
   /// otherwise the array is assumed to be sorted already.
   /// </param>
   /// <returns>The confidence interval for the range.</returns>
   internal static DoublePair CI(double[] dArray, double range, bool sort) {
      if (sort) {
         Array.Sort(dArray);
      }
      // The indices trim (1 - range)/2 of the data from each end. For 100 sorted values and range
      // 0.95 this gives i = 2 and j = 96. The array must already be sorted or sort must be true.
      int i = (int)((dArray.Length*(1.0 - range)/2.0));
      int j = (int)((dArray.Length*(1.0 + range)/2.0) - 1.0);
      // For small arrays j can fall below i, and the pair is then swapped. If j becomes -1 the
      // indexing throws.
      if (i < j) {
         return new DoublePair(dArray[i], dArray[j]);
      } 
      else {
         return new DoublePair(dArray[j], dArray[i]);
      }
   }
   #endregion



   #region Constructors and conversions
   //------------------------------
   // Constructors and convertstions
   //------------------------------

   /// <summary>
   /// Initializes an <see cref="DoubleArray"/> based on an array of <see cref="Double"/>s.
   /// </summary>
   /// <param name="dArray">An <see cref="Array"/> of <see cref="Double"/>s.</param>
   internal DoubleArray(double[] dArray) {
      // The array is held by reference, not copied, so changes made through either side are
      // visible to both.
      this.dArray = dArray;
   }

   /// <summary>
   /// Initializes an <see cref="DoubleArray"/> based on an array of <see cref="Double"/>s.
   /// </summary>
   /// <param name="dArray">An <see cref="Array"/> of <see cref="Double"/>s.</param>
   /// <param name="sort">
   /// Set to <c>true</c> to indicate that the array should first be sorted, 
   /// otherwise the array is assumed to be sorted already.
   /// </param>
   internal DoubleArray(double[] dArray, bool sort) {
      this.dArray = dArray;
      if (sort) {
         // Sorting is in place on the caller's array.
         Array.Sort(this.dArray);
      }
   }

   /// <summary>
   /// Defines an implicit conversion of a <see cref="DoubleArray"/> to an
   /// <see cref="Array"/> of <see cref="Double"/>s.
   /// </summary>
   public static implicit operator double[](DoubleArray doubleArray) {
      // This returns the wrapped array itself, not a copy.
      return doubleArray.dArray;
   }

   #endregion


   #region Overrides and interfaces
   //------------------------------
   // Overrides and interfaces
   //------------------------------

   /// <inheritdoc/>
   public override string ToString() {
      return ToString(dArray);
   }

   /// <summary>
   /// Converts this <see cref="DoubleArray"/> into a strings, using the 
   /// specified linker.
   /// </summary>
   /// <param name="linker">A linking string between DoubleArray elements.</param>
   /// <returns>A string form of this <see cref="DoubleArray"/>.</returns>
   internal string ToString(string linker) {
      return ToString(dArray, linker);
   }

   /// <summary>
   /// Converts an array into a strings, using a formatted string. 
   /// </summary>
   /// <param name="dArray">The array to convert.</param>
   /// <param name="format">The format string.</param>
   /// <returns>A linked string of the formatted array elements.</returns>
   internal static string ToFormattedString(double[] dArray, string format)
   {
      System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
      for (int i = 0; i < dArray.Length - 1; i++)
      {
         stringBuilder.Append(Numerics.ToString(dArray[i], format));
         // Unlike ToString, the delimiter here is always a tab.
         stringBuilder.Append("\t");
      }
      if (dArray.Length > 0)
      {
         stringBuilder.Append(Numerics.ToString(dArray[dArray.Length - 1], format));
      }
      return stringBuilder.ToString();
   }


   /// <summary>
   /// Compares this <see cref="DoubleArray"/> to another DoubleArray.
   /// </summary>
   /// <param name="obj">A DoubleArray.</param>
   /// <returns>0 if this <see cref="DoubleArray"/> is equal to <paramref name="obj"/>;
   /// 1 if this <see cref="DoubleArray"/> is greater than <paramref name="obj"/>; 
   /// -1 if this <see cref="DoubleArray"/> is less than 
   /// <paramref name="obj"/>.</returns>
   public int CompareTo(object obj) {
      DoubleArray other = obj as DoubleArray;
      // A null argument or one that is not a DoubleArray makes other null, and the next line
      // throws NullReferenceException.
      return DoubleArray.Compare(dArray, other.dArray);
   }
   #endregion    


   //============================================================
   // Class DI
   //============================================================
   #region Class DI
   /// <summary>
   /// Client sort helper class
   /// </summary>
   private struct DI : IComparable {
      internal int i1;
      internal double d2;
      internal DI(int i1, double d2) {
         this.i1 = i1;
         this.d2 = d2;
      }
      public int CompareTo(object obj) {
         DI other = (DI)obj;
         // Ordering uses only d2, so two entries with different i1 values compare as equal.
         return d2.CompareTo(other.d2);
      }
   }
   #endregion
} // end class DoubleArray
} // end namespace
