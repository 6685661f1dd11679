/*
 * Holds the ColumnObject passed to its constructor as the data for a visualization document
 * change.
 */
using Quest.Toad.Visualization;

public class VisualizationDocumentChangedArgs 
{
    public readonly Quest.Toad.Visualization.ColumnObject Column;
    public VisualizationDocumentChangedArgs(Quest.Toad.Visualization.ColumnObject column)
	{
        Column = column;
	}
}
