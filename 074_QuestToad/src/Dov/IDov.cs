/*
 * Exposes the Trl behind a view and a method to release its locks.
 */
using Quest.Toad.Trl;

namespace Quest.Toad.Dov
{
    public interface IDov
    {
        ITrl Trl
        {
            get;
        }

        void ReleaseLocks();
    }
}
