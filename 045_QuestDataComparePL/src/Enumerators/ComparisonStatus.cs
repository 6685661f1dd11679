using System;

namespace Quest.DataCompare.PL.Enumerators
{
    /// <summary>
    /// Bit flags. NotEqual is 1|2|4 = 7, and All adds Equal (8) to make 15.
    /// </summary>
    [Flags]
    public enum ComparisonStatus
    {
        /// <summary>
        /// Found exist in the source only.
        /// </summary>
        SourceOnly = 1 << 0,
        /// <summary>
        /// Found exist in the target only.
        /// </summary>
        TargetOnly = 1 << 1,
        /// <summary>
        /// Found exist both in the SourceOnly and TargetOnly but different.
        /// </summary>
        Different = 1 << 2,
        /// <summary>
        /// Found exist both in the SourceOnly and TargetOnly without differences.
        /// </summary>
        Equal = 1 << 3,
        /// <summary>
        /// Found not equal tables or rows (SourceOnly, TargetOnly , Different).        
        /// </summary>
        NotEqual = Different | TargetOnly | SourceOnly, //7
        /// <summary>
        /// Found exist both in the SourceOnly and TargetOnly.
        /// </summary>
        All = Different | TargetOnly | SourceOnly | Equal //15        
    }
}
