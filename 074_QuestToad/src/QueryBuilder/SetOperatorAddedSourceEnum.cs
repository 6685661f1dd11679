namespace Quest.Toad.QueryBuilder
{
    /// <summary>
    /// This enumeration lists the various hows a <c>SetOperatorProperties</c> object was added.
    /// </summary>
    public enum SetOperatorAddedSourceEnum
    {
        /// <summary>
        /// Added by the user.
        /// </summary>
        UserAction,

        /// <summary>
        /// Reverse Engineered from SQL.
        /// </summary>
        ReverseEngineer,
    }
}
