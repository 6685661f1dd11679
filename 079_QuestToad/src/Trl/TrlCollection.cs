using System.Collections.Specialized;
using System.Collections.Generic;
using System;

namespace Quest.Toad.Trl
{
	/// <summary>
	/// Implementation <see cref="ITrlList"/> interface.
	/// </summary>
	/// <remarks>Implementand Trl by <see cref="List{ITrl}"/>.</remarks>
	public sealed class TrlCollection
		: List<ITrl>, ITrlList
	{
		/// <summary>
		/// Default constructor.
		/// </summary>
		public TrlCollection() {
			
		}
		/// <summary>
		/// Constructor plus by <see cref="ITrl"/>
		/// </summary>
		/// <param name="trls"><see cref="ITrl"/> items, which will be put into the collection.</param>
		public TrlCollection(params ITrl[] trls) {
			foreach (ITrl trl in trls) {
				this.Add(trl);
			}
		}

		/// <summary>
		/// These lookups scan the list and use the first item whose Location matches exactly and
		/// with case sensitivity.
		/// </summary>
		public bool Contains(string location) {
			foreach (ITrl trl in this) {
				if (trl.Location == location) return true;
			}
			return false;
		}

		public int IndexOf(string location) {
			int index = 0;
			foreach (ITrl trl in this) {
				if (trl.Location == location) return index;
				index++;
			}
			return -1;
		}

		/// <summary>
		/// Returns collection of locations. Really hard operation, because this command always browse full collection.
		/// </summary>
		public StringCollection GetListLocation() {
			StringCollection strings = new StringCollection();
			foreach (ITrl trl in this) {
				strings.Add(trl.Location);
			}
			return strings;
		}

		public ITrl this[string location] {
			get {
				foreach (ITrl trl in this) {
					if (trl.Location == location) return trl;
				}
				// Unlike Contains and IndexOf, the indexer throws when no item matches.
				throw new IndexOutOfRangeException(String.Format("TRL {0} not found", location));
			}
		}

		/// <summary>
		/// Return this object.
		/// </summary>
		public TrlCollection GetTrls() {
			return this;
		}
	}
}
