/*
 * Find, mark-all, replace and replace-all over one source, each taking SyntaxEditor
 * FindReplaceOptions and returning a FindReplaceResultList. CanMark, CanReplace and CanRegex
 * report which operations and options the source supports, and MarkType names its mark.
 */
using ActiproSoftware.SyntaxEditor;

namespace Quest.Toad.Editor
{
    public interface IFindReplaceSource
    {
        bool CanMark { get; }
        string MarkType { get; }

        bool CanReplace { get; }

        bool CanRegex { get; }

        FindReplaceResultList Find(FindReplaceOptions options);

        FindReplaceResultList MarkAll(FindReplaceOptions options, string markType);

        FindReplaceResultList Replace(FindReplaceOptions options);

        FindReplaceResultList ReplaceAll(FindReplaceOptions options);
    }
}
