namespace Quest.Compare.General.UI
{
	/// <summary>
	/// One compared text as a row of items: the item ids packed as Int32 bytes, and each item's
	/// offset and length in the text; also the state of a search for one item id.
	/// </summary>
	public class TextAdaptor
	{
		public byte[] m_abyteID = new byte[0];
		public int[] m_anStart = new int[0];
		public int[] m_anLength = new int[0];

		internal int m_nSearchID = -1;
		internal int m_nSearchIndex;

		public int Length
		{
			get { return m_anStart.Length; }
		}
	}
}
