/*
 * Orders ITrl, TableObject and ColumnObject items by Name without regard to case, through the
 * non-generic IComparer interface; each comparer casts both arguments to its one type.
 */
using System.Collections;

namespace Quest.Toad.QueryBuilder
{
    public sealed class NameCompare : IComparer
    {
        public int Compare(object x, object y)
        {
            // Arguments of another type throw InvalidCastException; a fresh
            // CaseInsensitiveComparer per call compares names under the current thread culture.
            return (new CaseInsensitiveComparer()).Compare(((Quest.Toad.Trl.ITrl)x).Name,((Quest.Toad.Trl.ITrl)y).Name);
        }
    }

    public sealed class NameCompareTableObject : IComparer
    {
        public int Compare(object x, object y)
        {
            return (new CaseInsensitiveComparer()).Compare(((Quest.Toad.ModelerDrawing.DrawingControls.TableObject)x).Name,((Quest.Toad.ModelerDrawing.DrawingControls.TableObject)y).Name);
        }
    }
    
    public sealed class NameCompareColumnObject : IComparer
    {
        public int Compare(object x, object y)
        {
            return (new CaseInsensitiveComparer()).Compare(((Quest.Toad.ModelerDrawing.DrawingControls.ColumnObject)x).Name,((Quest.Toad.ModelerDrawing.DrawingControls.ColumnObject)y).Name);
        }
    }
}
