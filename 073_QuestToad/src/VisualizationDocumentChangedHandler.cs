/// <summary>
/// Declares the callback shape for notices that a visualization document changed.
/// </summary>
public delegate void VisualizationDocumentChangedHandler(object sender, VisualizationDocumentChangedArgs args);
