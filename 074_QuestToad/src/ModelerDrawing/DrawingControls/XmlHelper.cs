/*
 * Stores each value as a child element named after it and holding text: integers in invariant
 * culture, booleans as lowercase words, enums by name, and images as base64 PNG. Readers take the
 * first child element with that name and treat a missing element as empty text, which each typed
 * reader turns into its own default.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Xml;

namespace Quest.Toad.ModelerDrawing.DrawingControls
{
	/// <summary>
	/// Reads and writes diagram values as child elements of a node: one element per value, named
	/// after it, holding the value as invariant text (images as base64 PNG).
	/// </summary>
	internal static class XmlHelper
	{
		public static XmlElement AddElement(XmlElement node, string name)
		{
			// The node must belong to a document, whose CreateElement makes the child.
			XmlElement element = node.OwnerDocument.CreateElement(name);
			node.AppendChild(element);
			return element;
		}

		public static bool TestXmlElement(XmlElement node, string name)
		{
			// Looks at direct child elements only.
			return node[name] != null;
		}

		public static void WriteString(XmlElement node, string name, string value)
		{
			// Null is written as empty text, so it reads back as empty, not null.
			AddElement(node, name).InnerText = value ?? string.Empty;
		}

		/// <summary>
		/// A missing element reads as empty text.
		/// </summary>
		public static string ReadString(XmlElement node, string name)
		{
			XmlElement element = node[name];
			return element == null ? string.Empty : element.InnerText;
		}

		public static void WriteGuid(XmlElement node, string name, Guid value)
		{
			WriteString(node, name, value.ToString());
		}

		public static Guid ReadGuid(XmlElement node, string name)
		{
			string text = ReadString(node, name);
			// A missing element gives Guid.Empty; text that is not a GUID throws.
			return text.Length == 0 ? Guid.Empty : new Guid(text);
		}

		public static void WriteInt32(XmlElement node, string name, int value)
		{
			WriteString(node, name, value.ToString(CultureInfo.InvariantCulture));
		}

		public static int ReadInt32(XmlElement node, string name)
		{
			string text = ReadString(node, name);
			// A missing element gives 0; text that is not an invariant integer throws.
			return text.Length == 0 ? 0 : int.Parse(text, CultureInfo.InvariantCulture);
		}

		public static void WriteBool(XmlElement node, string name, bool value)
		{
			WriteString(node, name, value ? "true" : "false");
		}

		public static bool ReadBool(XmlElement node, string name)
		{
			// Only the exact text "true" reads as true; "True" or a missing element reads as
			// false.
			return ReadString(node, name) == "true";
		}

		public static void WriteEnum(XmlElement node, string name, object value)
		{
			// Enum values are written by name, or as the number when no name matches.
			WriteString(node, name, value.ToString());
		}

		/// <summary>
		/// A missing element reads as the enum's zero value.
		/// </summary>
		public static object ReadEnum(XmlElement node, string name, Type enumType)
		{
			string text = ReadString(node, name);
			// Enum.Parse accepts either the name or the number, and it compares names
			// case-sensitively.
			return text.Length == 0 ? Enum.ToObject(enumType, 0) : Enum.Parse(enumType, text);
		}

		public static void WriteImage(XmlElement node, string name, Image value)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				value.Save(stream, ImageFormat.Png);
				WriteString(node, name, Convert.ToBase64String(stream.ToArray()));
			}
		}

		public static Image ReadImage(XmlElement node, string name)
		{
			// A missing element gives no bytes, and Image.FromStream then throws.
			byte[] data = Convert.FromBase64String(ReadString(node, name));
			using (MemoryStream stream = new MemoryStream(data))
			{
				// The image is copied into a new Bitmap because an image read from a stream needs
				// that stream to stay open, and this stream is disposed on return.
				return new Bitmap(Image.FromStream(stream));
			}
		}
	}
}
