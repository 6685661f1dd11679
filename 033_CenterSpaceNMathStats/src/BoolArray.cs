using System;
using System.Collections;

namespace CenterSpace.NMath.Stats {
/// <summary>
/// A wrapper around the bool type with equivalence & order on
/// the elements.
/// </summary>

internal class BoolArray: IComparable {
   /// <summary>
   /// The array
   /// </summary>
   private bool[] bArray;
   /// <summary>
   /// Number of true elements in the array
   /// </summary>
   internal static int Count(bool[] array){
     int c = 0;
     for(int i=0;i <array.Length; i++) if(array[i]) c++;
     return c;
   }
   /// <summary>
   /// Checks if two boolean arrays are equal.
   /// </summary>
   /// <param name="array1"><c>bool[]</c> to compare.</param>
   /// <param name="array2"><c>bool[]</c> to compare.</param>
   /// <returns><c>true</c> if both arrays have the same length
   /// and the same elements.</returns>
   internal static bool Equals(bool[] array1, bool[] array2) {
     if(array1.Length != array2.Length) return false;
     else {
        for(int ii=0;ii<array1.Length;ii++)
           if(array1[ii] != array2[ii]) return false;
        return true;
     }
   }
   /// <summary>
   /// An <c>int</c> that described the ordering of the two
   /// boolean arrays. Zero indicates a tie the sign indicates
   /// which array is less.
   /// </summary>
   /// <param name="array1">boolean array.</param>
   /// <param name="array2">boolean array.</param>
   internal static int Compare(bool[] array1, bool[] array2) {
     int length1 = array1.Length;
     int length2 = array2.Length;
     int minlength = Math.Min(length1,length2);
     for(int i=0;i<minlength;i++){
         // Per element false sorts before true, as bool.CompareTo defines, so the first differing
         // position decides the order.
         int compOfi = array1[i].CompareTo(array2[i]);
         if(compOfi != 0) return compOfi;
     }
     // When one array is a prefix of the other, the shorter sorts first; for example {true}
     // compared with {true,false} gives -1.
     if(length1 > length2) return 1;
     else if(length1 < length2) return -1;
     return 0;
   }
   /// <summary>
   /// Boolean array
   /// </summary>
   ///<param name="count">Number of elements in the array.</param>
   ///<param name="aBool">Initial boolean value for each array element.</param>
   ///<returns>bool[]</returns>
   internal static bool[] New(int count, bool aBool) {
      bool[] array = new bool[count];
      // A new bool array is already all false, so filling is only needed for true.
      if(!aBool) return array;
      Fill(array,aBool); 
      return array;
   }
   /// <summary>
   /// Convert collection to array
   /// </summary>
   ///<param name="c">The collection</param>
   ///<returns>bool[]</returns>
   internal static bool[] Convert(ICollection c){
      bool[] ba = new bool[c.Count];
      IEnumerator en = c.GetEnumerator();
      for(int i=0; i < ba.Length; i++) {
         // The count comes from c.Count, so the collection must not change while it is read.
         en.MoveNext();
         string sc = en.Current.ToString();
         // Empty, "F", "false", "N/A", "." and "?" (the last three are case-insensitive) read as
         // false; anything else goes to Convert.ToBoolean and throws if it is not a boolean.
         if(sc=="" || sc=="F" || sc.ToUpper()=="FALSE" || sc.ToUpper()=="N/A" || sc=="." || sc=="?") ba[i] = false;
         else ba[i]= System.Convert.ToBoolean(en.Current);
      }
      return ba;
   }     
   /// <summary>
   /// Fill the boolean array starting at the specified index,
   /// with the specified number of elements. If length exceed
   /// the array length throws an exception.
   /// </summary>
   ///<param name="bArray">The boolean array.</param>
   ///<param name="from">The first index to be filled.</param>
   ///<param name="length">The number of elements to fill.</param>
   ///<param name="aBool">Initial boolean value for each array element.</param>
   ///<returns>void</returns>
   internal static void Fill(bool[] bArray, int from, int length, bool aBool) {
     // Elements from 'from' up to from+length-1 are set; a range past the end throws
     // IndexOutOfRangeException after the earlier elements were written.
     for(int i=from; i<from+length; i++)
         bArray[i]=aBool;
   }   
   /// <summary>
   /// Initializes every element of the boolean array with the
   /// specified boolean value
   /// </summary>
   ///<param name="bArray">The boolean array.</param>
   ///<param name="aBool">Initial boolean value for each array element.</param>
   ///<returns>void</returns>
   internal static void Fill(bool[] bArray, bool aBool) {
      Fill(bArray,0,bArray.Length,aBool);
   }  
    /// <summary>
   /// Makes a deep copy of the boolean array
   /// </summary>
   ///<param name="bArray">The boolean array.</param>
   ///<returns>bool[]</returns>
   internal static bool[] Copy(bool[] bArray) {
     if(bArray == null) return null;
     bool[] dest = new bool[bArray.Length];
     Array.Copy(bArray,dest,bArray.Length);
     return dest;
   }
   /// <summary>
   /// ArrayList ToArray()
   /// </summary>
   ///<param name="c">The collection.</param>
   internal static bool[] ToArray(ICollection c) {
     bool[] dest = new bool[c.Count];
     c.CopyTo(dest,0);
     return dest;
   }
   /// <summary>
   /// b1  + b2 
   /// </summary>
   ///<param name="b1">The boolean array.</param>
   ///<param name="b2">The boolean array.</param>
   internal static bool[] Append(bool[] b1, bool[] b2) {
     bool[] src = new bool[b1.Length+b2.Length];
     Array.Copy(b1,0,src,0,b1.Length);
     Array.Copy(b2,0,src,b1.Length,b2.Length);
     return src;
   }   
   /// <summary>
   /// b1 with length elements removed from its tail
   /// </summary>
   ///<param name="b1">The boolean array.</param>
   ///<param name="length">Number of elements to remove.</param>
   internal static bool[] Truncate(bool[] b1, int length) {
     // Length must be between zero and b1.Length; for example length 2 on a 5-element array keeps
     // elements 0 to 2.
     bool[] src = new bool[b1.Length-length];
     Array.Copy(b1,0,src,0,src.Length);
     return src;
   }   
    /// <summary>
   /// b1 with length elements removed from its head
   /// </summary>
   ///<param name="b1">The boolean array.</param>
   ///<param name="length">Number of elements to remove.</param>
   internal static bool[] TruncateLeft(bool[] b1, int length) {
       bool[] src = new bool[b1.Length-length];
       // Copies starting at 'length', so the first 'length' elements are dropped; for example
       // length 2 on 5 elements keeps elements 2 to 4.
       Array.Copy(b1,length,src,0,src.Length);
       return src;
   }
   /// <summary>
   /// Creates a boolean array from a specified subset array
   /// </summary>
   ///<param name="bArray">The boolean array.</param>
   ///<param name="subset">The subset array.</param>
   internal static bool[] SubArray(bool[] bArray, Subset subset) {
     // The result has one element per subset index, in subset order; each index must be inside
     // bArray.
     bool[] s = new bool[subset.Length];
     int[] ss = subset.Indices;
     for(int i=0; i < ss.Length; i++)
         s[i] = bArray[ss[i]];
     return s;
   }
	private int hashCode = -1;
	internal BoolArray(bool[] bArray) {
		this.bArray = bArray;
	}
	internal BoolArray(bool[] bArray, bool sort) {
		this.bArray = bArray;
		// Sorting happens in place, so the caller's array is reordered too (false before true).
		if(sort)
			Array.Sort(this.bArray);
	}
    public static implicit operator bool[] (BoolArray boolArray) {
       return boolArray.bArray;
    }
	public override int GetHashCode() {
	    // The hash is built once and cached, so the wrapped array must not change after the first
	    // call or equal arrays could hash differently; -1 marks "not yet computed".
	    if(hashCode == -1){
            // True maps to '0' and false to '1', giving one character per element, so arrays of
            // different length or order give different strings.
            char[] hc = new char[bArray.Length];
            for(int i=0;i<bArray.Length;i++)
               if (bArray[i]) hc[i]= '0';
               else hc[i] = '1';
            hashCode = new string(hc).GetHashCode(); 
	    }
	    return hashCode;
	}
	public override bool Equals(object obj) {
		// A null or non-BoolArray argument becomes null here and the next line throws
		// NullReferenceException.
		BoolArray phrase = (obj as BoolArray);
		return Equals(bArray, phrase.bArray);
	}
	public override string ToString() {
		return Functions.ToString(bArray,",");
	}
	public int CompareTo(object obj) {
		BoolArray phrase = (obj as BoolArray);
		return Compare(this.bArray,phrase.bArray);
	}
}
}
