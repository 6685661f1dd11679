/*
 * A filter editor reports its FilterEditorType and shows a dialog for a Trl, starting from default
 * FilterInfo values and returning a FilterInfo.
 */
using Quest.Toad;
using Quest.Toad.Trl;

namespace Quest.Toad.Filter
{
    public interface IFilterEditor
    {
        FilterEditorType EditorType
        {
            get;
        }
        FilterInfo DisplayDialog(ITrl trl, FilterInfo defaultValues);
    }
}
