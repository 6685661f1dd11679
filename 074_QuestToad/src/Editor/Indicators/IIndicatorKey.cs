/*
 * Supplies the string key of the SyntaxEditor layer that an indicator uses.
 */
using ActiproSoftware.SyntaxEditor;

namespace Quest.Toad.Editor.Indicators
{
    public interface IIndicatorKey
    {
        string LayerKey
        {
            get;
        }
    }
}
