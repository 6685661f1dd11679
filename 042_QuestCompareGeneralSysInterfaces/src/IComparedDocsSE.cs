namespace Quest.Compare.General.SysInterfaces
{
    /// <summary>
    /// A pair of compared documents held in syntax editors.
    /// </summary>
    public interface IComparedDocsSE : IComparedDocs
    {
    }
}
