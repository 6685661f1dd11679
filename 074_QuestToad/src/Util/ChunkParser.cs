/*
 * Declares ChunkParser with only a private constructor, blocking outside instantiation.
 */
namespace Quest.Toad.Util
{
    public sealed class ChunkParser
    {
        private ChunkParser()
        {
        }
    }
}
