/*
 * Lets an assembly hand over its initialization steps as an InitSteps value.
 */
namespace Quest.Toad.Loading
{
    public interface IAssemblyInit
    {
        InitSteps GetInitializationSteps { get; }
    }
}
