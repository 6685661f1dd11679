/*
 * A trl with its parser, name, editable description, location, connection and disposed state.
 */
using Quest.Toad.Db;

namespace Quest.Toad.Trl
{
    public interface ITrl
    {
        ITrlParser Parser { get; }

        string Name { get; }
        string Description { get; set; }

        string Location { get; }

        IConnection Connection { get; }

        bool Disposed { get; }
    }
}
