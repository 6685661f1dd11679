namespace Quest.Toad.Visualization
{
	/// <summary>
	/// Implemented by visualization control container
	/// </summary>
	public interface IVisualizationContainer
	{
		/// <summary>
		/// Takes an array of dimension columns; the container decides how they replace the current
		/// ones.
		/// </summary>
		void DrillDown(ColumnObject[] superseedDimensions);
		void MoveUp(string dimensionName);
	}
}
