/*
 * The five scopes a debugger value can belong to, taken by IDebugProvider.GetAllWatches and
 * reported by IWatchValue.Context.
 */
namespace Quest.Toad.Debugger
{
  public enum ContextType
  {
    Global,
    Local,
    Parameter,
    Automatic,
    Watch
  }
}
