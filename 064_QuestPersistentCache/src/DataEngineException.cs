using System;


namespace Quest.PersistentCache
{
    /// <summary>
    /// Custom exception for data engine specific eceptions
    /// </summary>
    public sealed class DataEngineException : Exception
    {
    }
}
