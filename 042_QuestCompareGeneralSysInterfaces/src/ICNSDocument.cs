namespace Quest.Compare.General.SysInterfaces
{
    /// <summary>
    /// A document of a compared pair.
    /// </summary>
    public interface ICNSDocument
    {
    }
}
