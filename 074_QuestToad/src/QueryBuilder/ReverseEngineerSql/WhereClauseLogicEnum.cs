namespace Quest.Toad.QueryBuilder.ReverseEngineerSql
{
    /// <summary>
	/// This enumeration determine if multiple <c>RelationalOperatorElement</c>'s are going to be joined with <c>AND</c> or <c>OR</c>.
	/// </summary>
	internal enum WhereClauseLogicEnum
	{
        /// <summary>
        /// <c>AND</c> the <c>RelationalOperatorElement</c>'s together.
        /// </summary>
        And,

        /// <summary>
        /// <c>OR</c> the <c>RelationalOperatorElement</c>'s together.
        /// </summary>
        Or
	}
}
