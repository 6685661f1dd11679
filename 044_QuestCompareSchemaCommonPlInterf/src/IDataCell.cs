namespace Quest.Compare.Schema.Common.PlInterfaces
{
	/// <summary>
	/// Summary description for DataCell.
	/// </summary>
	public interface IDataCell
	{
		/// <summary>
		/// Status records the comparison state of this cell.
		/// </summary>
		object Value { get; set; }
		CellState Status {get; set;}
		string ToString();
	}
}
