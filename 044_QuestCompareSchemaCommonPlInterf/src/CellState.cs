/*
 * Per-cell comparison result; the default value is NotEqual, member zero.
 */
namespace Quest.Compare.Schema.Common.PlInterfaces
{
    public enum CellState { NotEqual, Equal, NotCompared }
}
