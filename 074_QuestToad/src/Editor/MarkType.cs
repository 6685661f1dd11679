/*
 * Three mark kinds (none, bookmark or indicator), the type of MarkFileHandler's markType
 * parameter.
 */
namespace Quest.Toad.Editor
{
  public enum MarkType
  {
    None,
    Bookmark,
    Indicator
  }
}
