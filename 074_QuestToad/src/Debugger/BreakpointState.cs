/*
 * Five breakpoint states, with Unset as the zero default.
 */
namespace Quest.Toad.Debugger
{
  public enum BreakpointState
  {
    Unset,
    Enabled,
    Disabled,
    Invalid,
    Unknown
  }
}
