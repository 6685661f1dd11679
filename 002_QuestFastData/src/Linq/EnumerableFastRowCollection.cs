/*
 * Wraps a sequence of rows for LINQ queries over a FastTable and collects predicates that carry
 * over whenever a new collection is built from an existing one. The table is kept only when the
 * element type is FastRow or derives from it, so projected collections report no table.
 * Enumeration hands back the wrapped sequence as it stands.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Quest.FastData.Linq
{
	/// <summary>
	/// Набор строк <see cref="FastTable"/> для запросов <see cref="System.Linq"/>: отложенное перечисление с запомненными условиями
	/// </summary>
	public class EnumerableFastRowCollection<TRow> : AEnumerableFastRowCollection, IEnumerable<TRow>, IEnumerable
	{
		private readonly FastTable table;
		private readonly IEnumerable<TRow> enumerableRows;
		private readonly List<Func<TRow, bool>> listOfPredicates;

		internal override Type ElementType { get { return typeof(TRow); } }
		internal override FastTable Table { get { return table; } }

		/// <summary>
		/// Cast is deferred, so a TRow the rows don't convert to fails only when the collection is
		/// enumerated, with an InvalidCastException.
		/// </summary>
		internal EnumerableFastRowCollection(FastTable table)
			: this(table.Rows.Cast<TRow>(), typeof(FastRow).IsAssignableFrom(typeof(TRow)), table)
		{
		}

		internal EnumerableFastRowCollection(IEnumerable<TRow> enumerableRows, bool isFastRowType, FastTable table)
		{
			this.enumerableRows = enumerableRows;
			// With any other element type, Table returns null.
			this.table = isFastRowType ? table : null;
			listOfPredicates = new List<Func<TRow, bool>>();
		}

		/// <summary>
		/// The predicate list is copied rather than shared, so predicates added later to either
		/// collection stay out of the other.
		/// </summary>
		internal EnumerableFastRowCollection(EnumerableFastRowCollection<TRow> source, IEnumerable<TRow> enumerableRows)
			: this(enumerableRows, source.table != null, source.table)
		{
			listOfPredicates.AddRange(source.listOfPredicates);
		}

		internal void AddPredicate(Func<TRow, bool> pred)
		{
			listOfPredicates.Add(pred);
		}

		public IEnumerator<TRow> GetEnumerator()
		{
			return enumerableRows.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
