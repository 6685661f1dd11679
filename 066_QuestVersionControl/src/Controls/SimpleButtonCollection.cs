using System;
using System.Collections;
using System.ComponentModel;
using DevExpress.XtraEditors;

namespace Quest.VersionControl.Controls {

	/// <summary>
	/// Simple collection of simple buttons
	/// </summary>
	public sealed class SimpleButtonCollection : CollectionBase {
		/// <summary>
		/// This is raised before the list changes, so handlers still see the old contents.
		/// </summary>
		public event CollectionChangeEventHandler CollectionUpdated;

		#region IList methods
		/// <summary>
		/// Add an item to the list
		/// </summary>
		/// <param name="item">Item to add.</param>
		public int Add(SimpleButton item) {
			if(CollectionUpdated != null)
				CollectionUpdated(this, new CollectionChangeEventArgs(CollectionChangeAction.Add, item));
			// Returns the index of the new button.
			return List.Add(item);
		}    
		
		/// <summary>
		/// Inserts the object into the list at the specified position.
		/// </summary>
		/// <param name="index">Position in list, where the reference should be inserted.</param>
		/// <param name="item">Item to add.</param>
		public void Insert(int index, SimpleButton item) {
			if(CollectionUpdated != null)
				CollectionUpdated(this, new CollectionChangeEventArgs(CollectionChangeAction.Add, item));
			List.Insert(index, item);
		}   
		
		/// <summary>
		/// Delete an item from the list.
		/// </summary>
		/// <param name="item">Item to remove.</param>
		public void Remove(SimpleButton item) {
			if(CollectionUpdated != null)
				CollectionUpdated(this, new CollectionChangeEventArgs(CollectionChangeAction.Remove, item));
			List.Remove(item);
		}
		
		/// <summary>
		/// Clears the collection.
		/// </summary>
		public new void Clear() {
			if(CollectionUpdated != null)
				CollectionUpdated(this, new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null));
			List.Clear();
		}
		
		/// <summary>
		/// Checks for the item in the collection.
		/// </summary>
		/// <param name="item">Type of item to search for.</param>
		public bool Contains(SimpleButton item) {
			return List.Contains(item);
		}
		
		/// <summary>
		/// Finds the index value for a specific item in the list.
		/// </summary>
		/// <param name="item">Item to search for.</param>
		public int IndexOf(SimpleButton item) {
			return List.IndexOf(item);
		}
		
		/// <summary>
		/// CopyTo method.
		/// </summary>
		/// <param name="array">Item to copy.</param>
		/// <param name="index">Position in list to copy.</param>
		public void CopyTo(SimpleButton[] array, int index) {
			List.CopyTo(array, index);
		}
		#endregion
		
		/// <summary>
		/// Accessor for item in collection.
		/// </summary>
		public SimpleButton this[int index] {
			get {
				return (SimpleButton)List[index];
			}    
		}
	}
}
