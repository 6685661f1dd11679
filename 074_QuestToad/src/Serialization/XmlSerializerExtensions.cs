/*
 * Extension methods that convert values to and from XML with the platform XmlSerializer, using
 * strings, files and streams. Every method takes its serializer from one lock-guarded cache, so
 * each type's serializer is built only once. The serializer is chosen by the static type T, not by
 * the runtime type of the value.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Text;
using System.IO;
using System.Xml;

namespace Quest.Toad.Serialization
{
    public static class XmlSerializerExtensions
    {
        public static string ToXml<T>(this T value)
        {
            XmlSerializer ser = GetValue(typeof(T));
            using (MemoryStream stream = new MemoryStream())
            using (XmlTextWriter writer = new XmlTextWriter(stream, new UTF8Encoding()))
            {
                ser.Serialize(writer, value);
                return (Encoding.UTF8.GetString(stream.ToArray()));
            }
        }

        public static void ToXml<T>(this T value, FileInfo file)
        {
            if (ReferenceEquals(file, null))
            {
                throw new ArgumentNullException("file");
            }

            XmlSerializer ser = GetValue(typeof(T));

            // Creating the directory first lets writes into a new folder succeed; FileMode.Create
            // overwrites any existing file.
            Directory.CreateDirectory(file.Directory.ToString());

            using (FileStream fileStream = new FileStream(file.FullName, FileMode.Create))
            {
                ser.Serialize(fileStream, value);
            }
        }

        public static void ToXml<T>(this T value, Stream stream)
        {
            XmlSerializer ser = GetValue(typeof(T));
            ser.Serialize(stream, value);
        }

        public static T FromXml<T>(this string srcString)
        {
            XmlSerializer ser = GetValue(typeof(T));
            using (StringReader str_read = new StringReader(srcString))
            using (XmlTextReader read = new XmlTextReader(str_read))
            {
                // A null resolver stops the reader from fetching external entities or DTDs while
                // parsing.
                read.XmlResolver = null;
                return ((T)ser.Deserialize(read));
            }
        }

        public static T FromXml<T>(this FileInfo sourceFile)
        {
            if (ReferenceEquals(sourceFile, null))
            {
                throw new ArgumentNullException("sourceFile");
            }

            XmlSerializer ser = GetValue(typeof(T));
            using (FileStream file_stream = new FileStream(sourceFile.FullName, FileMode.Open, FileAccess.Read))
            {
                return ((T)ser.Deserialize(file_stream));
            }
        }

        public static T FromXml<T>(this Stream source)
        {
            XmlSerializer ser = GetValue(typeof(T));
            return ((T)ser.Deserialize(source));
        }

        /// <summary>
        /// Keyed by TypeHandle; all reads and writes go through GetValue while holding a lock on
        /// this dictionary.
        /// </summary>
        private static readonly Dictionary<RuntimeTypeHandle, XmlSerializer> ms_serializers = new Dictionary<RuntimeTypeHandle, XmlSerializer>();

        /// <summary>
        /// Public so other code can reuse cached serializers. Entries are never removed, so every
        /// type requested stays cached for the life of the process.
        /// </summary>
        public static XmlSerializer GetValue(Type type)
        {
            XmlSerializer serializer;
            lock (ms_serializers)
            {
                if (!ms_serializers.TryGetValue(type.TypeHandle, out serializer))
                {
                    serializer = new XmlSerializer(type);
                    ms_serializers.Add(type.TypeHandle, serializer);
                }
            }
            return (serializer);
        }
    }

}
