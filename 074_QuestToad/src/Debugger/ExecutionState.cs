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
    StepOutBack = StepOutOfBack
  }
}
