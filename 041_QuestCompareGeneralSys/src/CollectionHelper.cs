/*
 * Provides a SortedList of INamedObject keyed by name, with optional case-insensitive keys and an
 * enumerator that yields values instead of key/value pairs. In case-insensitive mode, every add,
 * lookup and removal lowercases the key, so stored keys are always lowercase. Index access follows
 * the sorted key order.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.General.Sys
{
	[Serializable]
	public class CNSCollection : System.Collections.SortedList, ICNSCollection
	{
		#region CNSCollection members
		
		private object GetByKey(Object key)
		{
			// Returns null for an absent name instead of throwing.
			string sName = key.ToString();
			if (base.ContainsKey(sName))
				return base[sName];
			return null;
		}
				
		/// <summary>
		/// Replaces only an existing entry. An unknown key adds nothing and returns false, which
		/// the string indexer setter discards.
		/// </summary>
		private bool SetByKey(Object key, Object value)
		{
			if (base.ContainsKey(key.ToString()))
			{
				base[key] = value;
				return true;
			}
			return false;
		}
				
		/// <summary>
		/// Case-sensitive unless the three-argument constructor says otherwise.
		/// </summary>
		private bool m_bCaseSensitive = true;
		private CNSCollectionEnumerator m_enumerator;
		private string m_sName;
		#endregion
		#region Constructors
		
		public CNSCollection() : base() {}
		
		public CNSCollection(object iParent, string sCollectionName) : this()
		{
			m_sName = sCollectionName;
			m_enumerator = new CNSCollectionEnumerator(this);
		}

		public CNSCollection(object iParent, string sCollectionName, bool bCaseSensitive) : this(iParent, sCollectionName)
		{
			m_bCaseSensitive = bCaseSensitive;
		}
		#endregion
		
		#region Properties

        public INamedObject this[string index]
		{
			get 
			{
				// For example, with case sensitivity off, "Item" and "ITEM" both look up the
				// stored key "item".
				if (m_bCaseSensitive)
                    return (INamedObject)GetByKey(index);
                else
                    return (INamedObject)GetByKey(index.ToLower());
			}
			set 
			{
				if (m_bCaseSensitive)
					SetByKey(index, value);
                else
					SetByKey(index.ToLower(), value);
			}
		}

        public new INamedObject this[int index]
        {
            get { return (INamedObject)GetByIndex(index); }
            set { SetByIndex(index, value); }
        }

        public override int Count { get { return base.Count; } }

		public bool ContainsKey(string key)
		{
			if (m_bCaseSensitive)
				return base.ContainsKey(key);
            else
				return base.ContainsKey(key.ToLower());
		}

		public virtual bool Add(INamedObject iNamedObj)
		{
			return Add(iNamedObj.Name, iNamedObj);
		}

		/// <summary>
		/// Returns false and keeps the existing entry when the name, after any lowercasing, is
		/// already present.
		/// </summary>
		public virtual bool Add(string Name, INamedObject iNamedObj)
		{
			if (m_bCaseSensitive)
			{
				if (!ContainsKey(Name))
					base.Add(Name, iNamedObj);
				else
					return false;
			}
			else
			{
				if (!ContainsKey(Name.ToLower()))
					base.Add(Name.ToLower(), iNamedObj);
				else
					return false;
			}
			return true;
		}

		public virtual void RemoveByValue(INamedObject iNamedObj)
		{
			// An absent value gives index -1, and SortedList.RemoveAt then throws
			// ArgumentOutOfRangeException. The same holds for an unknown key in RemoveByKey.
			RemoveAt(IndexOfValue(iNamedObj));
		}

		public virtual void RemoveByKey(string key)
		{
			if (m_bCaseSensitive)
				RemoveAt(IndexOfKey(key));
			else
				RemoveAt(IndexOfKey(key.ToLower()));
		}

		public string Name 
		{
			get
			{
				return m_sName;
			}
			set
			{
				m_sName = value;
			}
		}
		#region IEnumerator Impl.
		public IEnumerator GetEnumerator()
		{
			// Each call returns a fresh enumerator over the values in key order.
			return new CNSCollectionEnumerator(this);
		}
		#endregion
		#region IList Impl.
        object IList.this[int index]
		{
			get	{ return GetByIndex(index); }
			set { }
		}

		public void Insert(int index, object value)
		{}

		public int IndexOf(object value)
		{
			return IndexOfValue(value);
		}
		
		int IList.Add(Object value)
		{
			// A null value is skipped, and the named Add returns false without adding a duplicate
			// name.
			if ((INamedObject)value != null)
				Add((INamedObject)value);
			return 0;
		}
		
		#endregion 
		public static string IntToEnum(int n)
		{
			return TextWorker.IntToEnum(n, 4);
		}
		#endregion
	}

	[Serializable]
    public class CNSCollectionEnumerator : IEnumerator
    {
		#region CNSCollectionEnumerator's members 
		private CNSCollection m_currentCollection;
		
		private IEnumerator m_enumerator;
		#endregion
		
		#region Constructors
		
        public CNSCollectionEnumerator(CNSCollection coll) 
        {
			m_currentCollection = coll;
			m_enumerator = ((SortedList)m_currentCollection).GetEnumerator();
        }
		#endregion
		
		#region IEnumerator Impl.
		public void Reset()
		{
			m_enumerator.Reset();
		}
		public Object Current
		{
            // Unwraps the DictionaryEntry, so callers see the stored INamedObject values, not the
            // pairs.
            get { return (INamedObject)((System.Collections.DictionaryEntry)m_enumerator.Current).Value; }
		}
		public bool MoveNext()
		{
			return m_enumerator.MoveNext();
		}
		#endregion
	}
}
