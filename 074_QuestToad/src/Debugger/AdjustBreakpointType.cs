/*
 * Lists three ways to adjust a breakpoint: move it to the next valid line, move it to the previous
 * valid line, or remove it.
 */
namespace Quest.Toad.Debugger
{
  public enum AdjustBreakpointType
  {
    NextValidLine,
    PreviousValidLine,
    Remove
  }
}
