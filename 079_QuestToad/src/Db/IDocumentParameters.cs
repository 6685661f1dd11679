/*
 * Gives a document get and set access to its predefined parameters.
 */
namespace Quest.Toad.Db
{
    public interface IDocumentParameters
    {
        PredefinedParameterCollection PredefinedParamerters { get; set; }
    }
}
