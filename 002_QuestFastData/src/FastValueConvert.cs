/*
 * Value serializers built on FastSerialize that write through a BinaryWriter and read through a
 * BinaryReader. FastValueSerialize adapts a type by passing one property's value through another
 * serializer. FastSerializeSerialize writes a one-byte tag and, for ordinary values, a
 * BinaryFormatter payload. FastCantSerialize writes nothing and accepts only null and DBNull.
 */
using System;
using System.Reflection;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Data.SqlTypes;

namespace Quest.FastData {
    [Serializable]
    internal sealed class FastValueSerialize : FastSerialize {
        readonly Type originalType;
        readonly PropertyInfo propertyInfo;
        readonly FastSerialize realSerializer;
     
        public FastValueSerialize(Type type, PropertyInfo propertyInfo, FastSerialize realSerializer) {
            this.originalType = type;
            this.propertyInfo = propertyInfo;
            this.realSerializer = realSerializer;
        }

        /// <summary>
        /// Rebuilds the original type with its parameterless constructor and sets the property to
        /// the value read; null and DBNull pass through without creating an instance.
        /// </summary>
        private object ConvertFromSerializable(object input) {
            if(input != null) {
                if(input is DBNull) return input;
                object ret = Activator.CreateInstance(originalType);
                propertyInfo.SetValue(ret, input, null);
                return ret;
            }
            return null;
        }

        /// <summary>
        /// An INullable whose IsNull is true is written as null, so the property getter is not
        /// called and the value reads back as null.
        /// </summary>
        private object ConvertToSerializable(object input) {
            if(input != null) {
                if(input is DBNull) return DBNull.Value;
                INullable nullable = input as INullable;
                if(nullable != null && nullable.IsNull) {
                    return null;
                }
                return propertyInfo.GetValue(input, null);
            }
            return null;
        }


        public override object Deserialize(BinaryReader inStream) {
            return ConvertFromSerializable(realSerializer.Deserialize(inStream));
        }

        public override bool Serialize(BinaryWriter outStream, object obj) {
            return realSerializer.Serialize(outStream, ConvertToSerializable(obj));
        }
    }

    [Serializable]
    internal sealed class FastSerializeSerialize : FastSerialize {
        [NonSerialized]
        BinaryFormatter formatter;

        public FastSerializeSerialize() {
            formatter = new BinaryFormatter { Binder = new FastDataBinder() };
        }

        /// <summary>
        /// The formatter is not saved with the serializer, so a loaded one makes its own.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context) {
            formatter = new BinaryFormatter { Binder = new FastDataBinder() };
        }
     
        /// <summary>
        /// Tag 0 gives null and tag 1 gives DBNull; any other tag hands the base stream, positioned
        /// just after the tag, to the formatter.
        /// </summary>
        public override object Deserialize(BinaryReader inStream) {
            int tag = inStream.ReadByte();
            switch(tag) {
                case 0: 
                    return null;
                case 1: 
                    return DBNull.Value;
                default:
                    return formatter.Deserialize(inStream.BaseStream);
            }
        }

        /// <summary>
        /// Always returns true; the formatter writes straight to the base stream after the tag
        /// byte.
        /// </summary>
        public override bool Serialize(BinaryWriter outStream, object obj) {
            if(obj == null) {
                outStream.Write((byte)0);
            } else if(obj is DBNull) {
                outStream.Write((byte)1);
            } else {
                outStream.Write((byte)2);
                formatter.Serialize(outStream.BaseStream, obj);
            }
            return true;
        }

    }

    /// <summary>
    /// Serialize writes nothing: it returns true for null or DBNull and false for any other value.
    /// Deserialize reads nothing and always returns DBNull.
    /// </summary>
    public sealed class FastCantSerialize : FastSerialize {
        public override object Deserialize(BinaryReader inStream) {
            return DBNull.Value;
        }

        public override bool Serialize(BinaryWriter outStream,object obj) {
            if(obj == null || obj is DBNull) return true;
            return false;
        }
    }

}
