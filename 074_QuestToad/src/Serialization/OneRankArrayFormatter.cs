/*
 * Encodes a one-dimensional array as a 64-bit length followed by each element, written in index
 * order by the element formatter given to the constructor, which rejects null.
 */
using System;
using System.IO;

namespace Quest.Toad.Serialization
{
	public class OneRankArrayFormatter<TItem> : ClassFormatter<TItem[]>
	{
		private readonly Formatter<TItem> m_formatter;

		public OneRankArrayFormatter(Formatter<TItem> formatter)
		{
			if (formatter == null)
				throw new ArgumentNullException("formatter");
			m_formatter = formatter;
		}

		protected override void SerializeNotNullTo(TItem[] value, BinaryWriter writer)
		{
			// For {7, 9} this writes the 8-byte length 2, then two element encodings.
			writer.Write(value.LongLength);
			foreach (TItem item in value)
				m_formatter.SerializeTo(item, writer);
		}

		protected override TItem[] DeserializeNotNullFrom(BinaryReader reader)
		{
			// Reading mirrors writing: it takes the length, allocates the array, then fills slots
			// 0 to len-1 in order.
			long len = reader.ReadInt64();
			TItem[] ret = new TItem[len];
			for(long l = 0; l < len; ++l)
				ret[l] = m_formatter.DeserializeFrom(reader);

			return ret;
		}
	}

	/// <summary>
	/// <para> Note: plz using AutoOneRankArrayFormatter for automatic generation of some OneRankArrayFormatter
	///  </para>
	/// </summary>
	/// <typeparam name="TItem"></typeparam>
	sealed class AutoOneRankArrayFormatter<TItem> : OneRankArrayFormatter<TItem>
	{
		/// <summary>
		/// Takes the element formatter from Formatters.GetFormatter&lt;TItem&gt;().
		/// </summary>
		public AutoOneRankArrayFormatter() : base(Formatters.GetFormatter<TItem>())
		{}
	}
}
