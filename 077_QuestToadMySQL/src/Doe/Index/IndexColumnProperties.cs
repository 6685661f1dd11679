/*
 * Holds one index column entry, a reference to the column's trl and its sort direction, both
 * freely settable, and can copy itself.
 */
using System;
using System.Windows.Forms;

using Quest.FastData;
using Quest.Toad.Trl;
using Quest.Toad.Db;
using Quest.Toad.Doe;

namespace Quest.Toad.MySQL.Doe.Index
{
	public sealed class IndexColumnProperties : ICloneable
	{

		#region Fields

		private ITrl columnTrl;
		private bool ascending;

		#endregion //Fields


		#region Properties

		public ITrl ColumnTrl
		{
			get { return columnTrl; }
			set { columnTrl = value; }
		}

		public bool Ascending
		{
			get { return ascending; }
			set { ascending = value; }
		}

		#endregion //Properties


		#region Constructors

		public IndexColumnProperties(ITrl columnTrl, bool ascending)
		{
			this.columnTrl = columnTrl;
			this.ascending = ascending;
		}

		#endregion //Constructors


		#region ICloneable Members

		/// <summary>
		/// Returns a shallow copy in which the new instance shares the same ITrl reference as this
		/// one.
		/// </summary>
		public object Clone()
		{
			return new IndexColumnProperties(columnTrl, ascending);
		}

		#endregion
	}
}
