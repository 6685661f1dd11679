/*
 * The two kinds of in-place editor: a text box or a combo box.
 */
namespace Quest.Toad.ModelerDrawing.Controls
{
    public enum InPlaceEditorStyle
    {
        TextBox,
        ComboBox
    }
}
