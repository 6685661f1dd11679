using System.Drawing;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using DevExpress.XtraGrid.Views.Base;

namespace Quest.Toad.Editor.Indicators
{
  /// <summary>
  /// Highlights lines that are suspended by the debugger
  /// </summary>
  public sealed class SuspendedLineIndicator : HighlightingStyleSpanIndicator, IIndicatorKey
  {
    #region Key

    /// <summary>
    /// The name of the indicator.
    /// </summary>
    new public static string NameKey = "SuspendedLineIndicator";

    /// <summary>
    /// Gets the key to reference the layer by.
    /// </summary>
    public string LayerKey { get { return NameKey; } }
    #endregion


    /// <summary>
    /// Creates a new instance of the <see cref="SuspendedLineIndicator"/> class.
    /// </summary>
    /// <param name="style">The <see cref="HighlightingStyle"/> used to style this indicator.</param>
    public SuspendedLineIndicator(HighlightingStyle style) : base(NameKey, style) { }
    
    /// <summary>
    /// Draws the gutter glyph for a suspended line; it is called because HasGlyph returns true.
    /// </summary>
    public override void DrawGlyph(PaintEventArgs e, Rectangle bounds)
    {
      // Draws image 13 of the gutter image list at the glyph bounds; the image is not scaled to
      // the bounds.
      GutterImageList.Images.Draw(e.Graphics, bounds.X, bounds.Y, 13);
    }

    /// <summary>
    /// Gets a value indicating whether this indicator has a <see cref="HighlightingStyle"/> that changes the
    /// font of text.
    /// </summary>
    /// <value>
    /// <c>true</c> if this indicator has a <see cref="HighlightingStyle"/> that affects the font of text;
    /// otherwise, <c>false</c>.
    /// </value>
    public override bool HasFontChange { get { return false; } }

    /// <summary>
    /// Gets a value indicating whether this indicator has an associated glyph that should be displayed.
    /// </summary>
    /// <value>
    /// <c>true</c> if this indicator has an associated with that should be displayed; otherwise, <c>false</c>.
    /// </value>
    public override bool HasGlyph { get { return true; } }
  }
}
