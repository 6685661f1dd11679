/*
 * Two contracts for objects that write and read themselves over binary streams; one also passes a
 * short compatibility version when reading.
 */
using System.IO;

namespace Quest.Toad.Serialization
{
    public interface ICompatibilitySerializableObject
    {
        short CompatibilityVersion { get;}
        void Deserialize(short compatibility, BinaryReader reader);
        void Serialize(BinaryWriter writer);
    }
    
    public interface ISerializableObject
	{
		void Deserialize(BinaryReader reader);
		void Serialize(BinaryWriter writer);
	}
}
