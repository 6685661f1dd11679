namespace Quest.Compare.Schema.Common.PlInterfaces
{
    /// <summary>
    /// Linked to the command managers of the factory.
    /// </summary>
    public interface ICNSCommandManagerLinked
    {
    }
}
