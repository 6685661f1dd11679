/*
 * Parsed parts of a trl string: base, type, schema, object and extra segments, plus scheme, host
 * and port, path, and the full Trl.
 */
namespace Quest.Toad.Trl
{
    /// <summary>
    /// Trl Parser for metadata.
    /// </summary>
    public interface ITrlParser
    {
        string BaseTrl { get; }
        string Type { get; }
        string Schema { get; }
        string DatabaseObject { get; }
        string[] Extra { get; }

        string Scheme { get; }
        string HostPort { get; }
        string Path { get; }

        string Trl { get; }
    }
}
