/*
 * Adds LINQ Cast and Where for fast row collections. Cast returns the source unchanged when its
 * element type already matches, and otherwise wraps a cast sequence with the source's table. Where
 * wraps the filtered sequence and records the predicate.
 */
using System;
using System.Linq;

namespace Quest.FastData.Linq
{
    public static class EnumerableFastRowCollectionExtensions
    {
        public static EnumerableFastRowCollection<TResult> Cast<TResult>(this AEnumerableFastRowCollection source) where TResult : FastRow
        {
            // If source operand is already of the desired type, return it.
            if (source != null && source.ElementType.Equals(typeof(TResult)))
            {
                return (EnumerableFastRowCollection<TResult>)(object)source;
            }

            // The flag is true only when the source's elements are assignable to TResult and
            // TResult is a FastRow type.
            return new EnumerableFastRowCollection<TResult>(Enumerable.Cast<TResult>(source),
                typeof(TResult).IsAssignableFrom(source.ElementType) && typeof(FastRow).IsAssignableFrom(typeof(TResult)),
                source.Table
            );

        }

        public static EnumerableFastRowCollection<TRow> Where<TRow>(this EnumerableFastRowCollection<TRow> source, Func<TRow, bool> predicate)
        {
            EnumerableFastRowCollection<TRow> ret = new EnumerableFastRowCollection<TRow>(source, Enumerable.Where(source, predicate));
            ret.AddPredicate(predicate);
            return ret;
        }
    }
}
