/*
 * Four editor modes; Normal is the zero default.
 */
namespace Quest.Toad.Editor
{
  public enum EditorStateEnum
  {
    Normal,
    Debugging,
    Recording,
    Paused
  }
}
