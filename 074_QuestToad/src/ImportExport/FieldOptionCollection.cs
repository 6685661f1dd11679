using System;
using System.Collections;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.ImportExport
{
	/// <summary>
	/// Collection of FieldOptions.
	/// </summary>
	[Serializable]
	public sealed class FieldOptionCollection : CollectionBase
	{
		private String tableLocation;

		/// <summary>
		/// Initializes a new collection.
		/// </summary>
		public FieldOptionCollection()
		{
			tableLocation = String.Empty;
		}

		/// <summary>
		/// Initializes a new collection with a ITrl with Columns and the option to pass in the options.
		/// </summary>
		/// <param name="table">A table object implementing Columns.</param>
		public FieldOptionCollection(ITrl table)
		{
			// A null table throws here because Location is read directly.
			this.tableLocation = table.Location;
		}

		/// <summary>
		/// Initializes a new collection with a ITrl with Columns and the option to pass in the options.
		/// </summary>
		/// <param name="table">A table object implementing Columns.</param>
		/// <param name="options">FieldOptions</param>
		public FieldOptionCollection(ITrl table, params FieldOption[] options)
		{
			this.tableLocation = table.Location;
			foreach (FieldOption item in options)
			{
				this.Add(item);
			}
		}

		/// <summary>
		/// Adds a FieldOption to the collection.
		/// </summary>
		/// <param name="item">FieldOption to Add</param>
		/// <returns>The index of the new element</returns>
		public int Add(FieldOption item)
		{
			return ( List.Add(item) );
		}

		/// <summary>
		/// Adds a range of FieldOptions to the collection.
		/// </summary>
		/// <param name="range">Collection of FieldOptions</param>
		public void AddRange(ICollection range)
		{
			// This goes to InnerList and skips the typed List wrapper, so items are not checked to
			// be FieldOption. A non-FieldOption item makes the indexer return null and makes the
			// location lookups throw a cast error.
			InnerList.AddRange(range);
		}

		/// <summary>
		/// Inserts index a FieldOption to the collection.
		/// </summary>
		/// <param name="index">The index to insert the item at.</param>
		/// <param name="item">FieldOption to insert</param>
		public void Insert(int index, FieldOption item)
		{
			List.Insert(index, item);
		}

		/// <summary>
		/// Remove FieldOption from the collection.
		/// </summary>
		/// <param name="item"></param>
		public void Remove(FieldOption item)
		{
			List.Remove(item);
		}

		/// <summary>
		/// Checks whether the passed in FieldOption is in the collection.
		/// </summary>
		/// <param name="item">FieldOption</param>
		/// <returns>True if contains, false otherwise</returns>
		public bool Contains(FieldOption item)
		{
			return List.Contains(item);
		}

		/// <summary>
		/// Checks to see if a FieldOption with a matching location is already contained in the collection.
		/// </summary>
		/// <param name="location">Location of the FieldOption</param>
		/// <returns><c>True</c> if contains a FieldOption with a matching location, <c>false</c> otherwise.</returns>
		public bool Contains(String location)
		{
			foreach (FieldOption item in List)
			{
				// Uses ordinal, case-sensitive equality. The first match wins.
				if (item.Location == location)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Gets the index of a FieldOption with a matching location
		/// </summary>
		/// <param name="item">FieldOption that you want.</param>
		/// <returns>The index of the FieldOption with a matching location, -1 if no matches.</returns>
		public int IndexOf(FieldOption item)
		{
			return List.IndexOf(item);
		}
		
		/// <summary>
		/// Gets the index of a FieldOption with a matching location.
		/// </summary>
		/// <param name="location">Location of FieldOption that you want.</param>
		/// <returns>The index of the FieldOption with a matching location, -1 if no matches.</returns>
		public int IndexOf(String location)
		{
			// Returns the position of the first item with this location, or -1 if there is none.
			int index = 0;
			foreach (FieldOption item in List)
			{
				if (item.Location == location)
					return index;

				index++;
			}
			return -1;
		}

		/// <summary>
		/// Copies the entire collection of FieldOptions  to a one-dimensional 
		/// Array, starting at the specified index of the target array.
		/// </summary>
		public void CopyTo(FieldOption[] array, int index)
		{
			List.CopyTo(array, index);
		}

		/// <summary>
		/// Copies the collection of FieldOption to a new array of FieldOptions.
		/// </summary>
		/// <returns></returns>
		public FieldOption[] ToArray()
		{
			// Count is read before copying, so the array always matches the current size.
			FieldOption[] array = new FieldOption[Count];
			CopyTo(array, 0);
			return array;
		}

		/// <summary>
		/// Simply the full name given at design time, fully qualified identifier.
		/// </summary>
		public String TableLocation
		{
			get { return tableLocation; }
			set { tableLocation = value; }
		}

		/// <summary>
		/// An array of field Options.
		/// </summary>
		public FieldOption this[int index]
		{
			get { return this.List[index] as FieldOption; }
		}

		/// <summary>
		/// An array of field Options.
		/// </summary>
		public FieldOption this[String location]
		{
			get 
			{
				foreach (FieldOption item in List)
				{
					if (item.Location == location)
						return item;
				}

				// Unlike this[int], a missing location throws instead of returning null.
				throw new IndexOutOfRangeException(Global.GetString(typeof(FieldOptionCollection), "Column location {0} not found", location));
			}
		}
	}
}
