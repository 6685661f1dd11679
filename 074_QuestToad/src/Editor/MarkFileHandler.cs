/*
 * Delegate that takes a file name, find options and a MarkType.
 */
using ActiproSoftware.SyntaxEditor;

namespace Quest.Toad.Editor
{
  public delegate void MarkFileHandler(string fileName, FindReplaceOptions findReplaceOptions, MarkType markType);
}
