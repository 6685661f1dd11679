/*
 * A column description that adds nullability, primary key, default value, read-only state and
 * categories to a data type.
 */
namespace Quest.Toad.Trl
{
    public interface ITrlColumn : ITrlDatatype
    {
        bool AllowNulls { get; }
        bool PrimaryKey { get; }
        object DefaultValue { get; }
        bool ReadOnly { get; }
        string[] Categories { get; }
    }
}
