/*
 * Contract for objects that read and write themselves over binary streams.
 */
using System.IO;

namespace Quest.Toad.Serialization
{
    public interface ISupportSerializationObject
    {
        void Deserialize(BinaryReader reader);
        void Serialize(BinaryWriter writer);
    }
}
