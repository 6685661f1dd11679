/*
 * Tracks the extreme value seen for an identity column: the highest value when its increment is
 * zero or positive, the lowest when it is negative.
 */
using System.Data.SqlClient;
using Microsoft.SqlServer.Server;
using Quest.DataCompare.PL;

namespace Quest.DataCompare.PL
{
	/// <summary>
	/// Contain the column and max or min value from the table
	/// </summary>
	public class IdentityValuesPair
	{
		private PLDB2.CNSDB2Column m_Column;
		private long m_Value;

		public IdentityValuesPair(PLDB2.CNSDB2Column column)
		{
			m_Column = column;
			if (column.Increment >= 0)
			{
				m_Value = long.MinValue;
			}
			else
			{
				m_Value = long.MaxValue;
			}
		}

		public PLDB2.CNSDB2Column Column
		{
			get
			{
				return m_Column;
			}
		}

		public long Value
		{
			get
			{
				return m_Value;
			}
		}

		/// <summary>
		/// Example: with increment 1, the values 5 then 3 leave 5. Because the start is
		/// long.MinValue, the first value always replaces it.
		/// </summary>
		public void CompareSetValue(long value)
		{
			if (m_Column.Increment < 0)
			{
				if (value < m_Value)
				{
					m_Value = value;
				}
			}
			else
			{
				if (value > m_Value)
				{
					m_Value = value;
				}
			}
		}
	}
}
