using System;
using System.Linq;
using System.Collections.Generic;
using Quest.FastData.Linq;

namespace Quest.FastData
{
	public static class FastTableExtensions
	{
		public static EnumerableFastRowCollection<FastRow> AsEnumerable(this FastTable source) {
			if (source == null) {
				throw new ArgumentNullException("source");
			}

			return new EnumerableFastRowCollection<FastRow>(source);
		}

		/// <summary>
		/// Copy all rows from IEnumerable{T} to new FastTable
		/// </summary>
		/// <exception cref="System.ArgumentNullException"><paramref name="source"/> is null.</exception>
		/// <typeparam name="T">FastRow derived</typeparam>
		/// <param name="source">the source sequence</param>
		/// <remarks>
		/// This operator uses immediate execution, but has deferred
		/// argument checking.
		/// </remarks>
		public static FastTable CopyToFastTable<T>(this IEnumerable<T> source)
			where T: FastRow
		{
			if (source == null)
				throw new ArgumentNullException("source");

			return LoadTableFromEnumerable<T>(source);
		}
		/// <summary>
		/// Copy rows matching the filter from IEnumerable{T} to new FastTable
		/// </summary>
		/// <exception cref="System.ArgumentNullException"><paramref name="source"/> is null.</exception>
		/// <typeparam name="T">FastRow derived</typeparam>
		/// <param name="source">the source sequence</param>
		/// <param name="filterPredicate">The filter that selects rows to copy, or null to copy all rows.</param>
		/// <remarks>
		/// This operator uses immediate execution, but has deferred
		/// argument checking. 
		/// </remarks>
		public static FastTable CopyToFastTable<T>(this IEnumerable<T> source, Func<T, bool> filterPredicate)
			where T: FastRow
		{
			if (source == null)
				throw new ArgumentNullException("source");

			return LoadTableFromEnumerable<T>(source, filterPredicate);
		}

		#region Helpers
		/// <summary>
		/// Create new FastTable and load data from IEnumerable{T} source
		/// </summary>
		/// <typeparam name="T">FastRow derived</typeparam>
		/// <returns>New FastTable object</returns>
		static FastTable LoadTableFromEnumerable<T>(IEnumerable<T> source)
			where T: FastRow
		{
			return LoadTableFromEnumerable<T>(source, null);
		}
		/// <summary>
		/// Create new FastTable from IEnumerable{T} source and filter it
		/// </summary>
		/// <typeparam name="T">FastRow derived</typeparam>
		/// <returns>New FastTable object</returns>
		static FastTable LoadTableFromEnumerable<T>(IEnumerable<T> source, Func<T, bool> filterPredicate)
			where T: FastRow
		{
			// The schema is taken from the first element's table, so all rows must share that
			// column layout. An empty source and a null first element throw; later null elements
			// are skipped.
			FastTable destination = null;
			using (var iterator = source.GetEnumerator()) {
				if (!iterator.MoveNext() && (destination == null))
					throw new InvalidOperationException("Empty FastRow source");

				T current = iterator.Current;
				if (current == null)
					throw new InvalidOperationException("FastRow can't be null");

				destination = new FastTable { ConvertAdded = false };
				foreach (FastColumn column in current.Table.Columns) {
					destination.Columns.Add(new FastColumn(column));
				}
				// EndLoadData runs in finally, so the table leaves load mode even when a row
				// throws.
				destination.BeginLoadData();   
				try {
					do {
						current = iterator.Current;
						if (current != null) {
							// The filter is applied after the schema is taken, so the result keeps
							// its columns even when no row passes.
							if ((filterPredicate == null) || filterPredicate(current)) {
								object[] values = null;
								// Deleted rows throw instead of being skipped, so the copy fails
								// part-way through.
								switch (current.RowState) {
									case FastRowState.Current:
									case FastRowState.Modified:
									case FastRowState.Added:
										values = current.ItemArray;
										break;
									case FastRowState.Deleted:
										throw new InvalidOperationException("Ñan't load deleted row");
									default:
										throw new ArgumentOutOfRangeException("FastRowState", String.Format("invalid value: {0}", current.RowState));
								}
								destination.AddRowAccepted(values);
							}
						}
					} while (iterator.MoveNext());
				} finally {	
					destination.EndLoadData();
				}
			}

			return destination;
		}
		#endregion
	}
}
