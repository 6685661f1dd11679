/*
 * Shared singleton formatter that writes a UInt16 as the two bytes BinaryWriter produces and reads
 * them back with ReadUInt16. The private constructor leaves Instance as the only copy.
 */
using System;
using System.IO;


namespace Quest.Toad.Serialization.Declaration
{
    public sealed class UInt16Formatter : Formatter<UInt16>
    {
        #region Fields
        public static readonly UInt16Formatter Instance = new UInt16Formatter();
        #endregion

        #region Constructors
        private UInt16Formatter()
        {
        }
        #endregion

        #region Overrides of Formatter
        #region Overrides of TypeSerializer<UInt16>
        public override void SerializeTo(UInt16 value, BinaryWriter writer)
        {
            writer.Write(value);
        }

        public override UInt16 DeserializeFrom(BinaryReader reader)
        {
            return (reader.ReadUInt16());
        }
        #endregion
        #endregion
    }
}
