/*
 * Serializes a key/value pair by handing the key to one formatter and the value to another. The
 * key is written first and then the value, and reading follows the same order.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Quest.Toad.Serialization
{
	/// <summary>
	/// Formatter for <see cref="KeyValuePair{TKey,TValue}"/>.
	/// </summary>
	/// <typeparam name="TKey">Type of key.</typeparam>
	/// <typeparam name="TValue">Type of value.</typeparam>
	public sealed class KeyValuePairFormatter<TKey,TValue> : Formatter<KeyValuePair<TKey,TValue>>
	{
		#region Fields

		private readonly Formatter<TKey> m_keyFormatter;

		private readonly Formatter<TValue> m_valueFormatter;

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the Quest.Toad.Serialization.KeyValuePairFormatter class.
		/// </summary>
		public KeyValuePairFormatter()
		{
			// The parameterless constructor asks Formatters.GetFormatter for a formatter for each
			// type argument.
			this.m_keyFormatter = Formatters.GetFormatter<TKey>();
			this.m_valueFormatter = Formatters.GetFormatter<TValue>();
		}

		public KeyValuePairFormatter(Formatter<TKey> keyFormatter, Formatter<TValue> valueFormatter)
		{
			// Both explicit formatters must be non-null. The key is checked first, so when both
			// are null the exception names keyFormatter.
			if(object.ReferenceEquals(keyFormatter,null))
			{
				throw new ArgumentNullException("keyFormatter");
			}
			if(object.ReferenceEquals(valueFormatter,null))
			{
				throw new ArgumentNullException("valueFormatter");
			}

			this.m_keyFormatter = keyFormatter;
			this.m_valueFormatter = valueFormatter;
		}

		#endregion

		#region Methods

		#region Quest.Toad.Serialization.Formatter<KeyValuePair<TKey,TValue>>

		public override void SerializeTo(KeyValuePair<TKey,TValue> value, BinaryWriter writer)
		{
			// The order is fixed: the stream holds the key's bytes followed by the value's, and
			// DeserializeFrom reads them in that order.
			this.m_keyFormatter.SerializeTo(value.Key,writer);
			this.m_valueFormatter.SerializeTo(value.Value,writer);
		}

		public override KeyValuePair<TKey,TValue> DeserializeFrom(BinaryReader reader)
		{
			TKey key = this.m_keyFormatter.DeserializeFrom(reader);
			TValue value = this.m_valueFormatter.DeserializeFrom(reader);
			return new KeyValuePair<TKey,TValue>(key,value);
		}

		#endregion

		#endregion
	}
}
