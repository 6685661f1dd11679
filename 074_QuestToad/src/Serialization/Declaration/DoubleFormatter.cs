/*
 * Singleton formatter that writes a double as its 8-byte IEEE 754 form through BinaryWriter and
 * reads it back with ReadDouble. Values, including NaN and infinities, come back bit for bit.
 */
using System;
using System.IO;

namespace Quest.Toad.Serialization.Declaration
{
    /// <summary>
    /// Formatter for <see cref="Double"/>.
    /// </summary>
    public sealed class DoubleFormatter : Formatter<Double>
    {

        #region Constructor

        /// <summary>
        /// The constructor is private; use the static Instance field.
        /// </summary>
        private DoubleFormatter()
        {
        }

        #endregion

        #region Methods

        #region Formatter<double>

        override public void SerializeTo(Double value, BinaryWriter writer)
        {
            writer.Write(value);
        }

        override public Double DeserializeFrom(BinaryReader reader)
        {
            return reader.ReadDouble();
        }

        // Singleton
        public static readonly DoubleFormatter Instance = new DoubleFormatter();

        #endregion

        #endregion

    }
}
