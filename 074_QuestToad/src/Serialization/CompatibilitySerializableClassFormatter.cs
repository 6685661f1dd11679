/*
 * Serializes objects that read and write themselves. Serialization calls value.Serialize.
 * Deserialization builds a new T with its parameterless constructor and passes the compatibility
 * number to its Deserialize. GetCompatibilityVersion reports the object's own
 * CompatibilityVersion.
 */
using System;
using System.IO;

namespace Quest.Toad.Serialization
{
	public sealed class CompatibilitySerializableClassFormatter<T> : CompatibilityClassFormatter<T>
		where T : class, ICompatibilitySerializableObject, new()
	{
		protected override void ProtectedSerializeTo(T value, BinaryWriter writer)
		{
			value.Serialize(writer);
		}

		protected override T ProtectedDeserializeFrom(Int16 compatibility, BinaryReader reader)
		{
			T ret = new T();
			ret.Deserialize(compatibility, reader);
			return ret;
		}

		protected override Int16 GetCompatibilityVersion(T value)
		{
			return value.CompatibilityVersion;
		}
	}

}
