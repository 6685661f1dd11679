/*
 * Values are powers of two, so they combine bitwise: Key|Compared is 18.
 */
namespace Quest.Compare.Schema.Common.PlInterfaces
{
    public enum ColumnStatus {
        None = 0,
        Sync = 1,
        Key = 2,
        Source = 4,
        Target = 8,
        Compared = 16
    };
}
