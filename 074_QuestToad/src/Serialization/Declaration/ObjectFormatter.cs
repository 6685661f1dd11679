/*
 * Serializes arbitrary objects through a single shared instance that plugs into
 * CompatibilityByteClassFormatter. Values go through a BinaryFormatter that writes to the writer's
 * underlying stream and reads from the reader's underlying stream. Every value reports
 * compatibility version 1, and deserialization ignores the compatibility byte it receives.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Quest.Toad.Serialization.Declaration
{
    public sealed class ObjectFormatter : CompatibilityByteClassFormatter<object>
    {
        #region Fields
        /// <summary>
        /// The constructor is private, so this is the only instance.
        /// </summary>
        public static readonly ObjectFormatter Instance = new ObjectFormatter();
        /// <summary>
        /// A single BinaryFormatter with the filtering binder is reused by every call on the shared
        /// instance.
        /// </summary>
        private readonly BinaryFormatter _binaryFormatter = new BinaryFormatter { Binder = new DatabaseBrowser.ObjectPaletteControl.FilterFileBinder(new Util.LazyTypeBinder()) };
        #endregion

        #region Constructors
        private ObjectFormatter()
        {
        }
        #endregion

        #region Overrides of Formatter
        #region Overrides of CompatibilityByteClassFormatter<object>
        protected override void ProtectedSerializeTo(object value, BinaryWriter writer)
        {
            this._binaryFormatter.Serialize(writer.BaseStream, value);
        }

        /// <summary>
        /// The compatibility argument is not read, so any version is handled the same way.
        /// </summary>
        protected override object ProtectedDeserializeFrom(Byte compatibility, BinaryReader reader)
        {
            var obj = this._binaryFormatter.Deserialize(reader.BaseStream);
            return (obj);
        }

        /// <summary>
        /// Returns 1 whatever the value is.
        /// </summary>
        protected override byte GetCompatibilityVersion(object value)
        {
            return (1);
        }
        #endregion
        #endregion
    }
}
