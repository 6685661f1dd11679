/*
 * Attribute for classes that carries one string, stored as given and exposed read-only through
 * InstanceNameBase.
 */
namespace Quest.Toad.Workflow.UI
{
    using Quest.Toad.Util;
    using System;

    /// <summary>
    /// AllowMultiple keeps its default of false, so a class carries at most one.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class InstanceNameBaseAttribute : Attribute
    {
        private readonly string _instanceNameBase;

        public InstanceNameBaseAttribute(string instanceNameBase)
        {
            this._instanceNameBase = instanceNameBase;
        }

        public string InstanceNameBase
        {
            get
            {
                return this._instanceNameBase;
            }
        }
    }
}
