/*
 * Thin subclass of the cached storage base for collection types that are classes with a
 * parameterless constructor; it adds no members of its own.
 */
using System.Collections.Generic;

namespace Quest.Toad.Serialization.Storage
{
    public class StandardFormatterStorageBase<TCollection,TItem> : CachedStorageBase<TCollection,TItem> 
        where TCollection : class, ICollection<TItem>, new()
    {
        #region Constructor

        public StandardFormatterStorageBase()
		{
		}

		/// <summary>
		/// Passes the given storage on to the base constructor.
		/// </summary>
		public StandardFormatterStorageBase(CachedStorageBase<TCollection,TItem> original): base(original)
		{
		}
        #endregion
    }
}
