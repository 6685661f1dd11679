/*
 * Keeps a list of FastRelation objects and keeps each child table's indexes in step with it.
 * Adding or inserting a relation asks its ChildTable to add an index on every child column, and
 * removing or clearing asks it to remove them. Positional assignment is refused, so only Add,
 * Insert, Remove, RemoveAt and Clear change the list.
 */
namespace Quest.FastData
{
	using System.Collections;
	using System.Collections.Generic;

	public sealed class FastRelationCollection : IList<FastRelation>
	{
		private List<FastRelation> list = new List<FastRelation>();

		#region Private Methods

		/// <summary>
		/// Called to tell each column in the relation that it will have a parent.
		/// </summary>
		/// <param name="item"></param>
		private void RegisterRelation(FastRelation item)
		{
			// Makes one AddIndex call per child column, so a relation with two child columns adds
			// two indexes to its child table.
			foreach (FastColumn fc in item.ChildColumns)
			{
				item.ChildTable.AddIndex(fc);
			}
		}

		private void UnregisterRelation(FastRelation item)
		{
			foreach (FastColumn fc in item.ChildColumns)
			{
				item.ChildTable.RemoveIndex(fc);
			}
        }

		#endregion

        /// <summary>
        /// Returns if the collection contains a Relation by its Name property.
        /// </summary>
        public bool Contains(string name)
        {
            // This is a linear scan with case-sensitive string equality, so duplicate names are
            // not detected.
            foreach (FastRelation rel in list)
            {
                if (rel.Name == name)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns a Relation from its Name property.  Access is case sensitive.
        /// </summary>
        /// <param name="name">FastRelation.Name</param>
        /// <returns></returns>
        public FastRelation this[string name]
        {
            get
            {
                foreach (FastRelation rel in list)
                {
                    if (rel.Name == name)
                    {
                        return rel;
                    }
                }
                // A missing name throws FastDataException instead of returning null, so call
                // Contains(string) first when the name may be absent.
                throw new FastDataException(string.Format("Doesn't contain relation {0}", name));
            }
        }


		#region IList<FastRelation> Members

		public int IndexOf(FastRelation item)
		{
			return list.IndexOf(item);
		}

		public void Insert(int index, FastRelation item)
		{
			list.Insert(index, item);
			RegisterRelation(item);
		}

		public void RemoveAt(int index)
		{
			// The relation is read before removal so its indexes can still be unregistered once
			// the list no longer holds it.
			FastRelation relation = list[index];
			list.RemoveAt(index);
			UnregisterRelation(relation);
		}


		FastRelation IList<FastRelation>.this[int index]
		{
			get
			{
				return list[index];
			}
			set
			{
				// Assigning through the IList interface always throws NotSupportedException.
				throw new System.NotSupportedException();
			}
		}
		public FastRelation this[int index]
		{
			get
			{
				return list[index];
			}
		}
		#endregion
		#region ICollection<FastRelation> Members

		public void Add(FastRelation item)
		{
			list.Add(item);
			RegisterRelation(item);
		}

		public void Clear()
		{
			foreach (FastRelation relation in list)
			{
				this.UnregisterRelation(relation);
			}
			list.Clear();
		}

		public bool Contains(FastRelation item)
		{
			return list.Contains(item);
		}

		public void CopyTo(FastRelation[] array, int arrayIndex)
		{
			list.CopyTo(array, arrayIndex);
		}
	
		public bool Remove(FastRelation item)
		{
			// Indexes are unregistered only when the relation was actually in the list, so
			// removing an absent relation leaves child table indexes untouched.
			if (list.Remove(item))
			{
				UnregisterRelation(item);
				return true;
			}
			return false; //No relation to unregister
		}

		public int Count
		{
			get
			{
				return list.Count;
			}
		}


		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}
		#endregion
		#region IEnumerable<FastRelation> Members

		public IEnumerator<FastRelation> GetEnumerator()
		{
			return list.GetEnumerator();
		}

		#endregion
		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return list.GetEnumerator();
		}

		#endregion
	}
}
