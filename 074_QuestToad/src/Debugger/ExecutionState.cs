namespace Quest.Toad.Debugger
{
  /// <summary>
  /// The Back members only make sense when the provider reports CanStepBack.
  /// </summary>
  public enum ExecutionState
  {
    Done,
    StepOver,
    StepInto,
    StepOutOf,
    Breakpoint,
    FirstLine,
    Unknown,
    Exception,
    StepOverBack,
    StepIntoBack,
    StepOutOfBack,
    Error,
    StepOut = StepOutOf,
    StepOutBack = StepOutOfBack,
    // The names providers use: run on to the next breakpoint, stopped at a line, finished.
    Run = Breakpoint,
    Break = Breakpoint,
    Idle = Done
  }
}
