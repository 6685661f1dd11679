using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel.Design;

namespace Quest.Toad.Controls.Popup {
  /// <summary>
  /// Implements the value of <see cref="ImageComboEdit"/>.
  ///
  /// </summary>
  public sealed class ImageEditValue {
    #region Class variables
    private Image image;
    private string text;
    #endregion Class variables

    #region Constructor
    /// <summary>
    /// Creates a new <see cref="ImageEditValue"/> instance.
    ///
    /// </summary>
    /// <param name="text">Text of value.</param>
    /// <param name="image">Image of value.</param>
    public ImageEditValue(string text, Image image) {
      Image = image;
      Text = text;
    }
    #endregion Constructor

    #region Public properties
    /// <summary>
    /// Gets or sets the image.
    ///
    /// </summary>
    public Image Image {
      get {
        return image;
      }
      set {
        image = value;
      }
    }

    /// <summary>
    /// Gets or sets the text.
    ///
    /// </summary>
    public string Text {
      get {
        return text;
      }
      set {
        text = value;
      }
    }
    #endregion Public properties

    #region Public methods

    /// <summary>
    /// Converts value to a String.
    ///
    /// </summary>
    /// <returns>String value.</returns>
    public override string ToString() {
      // Combo boxes show this text; a null text gives null here.
      return Text;
    }
    #endregion Public methods
  }
}
