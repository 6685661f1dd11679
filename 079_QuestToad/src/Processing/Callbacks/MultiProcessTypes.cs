/*
 * Run modes: Parallel, StepByStep, or StepByStep with a percent limit.
 */
namespace Quest.Toad.Processing.Callbacks
{
    public enum MultiProcessTypes
    {
        Parallel,
        StepByStep,
        StepByStepPercentLimit
    }
}
