using System;
using System.Collections;
using System.Text;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Stats
{
  #region IntArray Class

  /// <summary>
  /// Wraps an int[] so it can serve as a key or be sorted: equality, hash and ordering all go by
  /// element values, not by array identity.
  /// </summary>
  internal class IntArray : IComparable
  {
    #region Constructors

    internal IntArray(int[] iArray)
    {
      // The array is held by reference, not copied; changing it after the hash is cached leaves
      // GetHashCode stale.
      this.iArray = iArray;
    }

    internal IntArray(int[] iArray, bool sort)
    {
      this.iArray = iArray;
      // Sorting happens in place, so the caller's array is reordered too.
      if (sort)
        Array.Sort(this.iArray);
    }

    #endregion

    #region IntArray is Array

    private int[] iArray;

    public static implicit operator int[](IntArray intArray)
    {
      return intArray.iArray;
    }

    #endregion

    #region Overridden Object members

    /// <summary>
    /// -1 marks "not yet computed"; an array whose hash really is -1 is simply recomputed on every
    /// call.
    /// </summary>
    private int hashCode = -1;

    public override int GetHashCode()
    {
      if (hashCode == -1)
        hashCode = GetHashCode(iArray);
      return hashCode;
    }

    public override bool Equals(object obj)
    {
      IntArray iArray = obj as IntArray;
      // The argument must be a non-null IntArray; anything else makes the cast yield null and the
      // member access throws.
      return Equals(this.iArray, iArray.iArray);
    }

    public override string ToString()
    {
      return Functions.ToString(iArray, ",");
    }

    #endregion

    #region IComparable Members

    public int CompareTo(object obj)
    {
      IntArray iArray = obj as IntArray;
      // Ordering is lexicographic by element, then shorter first, as in Compare below.
      return Compare(this.iArray, iArray.iArray);
    }

    #endregion

    #region Static methods

    // Concatenates the 1-D int arrays of a jagged array into one 1-D int array

    internal static int[] Merge(int[][] iArray)
    {
      int count = 0;
      for (int i = 0; i < iArray.Length; i++)
        count += iArray[i].Length;
      int[] iArray2 = new int[count];
      int index = 0;
      for (int i = 0; i < iArray.Length; i++)
      {
        Array.Copy(iArray[i], 0, iArray2, index, iArray[i].Length);
        index += iArray[i].Length;
      }
      return iArray2;
    }

    // Appends an 1-D int array, element by element, to the end of another 1-D int array

    internal static int[] Append(int[] iArray, int i)
    {
      int len = iArray.Length;
      int[] iArray2 = new int[len + 1];
      Array.Copy(iArray, 0, iArray2, 0, len);
      iArray2[len] = i;
      return iArray2;
    }

    // Removes an 1-D int array element by the given index

    internal static int[] DropAt(int[] iArray, int index)
    {
      int len = iArray.Length;
      // An out-of-range index returns the same array instance, not a copy.
      if (index < 0 || index >= len)
        return iArray;
      int[] iArray2 = new int[len - 1];
      Array.Copy(iArray, 0, iArray2, 0, index);
      Array.Copy(iArray, index + 1, iArray2, index, len - 1 - index);
      return iArray2;
    }

    // Makes an int out of an int array

    internal static int ToInt32(int[] iArray)
    {
      // At most 31 entries are packed so the result stays non-negative; element 0 becomes bit 0,
      // e.g. {1,0,1} gives 5.
      if (iArray.Length >= 32)
        throw new ArgumentException("Invalid int array - size larger than 32!");
      int iValue = 0;
      for (int i = iArray.Length - 1; i >= 0; i--)
      {
        iValue <<= 1;
        // Any non-zero element counts as a set bit.
        iValue += iArray[i] == 0 ? 0 : 1;
      }
      return iValue;
    }

    // Replaces 1-D int array elements

    internal static int Replace(int[] c, int aInt, int bInt)
    {
      int iCount = 0;
      for (int i = 0; i < c.Length; i++)
      {
        if (c[i] == aInt)
        {
          c[i] = bInt;
          iCount++;
        }
      }
      return iCount;
    }

    internal static int[] ToArray(int iValue, int length)
    {
      // Inverse of ToInt32: bit i goes to element i, e.g. ToArray(5, 4) gives {1,0,1,0}. Unlike
      // ToInt32, a length of 32 is accepted.
      if (length > 32)
        throw new ArgumentException("Invalid int array - size larger than 32!");
      int[] iArray = new int[length];
      for (int i = 0; i < length; i++)
        iArray[i] = (iValue >> i) & 1;
      return iArray;
    }

    //  Reverses an 1-D integer array

    internal static void Reverse(int[] iArray)
    {
      // A copy is read from so that writing into iArray does not overwrite values still to be
      // read.
      int[] iArray2 = Copy(iArray);
      for (int i = 0; i < iArray.Length; i++)
        iArray[i] = iArray2[iArray.Length - i - 1];
    }

    // returns an int[] represented as a string

    internal static string ToString(int[] iArray, string linker)
    {
      StringBuilder str = new StringBuilder();
      // Every element but the last is followed by the linker, so an empty array gives an empty
      // string and no trailing separator.
      for (int i = 0; i < iArray.Length - 1; i++)
      {
        str.Append(iArray[i]);
        str.Append(linker);
      }

      if (iArray.Length > 0)
        str.Append(iArray[iArray.Length - 1]);

      return str.ToString();
    }

    internal static string ToString(int[] iArray)
    {
      return ToString(iArray, ",");
    }

    internal static bool Equals(int[] array1, int[] array2)
    {
      if (array1.Length != array2.Length)
        return false;
      for (int i = 0; i < array1.Length; i++)
        if (array1[i] != array2[i])
          return false;
      return true;
    }

    // Compares two of the same type integer arrays

    internal static int Compare(int[] array1, int[] array2)
    {
      int len1 = array1.Length;
      int len2 = array2.Length;
      int minLength = Math.Min(len1, len2);
      for (int i = 0; i < minLength; i++)
      {
        // Elements decide first; only when one array is a prefix of the other does length decide,
        // e.g. {1,2} < {1,2,0} < {1,3}.
        int res = array1[i].CompareTo(array2[i]);
        if (res != 0)
          return res;
      }
      if (len1 > len2)
        return 1;
      if (len1 < len2)
        return -1;
      return 0;
    }

    // Creates a new 1-D int array and initializes all elements to the specified value

    internal static int[] New(int count, int aInt)
    {
      int[] iArray = new int[count];
      // New int arrays are already zero, so the fill is skipped.
      if (aInt == 0)
        return iArray;
      Fill(iArray, aInt);
      return iArray;
    }

    // Creates a new 2-D int array and initializes all elements to the specified value

    internal static int[][] New(int xCount, int yCount, int aInt)
    {
      int[][] iArray = new int[xCount][];
      for (int i = 0; i < iArray.Length; i++)
        iArray[i] = New(yCount, aInt);
      return iArray;
    }

    // Creates a new 2-D int array (matrix) and initializes all element to the specified value

    internal static int[,] NewMatrix(int xCount, int yCount, int aInt)
    {
      int[,] iMatrix = new int[xCount, yCount];
      for (int i = 0; i < xCount; i++)
      {
        for (int j = 0; j < yCount; j++)
          iMatrix[i, j] = aInt;
      }
      return iMatrix;
    }

    // Convert an ICollection to an int[]

    internal static int[] Convert(ICollection c)
    {
      int[] iArray = new int[c.Count];
      IEnumerator e = c.GetEnumerator();
      // Assumes the enumerator yields exactly Count items; each is converted with Convert.ToInt32,
      // so doubles are rounded, not truncated.
      for (int i = 0; i < iArray.Length; i++)
      {
        e.MoveNext();
        iArray[i] = System.Convert.ToInt32(e.Current);
      }
      return iArray;
    }

    // Fills values from 'from', 'length', to a specified value 'aInt'

    internal static void Fill(int[] iArray, int from, int length, int aInt)
    {
      // No bounds check: from + length beyond the array throws IndexOutOfRangeException.
      for (int i = from; i < from + length; i++)
        iArray[i] = aInt;
    }

    // Fills all elements with a specified value 'aInt'

    internal static void Fill(int[] iArray, int aInt)
    {
      Fill(iArray, 0, iArray.Length, aInt);
    }

    // Copies input array to a new one

    internal static int[] Copy(int[] iArray)
    {
      if (iArray == null)
        return null;
      int[] iArray2 = new int[iArray.Length];
      Array.Copy(iArray, iArray2, iArray.Length);
      return iArray2;
    }

    // Copies input matrix to a new one

    internal static int[,] Copy(int[,] iMatrix)
    {
      if (iMatrix == null)
        return null;
      int[,] iMatrix2 = new int[iMatrix.GetLength(0), iMatrix.GetLength(1)];
      // Array.Copy treats a rectangular array as one row-major run, so copying Length elements
      // copies the whole matrix.
      Array.Copy(iMatrix, iMatrix2, iMatrix.Length);
      return iMatrix2;
    }

    // Counts elements in 1-D int array that match a condition

    internal static int CountIf(int[] iArray, FOiTob predicate)
    {
      int count = 0;
      for (int i = 0; i < iArray.Length; i++)
        if (predicate.Predicate(iArray[i]))
          count++;
      return count;
    }

    internal static int CountIf(int[] iArray, FOiTob fo, out int[] indices)
    {
      // Indices are collected in ascending order; the returned count equals indices.Length.
      IndexSet iSet = new IndexSet(iArray.Length);
      for (int i = 0; i < iArray.Length; i++)
        if (fo.Predicate(iArray[i]))
          iSet.Add(i);
      indices = iSet.ToArray();
      return indices.Length;
    }

    // Returns an array of one dimensional indices for the given
    // input array

    internal static int[] Index(int length)
    {
      return Index(0, length);
    }

    internal static int[] Index(int startIndex, int length)
    {
      int[] iArray = new int[length];
      for (int i = 0; i < length; i++)
        iArray[i] = i + startIndex;
      return iArray;
    }

    internal static int[] Index(int startIndex, int length, int stepSize)
    {
      int[] iArray = new int[length];
      for (int i = 0; i < length; i++)
        iArray[i] = i * stepSize + startIndex;
      return iArray;
    }

    internal static int[] ToArray(System.Collections.ICollection c)
    {
      int[] iArray = new int[c.Count];
      c.CopyTo(iArray, 0);
      return iArray;
    }

    internal static int[] ToArray(double[] dArray)
    {
      int[] iArray = new int[dArray.Length];
      for (int i = 0; i < dArray.Length; i++)
        iArray[i] = (int)dArray[i];
      return iArray;
    }

    internal static int[] SubArray(int[] iArray, Subset subset)
    {
      int[] iArray2 = new int[subset.Length];
      int[] indices = subset.Indices;
      for (int i = 0; i < indices.Length; i ++)
        iArray2[i] = iArray[indices[i]];
      return iArray2;
    }

    internal static int[] Merge(int[] i1, int[] i2)
    {
      int[] iArray1 = new int[i1.Length + i2.Length];
      Array.Copy(i1, 0, iArray1, 0, i1.Length);
      Array.Copy(i2, 0, iArray1, i1.Length, i2.Length);
      return iArray1;
    }

    internal static void Shuffle(int[] iArray)
    {
      RandGenMTwist rng = new RandGenMTwist();
      for (int i = 0; i < iArray.Length; i++)
      {
        // Each position i swaps with a position drawn from i onward, a Fisher-Yates style pass
        // over the whole array.
        int j = rng.Next(i, iArray.Length-1);
        int temp = iArray[i];
        iArray[i] = iArray[j];
        iArray[j] = temp;
      }
    }

    internal static void Shuffle(int[] iArray, int preserveNo)
    {
      // The array is treated as n blocks of preserveNo elements; blocks move as units, and a
      // leftover tail shorter than one block stays in place. A preserveNo of zero throws on
      // division.
      int n = iArray.Length / preserveNo;
        //to avoid loss of data
      RandGenMTwist rng = new RandGenMTwist();

      for (int i = 0; i < n; i++)
      {
        int j = rng.Next(i, n - 1);
        // A temporary block buffer is needed because a block swap cannot be done element by
        // element in one Array.Copy.
        int[] temp = new int[preserveNo];
        Array.Copy(iArray, i * preserveNo, temp, 0, preserveNo);
        Array.Copy(iArray, j * preserveNo, iArray, i * preserveNo, preserveNo);
        Array.Copy(temp, 0, iArray, j * preserveNo, preserveNo);
      }
    }

    internal static bool IsPermutation(int[] iArray)
    {
      // Sorting a copy leaves the caller's array untouched; the check passes only if the values
      // are exactly 0..Length-1, each once.
      int[] iArray2 = Copy(iArray);
      Array.Sort(iArray2);
      for (int i = 0; i < iArray2.Length; i++)
          if (iArray2[i] != i)
            return false;
      return true;
    }

    // Returns the min value of 'iArray'

    internal static int MinValue(int[] iArray)
    {
      return iArray[MinIndex(iArray)];
    }

    // Returns the min index of 'iArray'

    internal static int MinIndex(int[] iArray)
    {
      // On an empty array index 0 is returned, so MinValue then throws IndexOutOfRangeException;
      // ties keep the first index.
      int min = Int32.MaxValue;
      int minIndex = 0;
      for (int i = 0; i < iArray.Length; i++)
        if (iArray[i] < min)
        {
          min = iArray[i];
          minIndex = i;
        }
      return minIndex;
    }

    // Returns the maximum value of 'iArray'

    internal static int MaxValue(int[] iArray)
    {
      return iArray[MaxIndex(iArray)];
    }

    // Returns the max index of 'iArray'

    internal static int MaxIndex(int[] iArray)
    {
      // Same rules as MinIndex: first index wins on ties, empty input yields 0.
      int max = Int32.MinValue;
      int maxIndex = 0;
      for (int i = 0; i < iArray.Length; i++)
        if (iArray[i] > max)
        {
          max = iArray[i];
          maxIndex = i;
        }
      return maxIndex;
    }

    // Sums the elements of an 1-D int array

    internal static int Sum(int[] iArray)
    {
      int Sum = 0;
      // Accumulates in int; large sums wrap around silently.
      for (int i = 0; i < iArray.Length; i++)
        Sum += iArray[i];
      return Sum;
    }

    // Sums the elements of a 2-D int array (Matrix)

    internal static int Sum(int[,] iMatrix)
    {
      int sum = 0;
      for (int i = 0; i < iMatrix.GetLength(0); i++)
      {
        for (int j = 0; j < iMatrix.GetLength(1); j++)
          sum += iMatrix[i, j];
      }
      return sum;
    }

    // Sums elements in 1-D int array that match a condition

    internal static int SumIf(int[] iArray)
    {
      int sum = 0;
      for (int i = 0; i < iArray.Length; i++)
          sum += iArray[i];
      return sum;
    }

    internal static int SumIf(int[] iArray, FOiTob predicate)
    {
      int sum = 0;
      for (int i = 0; i < iArray.Length; i++)
        if (predicate.Predicate(iArray[i]))
          sum += iArray[i];
      return sum;
    }

    // Get unique values from an 1-D int array sorted in ascended order

    internal static int[] Unique(int[] iArray)
    {
      // The sorted set drops duplicates, so the result is ascending with no repeats.
      Set primarySet = new Set(iArray, SetType.SortedSet);
      return ToArray(primarySet.Keys);
    }

    // Subtract a subset of 1-D int array to get the rest

    internal static int[] ReverseSelect(int[] total, int[] selected)
    {
      // Duplicates in either input are collapsed before the difference, so the result is sorted
      // and unique.
      Set totalSet = new Set(total, SetType.SortedSet);
      Set selectSet = new Set(selected, SetType.SortedSet);
      Set restSet = Set.Difference(totalSet, selectSet);
      return ToArray(restSet.Keys);
    }

    internal static int[] ReverseSelect(int totalNumber, int[] selected)
    {
      // Treats the universe as 0..totalNumber-1.
      Set totalSet = new Set(Index(totalNumber), SetType.SortedSet);
      Set selectSet = new Set(selected, SetType.SortedSet);
      Set restSet = Set.Difference(totalSet, selectSet);
      return ToArray(restSet.Keys);
    }

    internal static int[] Rank(IList aList, bool reverse)
    {
      // The multiset counts occurrences of each distinct value, sorted ascending.
      Set aSet = new Set(aList, SetType.SortedMultiSet);
      SortedList counter = aSet.ToSortedList();
      int lastCount = 0;
      // Turns counts into starting ranks: counts {a:2, b:1, c:3} become {a:0, b:2, c:3}.
      for (int i = 0; i < counter.Count; i++)
      {
        int curCount = lastCount;
        lastCount += ((Integer)counter.GetByIndex(i)).IntValue;
        counter.SetByIndex(i, curCount);
      }
      int[] iArray = new int[aList.Count];
      for (int i = 0; i < aList.Count; i++)
      {
        object obj = aList[i];
        // Equal values get consecutive ranks in order of appearance, so the ranks form a
        // permutation of 0..Count-1; e.g. {5,3,5} gives {1,0,2}.
        int chance = (int)counter[obj];
        iArray[i] = chance;
        counter[obj] = chance + 1;
      }
      if (reverse)
      {
        for (int i = 0; i < aList.Count; i++)
          iArray[i] = aList.Count - iArray[i] - 1;
      }
      return iArray;
    }

    // Computes a hash code from the elements of an 1-D int array

    internal static int GetHashCode(int[] iArray)
    {
      int hash = 0;
      for (int i = 0; i < iArray.Length; i++)
      {
        // -1 is mapped to 255 before mixing; arithmetic wraps on overflow, which is harmless for a
        // hash.
        int value = iArray[i] == -1 ? 255 : iArray[i];
        hash = hash * 37 + value;
      }
      return hash;
    }

    #endregion // Static methods
  }

  #endregion
  
}
