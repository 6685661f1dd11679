/*
 * Singleton formatter that writes a decimal through BinaryWriter and reads it back with
 * ReadDecimal, so both sides use the 16-byte binary decimal form.
 */
using System;
using System.IO;

namespace Quest.Toad.Serialization.Declaration
{
	/// <summary>
	/// Formatter for <see cref="Decimal"/>.
	/// </summary>
	public sealed class DecimalFormatter : Formatter<Decimal>
	{

		#region Constructor

		/// <summary>
		/// The constructor is private, so the static Instance is the only instance.
		/// </summary>
		private DecimalFormatter()
		{
		}

		#endregion

		#region Methods

		#region Formatter<decimal>

		override public void SerializeTo(Decimal value, BinaryWriter writer)
		{
			writer.Write(value);
		}

		override public Decimal DeserializeFrom(BinaryReader reader)
		{
            return reader.ReadDecimal();
		}

		// Singleton
		public static readonly DecimalFormatter Instance = new DecimalFormatter();

		#endregion

		#endregion

	}
}
