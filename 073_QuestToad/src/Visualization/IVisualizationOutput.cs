using System.Drawing;
using System.Windows.Forms;
using Quest.FastData;
using Quest.Toad.GlobalizedProperties;


namespace Quest.Toad.Visualization
{
	/// <summary>
	/// Implemented by a visualization outputs, so they are
	/// allowed in the visualization control
	/// </summary>
	public interface IVisualizationOutput
	{
		/// <summary>
		/// Builds and returns the control for the document, using the data, the column info and the
		/// current display options.
		/// </summary>
		Control DisplayDocument(IVisualizationContainer target, VisualizationDocument document, FastTable data, VisualizedColumnInfo[] columnInfo, GlobalizedObject displayOptions);
		/// <summary>
		/// Receives the previous options as oldValue so an output can carry earlier settings over.
		/// </summary>
		GlobalizedObject DisplayOptions(VisualizationDocument document, FastTable data, VisualizedColumnInfo[] columnInfo, GlobalizedObject oldValue);

		/// <summary>
		/// Number of maximum number of dimensions visualization supports
		/// (can be arbitrarily high)
		/// </summary>
		int MaximumDimensions(VisualizationDocument document);
		/// <summary>
		/// Returns a rating of how well this output suits the given data and columns, so outputs
		/// can be compared.
		/// </summary>
		double DisplayQuality(VisualizationDocument document, FastTable data, VisualizedColumnInfo[] columnInfos);

		/// <summary>
		/// Gives image of visualization (without data)
		/// </summary>
		Image VisualizationThumbnail
		{ get; }
	}
}
