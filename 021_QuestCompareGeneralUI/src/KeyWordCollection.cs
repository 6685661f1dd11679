/*
 * A case-insensitive keyword table keyed by the upper-cased word, with two extra items, for
 * strings and remarks, kept outside the table. Lookups, removals and Contains all upper-case their
 * argument, so "select" and "SELECT" reach the same entry.
 */
using System;
using System.Collections;
using System.Drawing;
namespace Quest.Compare.General.UI
{
    public class KeyWordCollection : ICollection
    {
        private Hashtable m_ht = new Hashtable();
        /// <summary>
        /// These two items are never stored in the table, so Count, enumeration and lookups by word
        /// never include them.
        /// </summary>
        private KeyWordItem m_strings = new KeyWordItem("#");
        private KeyWordItem m_remarks = new KeyWordItem("#");

        public KeyWordCollection()
        {
            m_strings.ForeColor = Color.Red;
            m_remarks.ForeColor = Color.Teal;
        }
        public KeyWordItem this[String word]
        {
            get
            {
                // Hashtable returns null for a missing key, so an unknown word yields null rather
                // than throwing. A null word throws on ToUpper.
                return (KeyWordItem)m_ht[word.ToUpper()];
            }
        }
        public KeyWordItem StringsItem
        {
            get { return m_strings; }
        }
        public KeyWordItem RemarksItem
        {
            get { return m_remarks; }
        }

        public void Add(KeyWordItem item)
        {
            // A duplicate differing only in case, such as "Go" after "GO", is rejected here.
            if (m_ht.ContainsKey(item.Word.ToUpper()))
                throw new ArgumentException("This object '" + item.Word + "' exists in collection. Please, check the XML file");
            m_ht.Add(item.Word.ToUpper(), item);
        }
        public void Remove(KeyWordItem item)
        {
            m_ht.Remove(item.Word.ToUpper());
        }
        public void Remove(String word)
        {
            m_ht.Remove(word.ToUpper());
        }
        public bool Contains(String Word)
        {
            return m_ht.ContainsKey(Word.ToUpper());
        }
        #region ICollection methods

        public bool IsSynchronized
        {
            get  {  return false;   }
        }

        public int Count
        {
            get { return m_ht.Count;}
        }

        public void CopyTo(Array array,Int32 index)
        {
            m_ht.CopyTo(array,index);
        }

        public object SyncRoot
        {
            get { return m_ht.SyncRoot; }
        }

        #endregion
        /// <summary>
        /// The table's enumerator yields DictionaryEntry pairs, not KeyWordItem, and CopyTo copies
        /// the same pairs.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return m_ht.GetEnumerator();
        }
    }
}
