/*
 * Whether a filter editor is the default kind or a popup; Default is zero.
 */
namespace Quest.Toad.Filter
{
    public enum FilterEditorType
    {
        Default,
        Popup
    }
}
