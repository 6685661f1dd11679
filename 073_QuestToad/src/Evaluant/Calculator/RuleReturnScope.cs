namespace Evaluant.Calculator
{
    /// <summary>
    /// Result of an ECalcParser rule: the tree it built.
    /// </summary>
    public class RuleReturnScope
    {
        public object Tree { get; set; }
    }
}
