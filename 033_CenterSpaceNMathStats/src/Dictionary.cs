/*
 * Keeps keys and values in a SortedList whose Add replaces an existing key's value instead of
 * throwing. It adds readers that fetch a value by key and convert it to an int, double, bool,
 * string, array or DataFrame. Load builds a Dictionary from key=value statements, and Index maps
 * each element of a collection to its position. Scalar readers without a default throw an
 * Exception naming the key, both for a missing value and for a failed conversion. Those with a
 * default return it for a missing value. Array readers return an empty array for a missing key.
 */
using System;
using System.Text;
using System.Collections;

namespace CenterSpace.NMath.Stats {
/// <summary>
/// Keys are sorted by SortedList's default comparer, so all keys must be comparable with each
/// other; mixing int and string keys, for example, fails on insert.
/// </summary>
[Serializable]
internal class Dictionary :SortedList {
   /// <summary>
   /// Returns the index of all members of the input collection.
   /// Index values are assigned from base to max of the input collection. 
   /// </summary>
	///<param name="c">The collection.</param>
	///<returns><c>Dictionary</c></returns>
    internal static Dictionary Index(ICollection c) {
       Set set = new Set(c,SetType.SortedSet);
       Dictionary dic = new Dictionary();
       int j = 0;
       // j always equals i, so each key maps to its rank 0, 1, 2 in the order the Set yields them;
       // Add is the replacing override, so a key seen twice keeps its later rank.
       for(int i=0; i <set.Count; i++) dic.Add(set[i],j++);
       return dic;
   }
   ///<param name="script">The script.</param>
   /// <remarks>
   /// This static (shared) methods returns a Dictionary collection from a string 
   /// of definition. 
   /// </remarks>
   internal static Dictionary Load(string script) {
       string[]   str = StringArray.ParseStatement(script);
       Dictionary dic = new Dictionary();
       for(int i=0; i < str.Length; i++) { 
           int pos = str[i].IndexOf("=");
           // pos <= 0 skips statements with no '=' or with nothing before it. Only the first '='
           // splits, so 'a=b=c' gives key 'a' and value 'b=c'. Values stay strings, and a repeated
           // key keeps its last value.
           if(pos <= 0) continue;
           string key = str[i].Substring(0,pos);
           string val = str[i].Substring(pos+1);
           dic.Add(key.Trim(),val.Trim());
       }
       return dic;
   }
   /// <summary>
   /// Reading a missing key gives null rather than throwing, as with SortedList; setting replaces a
   /// stored non-null value and adds a key not yet present.
   /// </summary>
   internal new object this[object key] {
      get { return base[key]; }
      set { 
         object o = base[key];
         if(o != null) base[key] = value;
         else base.Add(key,value);
      }
   }
   public override void Add(object key, object val) {
       // Replaces the value on a duplicate key instead of throwing as SortedList.Add does; Index
       // and Load add through it.
       if(ContainsKey(key))
            base[key] = val;
       else 
            base.Add(key,val);
   }

   internal string[] StringKeys { get { return StringArray.ToArray(Keys); } }
   internal int[]    IntKeys {
       get {
           // Keys are read in sorted order and unboxed with (int), so every key must be a boxed
           // int or the cast throws InvalidCastException.
           int[] ia = new int[Count];
           for(int i=0; i <Count; i++) 
                 ia[i] = (int)GetKey(i);
           return ia;
       }
   }
   internal object GetValue(object key, object defaultValue) {
          object o = base[key];
          // A key stored with a null value is treated like a missing key.
          if(o == null ) return  defaultValue;
          return  o;
   }
   private object GetValue(object key) {
          object o = base[key];
          if(o == null ) throw new Exception("The following field is required:" 
                 + key.ToString());
          else return o;
   }
   internal int GetIntValue(object key) {
      // o serves only as a presence check: a missing or null value throws the 'required' Exception
      // before any conversion is tried.
      object o = GetValue(key);
      try {
         return Convert.ToInt32(base[key]); 
      } catch(Exception) {
         throw new Exception("Numeric value is required for field:" 
                                 + key.ToString());
      }
   }
   internal int GetIntValue(object key, int defaultValue) {
       object o = base[key];
       if(o == null ) return  defaultValue;
       // Unlike the one-argument form, a failed conversion throws Convert's own exception, not one
       // naming the key.
       return Convert.ToInt32(o); 
   }
   internal double GetDoubleValue(object key) {
      object o = GetValue(key);
      try {
         return Convert.ToDouble(base[key]); 
      } catch(Exception) {
         throw new Exception("Numeric value is required for field:" 
                                 + key.ToString());
      }
   }
   internal double GetDoubleValue(object key, double defaultValue) {
       object o = base[key];
       if(o == null ) return  defaultValue;
       return Convert.ToDouble(o); 
   }
   internal bool GetBoolValue(object key) {
      object o = GetValue(key);
      try {
         return Convert.ToBoolean(base[key]); 
      } catch(Exception) {
         throw new Exception("Boolean value is required for field:" 
                                 + key.ToString());
      }
   }
   internal bool GetBoolValue(object key, bool defaultValue) {
       object o = base[key];
       if(o == null ) return  defaultValue;
       return Convert.ToBoolean(o); 
   }
   internal string GetStringValue(object key) {
      object o = GetValue(key);
      try {
         return Convert.ToString(base[key]); 
      } catch(Exception) {
         throw new Exception("String value is required for field:" 
                                 + key.ToString());
      }
   }
   internal string GetStringValue(object key, string defaultValue) {
       object o = base[key];
       if(o == null ) return  defaultValue;
       return o.ToString(); 
   }
   internal int[] GetIntArrayValue(object key) {
      object o = base[key];
      if(o == null) return new int[] {};
      // An int[] value is returned as the same array, not a copy. Any other value is turned to a
      // string and split on spaces, tabs, line breaks, commas, semicolons and parentheses.
      if(o is int[]) return (int[])o;
      try {
         string[] str = StringArray.Split(o.ToString()," \t\r\n,;()");
         return IntArray.Convert(str); 
      } catch(Exception) {
         throw new Exception("Numeric array value is required for field:" 
                                 + key.ToString());
      }
   }
   internal double[] GetDoubleArrayValue(object key) {
      object o = base[key];
      if(o == null)  return new double[] {};
      if(o is double[]) return (double[])o;
      try {
         string[] str = StringArray.Split(o.ToString()," \t\r\n,;()");
         return DoubleArray.Convert(str); 
      } catch(Exception) {
         throw new Exception("Numeric array value is required for field:" 
                                 + key.ToString());
      }
   }
   internal string[] GetStringArrayValue(object key) {
      object o = base[key];
      if(o == null)  return new string[] {};
      if(o is string[]) return (string[])o;
      return StringArray.Split(o.ToString()," \t\r\n,;()");
   }
   internal DataFrame GetDataFrame(object key,
       bool hasHeader, bool hasRowKey, bool parse) {
       string s = GetStringValue(key);
       string s1 = s;
       // Trims whitespace, commas and semicolons from both ends, then requires outer parentheses
       // around at least one character, so '()' alone is rejected.
       s = s1.TrimStart("\r\n \t,;".ToCharArray());
       string s2 = s;
       s = s2.TrimEnd("\r\n \t,;".ToCharArray());
       if(s.Length <= 2 || s[0] != '(' || s[s.Length-1] != ')')
          throw new Exception("Table value is expected for field:" + key);
       s = s.Substring(1,s.Length-2);
       // Each row string must itself be parenthesized, as in ((a,b),(1,2)). Every row must have as
       // many items as the first, and rows are appended at the bottom in order.
       string[] list = StringArray.Split2(s," \r\n\t,;");
       int numRows = list.Length;
       int numColumns = 0;
       Table data  = new Table();
       for(int i=0; i <numRows; i++) {
          string si = list[i];
          if(si.Length <= 2 || si[0] != '(' || si[si.Length-1] != ')')
              throw new Exception("Table value is expected for field:" + key);
          si = si.Substring(1,si.Length-2);
          string[] items = StringArray.Split2(si," \r\n\t,;");
          if(i==0) numColumns = items.Length;
          else {
              if(items.Length != numColumns)
                 throw new Exception("Table value is expected for field:" + key);
          }
          data.Add(DirectionType.Bottom,items);
       }
       // With no rows or no items the result is an empty DataFrame, and the header, row-key and
       // parse flags go unused.
       if(numRows==0 || numColumns==0)
            return new DataFrame();
       return new DataFrame(data,hasHeader,hasRowKey,parse);
   }
   /// <summary>
   /// &quot; Index1=Value1 ; Index2=Value2 ... IndexN=ValueN &quot;
   /// </summary>
   /// <remarks>
   /// Returns a string represnetation of the collection.
   /// This representation can be parsed by the <see cref="Load" /> method
   /// to reconstruct a Dictionary collection
   /// </remarks>
   public override string ToString() {
      return Functions.ToString(this,";"+Environment.NewLine,"=",true);
   }
   /// <summary>
   /// &quot; Index1='itemLikerSeparator' Value1 'keyValueLinker' ... IndexN='itemLikerSeparator' ValueN &quot;
   /// </summary>
   /// <remarks>
   /// Returns a string represnetation of the collection.
   /// This representation can be parsed by the <see cref="Load" /> method
   /// to reconstruct a Dictionary collection
   /// </remarks>
   internal string ToString(string itemLinker, string keyValueLinker) {
      return Functions.ToString(this,itemLinker,keyValueLinker,true);
   }
   public override object Clone() {
      Dictionary dic = new Dictionary();
      // Rebuilt pair by pair so the copy is a Dictionary rather than a plain SortedList; keys and
      // values are the same object references as in the original.
      for(int i=0; i <Count; i++) dic.Add(GetKey(i),GetByIndex(i));
      return dic;
   }
   public Dictionary() {}
}
}
