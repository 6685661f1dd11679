/*
 * A string-keyed collection of DatabaseEntity values that can also be indexed as a list in
 * insertion order. A Dictionary holds the entries and a parallel List holds the keys in the order
 * they were first added. The add, set and remove paths keep both in step, so index i gives the
 * i-th key still present. Keys are upper-cased with the invariant culture unless the collection is
 * case-sensitive, so lookups ignore case by default.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Quest.DataCompare.PL
{
    [Serializable()]
    public class DictionaryList : IDictionary<string, DatabaseEntity>,IList<DatabaseEntity>
    {
        #region Members
        /// <summary>
        /// Owns the entries; m_list below records only their order.
        /// </summary>
        private Dictionary<string, DatabaseEntity> m_dic = new Dictionary<string, DatabaseEntity>();
        private List<string> m_list = new List<string>();

        private string m_name;
        protected Enumerators.SQLObject m_SQLObjectType;
        /// <summary>
        /// Fixed at construction; the constructor taking only an object type passes false.
        /// </summary>
        bool m_bCaseSensitive;
        #endregion

        public DictionaryList(string sCollectionName, bool bCaseSensitive)
        {
            m_name = sCollectionName;
            m_bCaseSensitive = bCaseSensitive;
        }

        public DictionaryList(Enumerators.SQLObject otObjectType)
            : this(otObjectType.ToString(), false)
        {
            m_SQLObjectType = otObjectType;
        }

        public DictionaryList(Enumerators.SQLObject otObjectType, bool bCaseSensitive)
            : this(otObjectType.ToString(), bCaseSensitive)
        {
            m_SQLObjectType = otObjectType;
        }

        public string Name
        {
            get
            {
                return m_name;
            }
        }

        public virtual Enumerators.SQLObject ItemType
        {
            get
            {
                return m_SQLObjectType;
            }
        }

        
        #region IDictionary<string,DatabaseEntity> Members
        /// <summary>
        /// Every key goes through here before it is stored or looked up; when case-insensitive,
        /// "dbo.Orders" and "DBO.ORDERS" both become "DBO.ORDERS".
        /// </summary>
        private string setCase(string key)
        {
            if (!m_bCaseSensitive)
                return key.ToUpperInvariant();
            return key;
        }

        public void Add(string key, DatabaseEntity value)
        {
            key = setCase(key);
            // An existing key is silently skipped, so the first value stays and, unlike
            // Dictionary.Add, nothing is thrown.
            if (!m_dic.ContainsKey(key))
            {
                m_dic.Add(key, value);
                m_list.Add(key);
            }
        }

        public DatabaseEntity this[string key]
        {
            get
            {
                DatabaseEntity o = null;
                m_dic.TryGetValue(setCase(key), out o);

                return o;
            }
            set
            {
                key = setCase(key);

                // Whether the key is new is decided before assignment, so only new keys are
                // appended and a replaced value keeps its position.
                bool bAdd = !m_dic.ContainsKey(key);

                m_dic[key] = value;
                if (bAdd)
                {
                    m_list.Add(key);
                }
            }
        }

        public bool TryGetValue(string key, out DatabaseEntity value)
        {
           return m_dic.TryGetValue(setCase(key), out value);
        }

        public bool ContainsKey(string key)
        {
            return m_dic.ContainsKey(setCase(key));
        }

        public bool Remove(string key)
        {
            key = setCase(key);
            // The key leaves the order list only if present; the dictionary result is returned,
            // which is false for a missing key.
            if (m_dic.ContainsKey(key))
            {
                m_list.Remove(key);
            }

            return m_dic.Remove(key);
        }

        public ICollection<string> Keys
        {
            // Keys come back normalised and in the dictionary's own order, not in m_list order.
            get { return m_dic.Keys; }
        }

        public ICollection<DatabaseEntity> Values
        {
            get { return m_dic.Values; }
        }

        #endregion

        #region ICollection<KeyValuePair<string,DatabaseEntity>> Members
        public void Add(KeyValuePair<string, DatabaseEntity> item)
        {
            Add(item.Key, item.Value);
        }

        public void Clear()
        {
            m_dic.Clear();
            m_list.Clear();
        }

        public bool Contains(KeyValuePair<string, DatabaseEntity> item)
        {
            return m_dic.ContainsKey(item.Key);
        }

        public void CopyTo(KeyValuePair<string, DatabaseEntity>[] array, int arrayIndex)
        {
            throw new NotImplementedException();
        }

        public int Count
        {
            // Equals m_list.Count, since the add, set and remove paths update both together.
            get { return m_dic.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(KeyValuePair<string, DatabaseEntity> item)
        {
            return Remove(item.Key);
        }

        #endregion

        #region IEnumerable<KeyValuePair<string,DatabaseEntity>> Members

        IEnumerator<KeyValuePair<string, DatabaseEntity>> IEnumerable<KeyValuePair<string, DatabaseEntity>>.GetEnumerator()
        {
            throw new NotImplementedException();
        }

        #endregion

        #region IList<DatabaseEntity> Members

        public DatabaseEntity this[int index]
        {
            get
            {
                // The index is a position in insertion order; an out-of-range index throws
                // ArgumentOutOfRangeException from the List.
                return m_dic[m_list[index]];
            }
            set
            {
                // Replaces the value without changing the key's position.
                m_dic[m_list[index]] = value;
            }
        }

        public int IndexOf(DatabaseEntity item)
        {
            // This is a linear scan comparing with ==; the position comes from m_list, and -1
            // means no entry matched.
            foreach (string key in m_dic.Keys)
            {
                if ( m_dic[key] == item)
                {
                    return m_list.IndexOf(key);
                }
            }
            return -1;
        }

        public void Insert(int index, DatabaseEntity item)
        {
            throw new NotImplementedException();
        }

        public void RemoveAt(int index)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region ICollection<DatabaseEntity> Members

        public void Add(DatabaseEntity item)
        {
            // The entity's FullName is the key, so case folding and duplicate skipping both apply.
            Add(item.FullName, item);
        }


        public bool Contains(DatabaseEntity item)
        {
            throw new NotImplementedException();
        }

        public void CopyTo(DatabaseEntity[] array, int arrayIndex)
        {
            throw new NotImplementedException();
            
        }
        public bool Remove(DatabaseEntity item)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region IEnumerable<DatabaseEntity> Members

        public IEnumerator<DatabaseEntity> GetEnumerator()
        {
            return (IEnumerator<DatabaseEntity>)(m_dic.Values.GetEnumerator());
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return (IEnumerator)(m_dic.Values.GetEnumerator());

            
        }

        #endregion
    }
}
