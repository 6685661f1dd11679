/*
 * Wraps an int in a mutable reference object, so every holder of the same instance, such as a
 * value stored in a collection, sees changes from SetValue, Increment, Decrement and Reset without
 * storing it again; instances order by their value and clone into independent copies.
 */
using System;

namespace CenterSpace.NMath.Stats
{
  /// <summary>
  /// Int wrapper that can be modified in place
  /// </summary>

  [Serializable]
	internal class Integer : IComparable, ICloneable
	{
    internal Integer(int aInt)
    {
      this.aInt = aInt;
    }

    internal int IntValue
    {
      get { return aInt; }
    }

    internal void SetValue(int val)
    {
      aInt = val;
    }

    internal void Increment(int count)
    {
      aInt += count;
    }

    internal void Increment()
    {
      aInt += 1;
    }

    internal void Reset()
    {
      aInt = 0;
    }

    internal void Decrement(int count)
    {
      aInt -= count;
    }

    internal void Decrement()
    {
      aInt -= 1;
    }

    public override string ToString()
    {
      return aInt.ToString();
    }

    // IComparable interface 
      
    public int CompareTo(object obj)
    {
      // Any argument that is not an Integer throws InvalidCastException, and null throws
      // NullReferenceException.
      Integer aInt = (Integer)obj;
      return this.aInt.CompareTo(aInt.aInt);
    }
      
    // ICloneable
      
    public object Clone()
    {
      return new Integer(this.aInt);
    }

    private int aInt;

	}
}
