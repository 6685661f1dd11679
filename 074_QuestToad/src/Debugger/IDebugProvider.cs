/*
 * Members a debugger back end implements. Initialize takes a connection and StartExecution takes a
 * DebugStart. ContinueExecute takes an ExecutionState to step or run. Breakpoints, callbacks and
 * breakable lines are addressed by CodeLocation or Trl, and watches by ContextType and level.
 * CanStepBack reports whether backward stepping is available.
 */
namespace Quest.Toad.Debugger
{
  public interface IDebugProvider
  {
      bool CanStepBack { get; }

      bool ApplyBreakpoint(CodeLocation breakpoint);
      bool ClearBreakpoint(CodeLocation breakpoint);
    void ContinueExecute(ExecutionState executionState);
    CallStack GetCurrentCallStack();
    System.Data.IDataParameter[] CallbackParameters(CodeLocation location);
    string DefaultCallback(CodeLocation location, System.Data.IDataParameter[] param);
    Watch[] GetAllWatches(ContextType contextType, int contextLevel);
    object GetWatch(Watch watch);
    bool Running { get; }
    bool Started { get; }
    void StartExecution(DebugStart startInfo);
      void Initialize(Db.Connection connection);
  	int[] BreakableLines(Trl.ITrl trl);
  }
}
