using System;
using System.IO;
using System.IO.Packaging;
using System.Net.Mime;
using System.Xml.Serialization;

using Quest.Toad.Serialization;

namespace Quest.Toad.Packaging
{
    /// <summary>
    /// Reads and writes the parts of an Open Packaging file: as text through a caller's serializer,
    /// as XML through the XmlSerializer, or as binary through the type's Formatter. Writing a part
    /// replaces one of the same name.
    /// </summary>
    public static class PackageHelper
    {
        /// <summary>
        /// Where a part lives in the package, its content type and how it is compressed.
        /// </summary>
        public sealed class PackagePartDescriptor
        {
            public PackagePartDescriptor(Uri uri, string contentType, CompressionOption compression)
            {
                Uri = uri;
                ContentType = contentType;
                Compression = compression;
            }

            public Uri Uri { get; private set; }
            public string ContentType { get; private set; }
            public CompressionOption Compression { get; private set; }
        }

        private const string XmlContentType = MediaTypeNames.Text.Xml;
        private const string BinaryContentType = MediaTypeNames.Application.Octet;

        public static void WritePart<T>(Package package, PackagePartDescriptor descriptor, T value, Action<Stream, T> serializer)
        {
            if (package.PartExists(descriptor.Uri))
            {
                package.DeletePart(descriptor.Uri);
            }
            PackagePart part = package.CreatePart(descriptor.Uri, descriptor.ContentType, descriptor.Compression);
            using (Stream stream = part.GetStream(FileMode.Create, FileAccess.Write))
            {
                serializer(stream, value);
            }
        }

        /// <summary>
        /// A part the package lacks throws InvalidOperationException.
        /// </summary>
        public static T ReadPart<T>(Package package, Uri uri, Func<Stream, T> deserializer)
        {
            PackagePart part = package.GetPart(uri);
            using (Stream stream = part.GetStream(FileMode.Open, FileAccess.Read))
            {
                return deserializer(stream);
            }
        }

        public static void WriteXmlPart<T>(Package package, Uri uri, T value)
        {
            WritePart(package, new PackagePartDescriptor(uri, XmlContentType, CompressionOption.Normal), value,
                      (stream, v) => new XmlSerializer(typeof(T)).Serialize(stream, v));
        }

        public static T ReadXmlPart<T>(Package package, Uri uri)
        {
            return ReadPart(package, uri, stream => (T)new XmlSerializer(typeof(T)).Deserialize(stream));
        }

        public static void WriteFormatterBinaryPart<T>(Package package, Uri uri, T value)
        {
            WritePart(package, new PackagePartDescriptor(uri, BinaryContentType, CompressionOption.Normal), value,
                      (stream, v) =>
                          {
                              var writer = new BinaryWriter(stream);
                              Formatters.GetFormatter<T>().SerializeTo(v, writer);
                              writer.Flush();
                          });
        }

        public static T ReadFormatterBinaryPart<T>(Package package, Uri uri)
        {
            return ReadPart(package, uri, stream => Formatters.GetFormatter<T>().DeserializeFrom(stream));
        }
    }
}
