using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Reflection;
using Quest.Toad.Serialization.Declaration;

namespace Quest.Toad.Serialization
{
    /// <summary>
    /// Hands out one formatter per type, made on first use and kept. A type's own
    /// SerializableFormatterAttribute wins; then the declared formatters of the simple types; then
    /// one-rank arrays, key-value pairs, objects that serialize themselves and collections, each
    /// with the formatters of their parts; anything else goes through the BinaryFormatter.
    /// </summary>
    public static class Formatters
    {
        private static readonly Dictionary<Type, IFormatter> ms_formatters = new Dictionary<Type, IFormatter>
            {
                { typeof(bool), BooleanFormatter.Instance },
                { typeof(char), CharFormatter.Instance },
                { typeof(decimal), DecimalFormatter.Instance },
                { typeof(double), DoubleFormatter.Instance },
                { typeof(Guid), GuidFormatter.Instance },
                { typeof(long), Int64Formatter.Instance },
                { typeof(ushort), UInt16Formatter.Instance },
                { typeof(ulong), UInt64Formatter.Instance },
                { typeof(SqlDecimal), SqlDecimalFormatter.Instance },
                { typeof(object), ObjectFormatter.Instance },
            };

        public static Formatter<T> GetFormatter<T>()
        {
            Type type = typeof(T);
            lock (ms_formatters)
            {
                IFormatter formatter;
                if (!ms_formatters.TryGetValue(type, out formatter))
                {
                    formatter = CreateFormatter(type);
                    ms_formatters[type] = formatter;
                }
                return (Formatter<T>)formatter;
            }
        }

        private static IFormatter CreateFormatter(Type type)
        {
            var attribute = (SerializableFormatterAttribute)Attribute.GetCustomAttribute(type, typeof(SerializableFormatterAttribute), false);
            if (attribute != null)
                return CreateInstance(attribute.Type);

            if (type.IsArray && type.GetArrayRank() == 1)
                return CreateInstance(typeof(AutoOneRankArrayFormatter<>).MakeGenericType(type.GetElementType()));

            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(KeyValuePair<,>))
                return CreateInstance(typeof(KeyValuePairFormatter<,>).MakeGenericType(type.GetGenericArguments()));

            // The formatters below make the value with its parameterless constructor.
            bool creatable = type.IsValueType || (!type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null);

            if (creatable && type.IsClass && typeof(ICompatibilitySerializableObject).IsAssignableFrom(type))
                return CreateInstance(typeof(CompatibilitySerializableClassFormatter<>).MakeGenericType(type));

            if (creatable && typeof(ISerializableObject).IsAssignableFrom(type))
                return CreateInstance((type.IsValueType ? typeof(SerializationFormatter<>) : typeof(ClassSerializationFormatter<>)).MakeGenericType(type));

            if (creatable && type.IsClass)
            {
                foreach (Type interfaceType in type.GetInterfaces())
                {
                    if (interfaceType.IsGenericType && interfaceType.GetGenericTypeDefinition() == typeof(ICollection<>))
                        return CreateInstance(typeof(AutoCollectionFormatter<,>).MakeGenericType(type, interfaceType.GetGenericArguments()[0]));
                }
            }

            return CreateInstance(typeof(BinarySerializationFormatter<>).MakeGenericType(type));
        }

        /// <summary>
        /// A formatter with a public static Instance is a singleton; any other is made with its
        /// parameterless constructor.
        /// </summary>
        private static IFormatter CreateInstance(Type formatterType)
        {
            FieldInfo instance = formatterType.GetField("Instance", BindingFlags.Public | BindingFlags.Static);
            if (instance != null)
                return (IFormatter)instance.GetValue(null);
            return (IFormatter)Activator.CreateInstance(formatterType, true);
        }
    }
}
