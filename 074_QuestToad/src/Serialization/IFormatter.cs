namespace Quest.Toad.Serialization
{
    /// <summary>
    /// The face every Formatter&lt;T&gt; shows without its type argument: the formatter registry keeps
    /// them under this type, and SerializableFormatterAttribute accepts only types that carry it.
    /// </summary>
    public interface IFormatter
    {
    }
}
