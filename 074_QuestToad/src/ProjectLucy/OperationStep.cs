/*
 * Steps of an operation: collecting, loading to the client, and uploading.
 */
using Quest.Toad.Util;

namespace Quest.Toad.ProjectLucy
{
    public enum OperationStep
    {
        Undefined,
        Collecting,
        LoadingToClient,
        Uploading,
    }
}
