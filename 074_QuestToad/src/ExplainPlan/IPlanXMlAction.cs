namespace Quest.Toad.ExplainPlan
{
    /// <summary>
    /// Plan x ml action
    /// </summary>
    public interface IPlanXMlAction
    {
        /// <summary>
        /// To the plan xml.
        /// </summary>
        /// <returns></returns>
        string ToPlanXML();
    }
}
