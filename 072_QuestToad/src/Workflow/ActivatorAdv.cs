using System;

namespace Quest.Toad.Workflow
{
    /// <summary>
    /// Typed form of Activator.CreateInstance that the factories use to build entry controls and
    /// snippets.
    /// </summary>
    public static class ActivatorAdv
    {
        public static T CreateInstance<T>(params object[] args)
        {
            return (T)Activator.CreateInstance(typeof(T), args);
        }
    }
}
