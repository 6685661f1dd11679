/*
 * Maps a CLR type to an object that writes single column values with BinaryWriter and reads them
 * back with BinaryReader. GetSerializer tries these in order: the built-in serializers for
 * primitives, string, DateTime and byte arrays; a shared registry; a read-write Value property
 * whose type has a built-in serializer; the Serializable attribute; IXmlSerializable; and finally
 * a registered type with the same simple name. Any result found after the built-in step is cached
 * in the registry. Most built-in serializers put a tag byte before each value: 0 for null, 1 for
 * DBNull, and 2 or more for a present value. Values must be read back in the order they were
 * written.
 */
namespace Quest.FastData
{
	using System;
	using System.Collections.Generic;
	using System.Data.SqlTypes;
	using System.IO;
	using System.Text;
    using System.Xml;
    using System.Xml.Serialization;

	#region Base Class

	/// <summary>
	/// Class to handle different data types. This class should be extended if you are to implement serialization
	/// and desearization of your own data type. Note it should be marked Serializable.
	/// </summary>
	[Serializable]
	public abstract class FastSerialize
	{
		/// <summary>
		/// De-serializertion of a value
		/// </summary>
		/// <param name="inStream">The stream to read from</param>
		/// <returns>The value</returns>
		public abstract object Deserialize(BinaryReader inStream);

		/// <summary>
		/// Serialization of a value
		/// </summary>
		/// <param name="outStream">The stream to serialize to</param>
		/// <param name="obj">the value to be serialized</param>
		/// <returns>True if serialized successfully</returns>
		public abstract bool Serialize(BinaryWriter outStream, object obj);

		/// <summary>
		/// This registry is shared by all threads. The static constructor always puts a
		/// typeof(object) entry in it, and GetSerializer stores each type it resolves past the
		/// registry check here.
		/// </summary>
		private static readonly Dictionary<Type, FastSerialize> fastSerializers = new Dictionary<Type, FastSerialize>();

		static FastSerialize()
		{
			// Because this entry exists, a later RegisterTypeSerializer(typeof(object), ...)
			// throws from Dictionary.Add. The name fallback in GetSerializer can also match it for
			// any type whose simple Name is Object.
			FastSerialize.RegisterTypeSerializer(typeof(object), new FastCantSerialize());
		}

		/// <summary>
		/// Called to determine a serializer
		/// </summary>
		private static FastSerialize ValueSerializer(Type type)
		{
			// Returns a new instance on every call and never caches it. These types are resolved
			// before the registry is consulted.
			if (type == typeof(bool))
			{
				return new FastBooleanSerialize();
			}
			if (type == typeof(byte))
			{
				return new FastByteSerialize();
			}
			if (type == typeof(sbyte))
			{
				return new FastSByteSerialize();
			}
			if (type == typeof(short))
			{
				return new FastInt16Serialize();
			}
			if (type == typeof(ushort))
			{
				return new FastUInt16Serialize();
			}
			if (type == typeof(int))
			{
				return new FastInt32Serialize();
			}
			if (type == typeof(uint))
			{
				return new FastUInt32Serialize();
			}
			if (type == typeof(long))
			{
				return new FastInt64Serialize();
			}
			if (type == typeof(ulong))
			{
				return new FastUInt64Serialize();
			}
			if (type == typeof(decimal))
			{
				return new FastDecimalSerialize();
			}
			if (type == typeof(double))
			{
				return new FastDoubleSerialize();
			}
			if (type == typeof(float))
			{
				return new FastSingleSerialize();
			}
			if (type == typeof(string))
			{
				return new FastStringSerialize();
			}
			if (type == typeof(DateTime))
			{
				return new FastDateTimeSerialize();
			}
            if (type == typeof(byte[]))
            {
                return new FastByteArraySerialize();
            }
			// Null sends GetSerializer on to its registry and reflection lookups.
			return null;
		}

        /// <summary>
        /// Allows the developer to register a serializer/deserializer for a type. 
        /// </summary>
        /// <param name="type"></param>
        /// <param name="serializer"></param>
        public static void RegisterTypeSerializer(Type type, FastSerialize serializer)
        {
			lock (fastSerializers)
			{
				// Dictionary.Add throws ArgumentException for a type already present, including
				// one that GetSerializer has already cached. Registering a built-in type such as
				// int succeeds but is never used, since GetSerializer checks ValueSerializer
				// first.
				fastSerializers.Add(type, serializer);
			}
        }
		/// <summary>
		/// Determines a serializer to use for a type
		/// </summary>
		/// <param name="type"></param>
		/// <returns>the serializer and de-serializer to use for a give type</returns>
		public static FastSerialize GetSerializer(Type type)
		{
			// Look up simple types
			FastSerialize result = ValueSerializer(type);
			if (result != null)
			{
				return result;
			}
			// The lock covers both the registry lookup and the caching write at the end, so the
			// shared dictionary is never read and written at once by several threads.
			lock (fastSerializers)
			{
				// Look up special serializer
				if (fastSerializers.ContainsKey(type))
				{
					return fastSerializers[type];
				}
			
				// Look up Value property
				System.Reflection.PropertyInfo foundProperty = type.GetProperty("Value");
				// For example, a type with a read-write Value property of type int gets a
				// FastValueSerialize wrapping the int serializer. When such a property exists but
				// its type has no built-in serializer, result stays null, the Serializable and
				// IXmlSerializable checks are skipped, and only the name fallback is left.
				if (foundProperty != null && foundProperty.CanRead && foundProperty.CanWrite)
				{
					result = ValueSerializer(foundProperty.PropertyType);
					if (result != null)
						result = new FastValueSerialize(type, foundProperty, result);
				}
				else
				{
					// Look up serializable objects
					object[] serializableObj = type.GetCustomAttributes(typeof(SerializableAttribute), false);
					// The attribute counts only when declared on the type itself, because the
					// inherit argument is false.
					if (serializableObj != null && serializableObj.Length > 0)
					{
						result = new FastSerializeSerialize();
					}
					else
					{
						// Reached only when the type lacks the Serializable attribute, so that
						// attribute takes priority when a type has both.
						foreach (Type t in type.GetInterfaces())
						{
							if (t == typeof(IXmlSerializable))
							{
								result = new FastXmlSerialize(type);
								break;
							}
						}
					}
				}
				if (result == null)
				{
					// compare type name
					foreach (KeyValuePair<Type,FastSerialize> kvp in fastSerializers)
					{
						// Compares only the simple Name and ignores the namespace, so a registered
						// type from another namespace can serve this type. The first match in
						// dictionary enumeration order is used.
						if (kvp.Key.Name.Equals(type.Name))
						{
							result = kvp.Value;
							break;
						}
					}
				}
				if (result == null)
				{
					throw new FastDataException(string.Format("Couldn't find serializer for type {0} please specify by using the FastSerializer.RegisterTypeSerializer call", type.FullName));
				}
				// Because of this cache, the reflection lookups above run once per type, and later
				// calls return at the registry check.
				fastSerializers[type] = result;
				return result;
			}
		}
	}

	#endregion

	#region Custom types

	/// <summary>
	/// Writes a string as tag 2 followed by BinaryWriter's length-prefixed string. If the text
	/// contains a surrogate that is not part of a valid pair, it writes tag 3, an Int32 byte count
	/// and the UTF-16 bytes instead.
	/// </summary>
	[Serializable]
	internal sealed class FastStringSerialize : FastSerialize
	{
		public override object Deserialize(BinaryReader inStream)
		{
			byte type = inStream.ReadByte();
			switch (type)
			{
				case 0:
					return null;
				case 1:
					return DBNull.Value;
				case 2:
					return inStream.ReadString();
				// Any tag other than 0, 1 or 2 (Serialize writes 3) is followed by an Int32 byte
				// count and UTF-16 little-endian bytes.
				default:
					int byteCount = inStream.ReadInt32();
					byte[] buffer = inStream.ReadBytes(byteCount);
					return Encoding.Unicode.GetString(buffer);
			}
		}

		public override bool Serialize(BinaryWriter outStream, object obj)
		{
			if (obj == null)
			{
				outStream.Write((byte)0);
				return true;
			}
			if (obj is DBNull)
			{
				outStream.Write((byte)1);
				return true;
			}
			string s = (string)obj;
			bool surrogate = false;
			// Each valid high/low pair is skipped as one unit. For a lone high surrogate,
			// IsSurrogate is true but IsSurrogatePair is false, so surrogate becomes true and the
			// loop stops.
			for (int i = 0; i < s.Length; i++)
			{
				if (Char.IsSurrogate(s[i]))
				{
					if (Char.IsSurrogatePair(s, i))
					{
						i++;
					}
					else
					{
						surrogate = true;
						break;
					}
				}
			}
			if (surrogate)
			{
				outStream.Write((byte)3);
				byte[] bits = Encoding.Unicode.GetBytes(s);
				outStream.Write(bits.Length);
				outStream.Write(bits);
			}
			else
			{
				outStream.Write((byte)2);
				outStream.Write(s);
			}
			return true;
		}
	}

	[Serializable]
	internal sealed class FastByteSerialize : FastSerialize
	{
		public override object Deserialize(BinaryReader inStream)
		{
			byte type = inStream.ReadByte();
			switch (type)
			{
				case 0:
					return null;
				case 1:
					return DBNull.Value;
				default:
					return inStream.ReadByte();
			}
		}

		public override bool Serialize(BinaryWriter outStream, object obj)
		{
			if (obj == null)
			{
				outStream.Write((byte)0);
				return true;
			}
			if (obj is DBNull)
			{
				outStream.Write((byte)1);
				return true;
			}
			// Writes tag 2, then the byte. The unboxing cast throws InvalidCastException unless
			// obj is a boxed byte. The other numeric serializers below unbox the same way, except
			// decimal.
			outStream.Write((byte)2);
			outStream.Write((byte)obj);
			return true;
		}
	}

	[Serializable]
	internal sealed class FastSByteSerialize : FastSerialize
	{
		public override object Deserialize(BinaryReader inStream)
		{
			byte type = inStream.ReadByte();
			switch (type)
			{
				case 0:
					return null;
				case 1:
					return DBNull.Value;
				default:
					return inStream.ReadSByte();
			}
		}

		public override bool Serialize(BinaryWriter outStream, object obj)
		{
			if (obj == null)
			{
				outStream.Write((byte)0);
				return true;
			}
			if (obj is DBNull)
			{
				outStream.Write((byte)1);
				return true;
			}
			outStream.Write((byte)2);
			outStream.Write((sbyte)obj);
			return true;
		}
	}

	[Serializable]
	internal sealed class FastInt16Serialize : FastSerialize
	{
		public override object Deserialize(BinaryReader inStream)
		{
			byte type = inStream.ReadByte();
			switch (type)
			{
				case 0:
					return null;
				case 1:
					return DBNull.Value;
				default:
					return inStream.ReadInt16();
			}
		}

		public override bool Serialize(BinaryWriter outStream, object obj)
		{
			if (obj == null)
			{
				outStream.Write((byte)0);
				return true;
			}
			if (obj is DBNull)
			{
				outStream.Write((byte)1);
				return true;
			}
			outStream.Write((byte)2);
			outStream.Write((Int16)obj);
			return true;
		}
	}

	[Serializable]
	internal sealed class FastUInt16Serialize : FastSerialize
	{
		public override object Deserialize(BinaryReader inStream)
		{
			byte type = inStream.ReadByte();
			switch (type)
			{
				case 0:
					return null;
				case 1:
					return DBNull.Value;
				default:
					return inStream.ReadUInt16();
			}
		}

		public override bool Serialize(BinaryWriter outStream, object obj)
		{
			if (obj == null)
			{
				outStream.Write((byte)0);
				return true;
			}
			if (obj is DBNull)
			{
				outStream.Write((byte)1);
				return true;
			}
			outStream.Write((byte)2);
			outStream.Write((UInt16)obj);
			return true;

		}
	}

	[Serializable]
	internal sealed class FastUInt32Serialize : FastSerialize
	{
		public override object Deserialize(BinaryReader inStream)
		{
			byte type = inStream.ReadByte();
			switch (type)
			{
				case 0:
					return null;
				case 1:
					return DBNull.Value;
				default:
					return inStream.ReadUInt32();
			}
		}

		public override bool Serialize(BinaryWriter outStream, object obj)
		{
			if (obj == null)
			{
				outStream.Write((byte)0);
				return true;
			}
			if (obj is DBNull)
			{
				outStream.Write((byte)1);
				return true;
			}
			outStream.Write((byte)2);
			outStream.Write((UInt32)obj);
			return true;
		}
	}

	[Serializable]
	internal sealed class FastInt32Serialize : FastSerialize
	{
		public override object Deserialize(BinaryReader inStream)
		{
			byte type = inStream.ReadByte();
			switch (type)
			{
				case 0:
					return null;
				case 1:
					return DBNull.Value;
				default:
					return inStream.ReadInt32();
			}
		}

		public override bool Serialize(BinaryWriter outStream, object obj)
		{
			if (obj == null)
			{
				outStream.Write((byte)0);
				return true;
			}
			if (obj is DBNull)
			{
				outStream.Write((byte)1);
				return true;
			}

			outStream.Write((byte)2);
			outStream.Write((Int32)obj);
			return true;
		}
	}

	[Serializable]
	internal sealed class FastUInt64Serialize : FastSerialize
	{
		public override object Deserialize(BinaryReader inStream)
		{
			byte type = inStream.ReadByte();
			switch (type)
			{
				case 0:
					return null;
				case 1:
					return DBNull.Value;
				default:
					return inStream.ReadUInt64();
			}
		}

		public override bool Serialize(BinaryWriter outStream, object obj)
		{
			if (obj == null)
			{
				outStream.Write((byte)0);
				return true;
			}
			if (obj is DBNull)
			{
				outStream.Write((byte)1);
				return true;
			}
			outStream.Write((byte)2);
			outStream.Write((UInt64)obj);
			return true;
		}
	}

	[Serializable]
	internal sealed class FastInt64Serialize : FastSerialize
	{
		public override object Deserialize(BinaryReader inStream)
		{
			byte type = inStream.ReadByte();
			switch (type)
			{
				case 0:
					return null;
				case 1:
					return DBNull.Value;
				default:
					return inStream.ReadInt64();
			}
		}

		public override bool Serialize(BinaryWriter outStream, object obj)
		{
			if (obj == null)
			{
				outStream.Write((byte)0);
				return true;
			}
			if (obj is DBNull)
			{
				outStream.Write((byte)1);
				return true;
			}
			outStream.Write((byte)2);
			outStream.Write((Int64)obj);
			return true;
		}
	}

	[Serializable]
	internal sealed class FastDecimalSerialize : FastSerialize
	{
		public override object Deserialize(BinaryReader inStream)
		{
			byte type = inStream.ReadByte();
			switch (type)
			{
				case 0:
					return null;
				case 1:
					return DBNull.Value;
				default:
					return inStream.ReadDecimal();
			}
		}

		public override bool Serialize(BinaryWriter outStream, object obj)
		{
			if (obj == null)
			{
				outStream.Write((byte)0);
				return true;
			}
			if (obj is DBNull)
			{
				outStream.Write((byte)1);
				return true;
			}
			outStream.Write((byte)2);
			// Converts through the value's string form, so any object whose ToString parses as a
			// decimal in the current culture is accepted. For example, an int 42 is written as 42m
			// and reads back as a decimal.
			outStream.Write(Convert.ToDecimal(obj.ToString()));
			return true;
		}
	}

	[Serializable]
	internal sealed class FastBooleanSerialize : FastSerialize
	{
		public override object Deserialize(BinaryReader inStream)
		{
			// True is tag 2 and false is tag 3. Any tag other than 0, 1 or 2 reads as false, and
			// no bytes follow the tag.
			switch (inStream.ReadByte())
			{
				case 0:
					return null;
				case 1:
					return DBNull.Value;
				case 2:
					return true;
				default:
					return false;
			}
		}

		public override bool Serialize(BinaryWriter outStream, object obj)
		{
			if (obj == null)
			{
				outStream.Write((byte)0);
				return true;
			}
			if (obj is DBNull)
			{
				outStream.Write((byte)1);
				return true;
			}
			if ((bool)obj)
			{
				outStream.Write((byte)2);
			}
			else
			{
				outStream.Write((byte)3);
			}
			return true;
		}
	}

    [Serializable]
    internal sealed class FastByteArraySerialize : FastSerialize
    {
		public override object Deserialize(BinaryReader inStream)
		{
			// The Int32 length also serves as the tag: -1 is null, -2 is DBNull, and 0 or more is
			// the byte count. An empty array writes 0 and reads back as an empty array.
			int len = inStream.ReadInt32();
			switch (len)
			{
				case -1:
					return null;
				case -2:
					return DBNull.Value;
				default:
					return inStream.ReadBytes(len);
			}
		}

		public override bool Serialize(BinaryWriter outStream, object obj)
		{
			if (obj == null)
			{
				outStream.Write(-1);
				return true;
			}
			if (obj is DBNull)
			{
				outStream.Write(-2);
				return true;
			}
			byte[] bits = (byte[])obj;
			outStream.Write(bits.Length);
			outStream.Write(bits);
			return true;
		}
	}

	[Serializable]
	internal sealed class FastDoubleSerialize : FastSerialize
	{
		public override object Deserialize(BinaryReader inStream)
		{
			byte type = inStream.ReadByte();
			switch (type)
			{
				case 0:
					return null;
				case 1:
					return DBNull.Value;
				default:
					return inStream.ReadDouble();
			}
		}

		public override bool Serialize(BinaryWriter outStream, object obj)
		{
			if (obj == null)
			{
				outStream.Write((byte)0);
				return true;
			}
			if (obj is DBNull)
			{
				outStream.Write((byte)1);
				return true;
			}
			outStream.Write((byte)2);
			outStream.Write((double)obj);
			return true;
		}
	}

	[Serializable]
	internal sealed class FastSingleSerialize : FastSerialize
	{
		public override object Deserialize(BinaryReader inStream)
		{
			byte type = inStream.ReadByte();
			switch (type)
			{
				case 0:
					return null;
				case 1:
					return DBNull.Value;
				default:
					return inStream.ReadSingle();
			}
		}

		public override bool Serialize(BinaryWriter outStream, object obj)
		{
			if (obj == null)
			{
				outStream.Write((byte)0);
				return true;
			}
			if (obj is DBNull)
			{
				outStream.Write((byte)1);
				return true;
			}
			outStream.Write((byte)2);
			outStream.Write((Single)obj);
			return true;
		}
	}

	[Serializable]
	internal sealed class FastDateTimeSerialize : FastSerialize
	{
		public override object Deserialize(BinaryReader inStream)
		{
			byte type = inStream.ReadByte();
			// Only tag 0 is special. Serialize writes tag 0 for DBNull too, so both null and
			// DBNull read back as null. Any other tag is followed by the Int64 from
			// DateTime.ToBinary.
			if (type == 0)
			{
				return null;
			}
			return DateTime.FromBinary(inStream.ReadInt64());
		}

		public override bool Serialize(BinaryWriter outStream, object obj)
		{
			if (obj == null || obj is DBNull)
			{
				outStream.Write((byte)0);
				return true;
			}
			outStream.Write((byte)1);
			// ToBinary packs the ticks together with the Kind, and FromBinary reads both back.
			outStream.Write(((DateTime)obj).ToBinary());
			return true;
		}
	}

	[Serializable]
	internal sealed class FastXmlSerialize : FastSerialize
	{
		/// <summary>
		/// Used by Deserialize for Activator.CreateInstance, which needs a public parameterless
		/// constructor. Deserialize must write this.type because its local variable named type
		/// shadows this field.
		/// </summary>
		private readonly Type type;
		private readonly XmlWriterSettings writerSettings;
		private readonly XmlReaderSettings readerSettings;

		public FastXmlSerialize(Type type)
		{
			this.type = type;

			writerSettings = new XmlWriterSettings();
			// Fragment conformance on both the writer and the reader lets the single v element be
			// written and read without a full XML document.
			writerSettings.ConformanceLevel = ConformanceLevel.Fragment;

			readerSettings = new XmlReaderSettings();
			readerSettings.ConformanceLevel = ConformanceLevel.Fragment;
		}

		public override object Deserialize(BinaryReader inStream)
		{
			int type = inStream.ReadByte();
			switch (type)
			{
				case 0:
					return null;
				case 1:
					return DBNull.Value;
				case 2:
					// Tag 2 marks an INullable whose IsNull was true. It is rebuilt from the
					// parameterless constructor alone, and no XML is read.
					return Activator.CreateInstance(this.type);
				default:
					IXmlSerializable res = (IXmlSerializable)Activator.CreateInstance(this.type);

					StringReader sr = new StringReader(inStream.ReadString());
					XmlReader xr = XmlReader.Create(sr, this.readerSettings);

					// The reader is handed over unread, so ReadXml starts before the v wrapper
					// element that Serialize writes around the payload.
					res.ReadXml(xr);
					xr.Close();
					return res;
			}
		}

		public override bool Serialize(BinaryWriter outStream, object obj)
		{
			if (obj == null)
			{
				outStream.Write((byte)0);
				return true;
			}
			if (obj is DBNull)
			{
				outStream.Write((byte)1);
				return true;
			}
			INullable inobj = obj as INullable;
			if (inobj != null && inobj.IsNull)
			{
				outStream.Write((byte)2);
				return true;
			}
			outStream.Write((byte)3);
			StringBuilder sb = new StringBuilder();
			XmlWriter xw = XmlWriter.Create(sb, this.writerSettings);
			// The wrapper gives WriteXml an open element to write into. The whole fragment is then
			// written after tag 3 as one length-prefixed string.
			xw.WriteStartElement("v");
			((IXmlSerializable)obj).WriteXml(xw);
			xw.WriteEndElement();
			xw.Close();
			outStream.Write(sb.ToString());
			return true;
		}
	}



}
#endregion
