namespace Quest.DBAdmin.Common.Sys
{
    /// <summary>
    ///   Summary description for EmptyObjectDescribingClass.
    /// </summary>
    public class EmptyObjectClass
    {
    }
}
