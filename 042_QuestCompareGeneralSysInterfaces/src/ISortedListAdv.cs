/*
 * Adds positional access to a cloneable dictionary: values and keys by index, the index of a key,
 * the key of a value, and a key search over a range.
 */
using System;
using System.Collections;


namespace Quest.Compare.General.SysInterfaces
{
    public interface ISortedListAdv : IDictionary, ICloneable
    {
        object GetByIndex(int nIndex);
        bool ContainsValue (object oValue);

        object GetKey(int index);
        int IndexOfKey (object oKey);

        object KeyOfValue (object oValue, int nOrderNumber);
        int Search (int nIndexStart, int nLength, object oKey);
    }
}
