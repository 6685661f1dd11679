namespace Quest.Toad.QueryBuilder
{
    /// <summary>
    /// This enumeration lists the types of set operator;
    /// </summary>
    public enum SetOperatorEnum
    {
        /// <summary>
        /// Union
        /// </summary>
        Union,

        /// <summary>
        /// Union All
        /// </summary>
        UnionAll,

        /// <summary>
        /// Union Distinct
        /// </summary>
        UnionDistinct,

        /// <summary>
        /// Intersect
        /// </summary>
        Intersect,

        /// <summary>
        /// Intersect All
        /// </summary>
        IntersectAll,


        /// <summary>
        /// Minus
        /// </summary>
        Minus,

        /// <summary>
        /// Excecpt
        /// </summary>
        Except,

        /// <summary>
        /// Except All
        /// </summary>
        ExceptAll,

    }
}
