using DevExpress.XtraPrinting;


namespace Quest.Toad.Visualization
{
	/// <summary>
	/// Is implemented by visualization control (most typicaly an entire
	/// toolsheet, but this can be different in a case we would have multiple
	/// visualization controls on one toolsheet
	/// </summary>
	public interface IVisualizationControl
	{
		/// <summary>
		/// Outputs itself to a useable printable controol
		/// </summary>
		IPrintable Printable { get; }
		/// <summary>
		/// Print the contained visualization
		/// </summary>
		/// <param name="prompt">Ask for pages prior to printing</param>
		void DoPrint(bool prompt);
	}
}
