/*
 * Declares a marker attribute with an optional description string, empty by default and read back
 * through Value.
 */
using System;

namespace Quest.Toad.Processing
{
    /// <summary>
    /// Allowed once per target and not inherited by derived classes or overriding members.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct |
        AttributeTargets.Constructor | AttributeTargets.Method |
        AttributeTargets.Property | AttributeTargets.Field |
        AttributeTargets.Event | AttributeTargets.Delegate,
        AllowMultiple = false, Inherited = false)]
    public sealed class UsableFromMainThreadOnlyAttribute : System.Attribute
    {
        private string _sValue = string.Empty;

        public UsableFromMainThreadOnlyAttribute()
        {
        }

        /// <summary>
        /// A null argument is stored as given, so Value then returns null.
        /// </summary>
        public UsableFromMainThreadOnlyAttribute(string sUseFromMainThreadOnlyDescription)
        {
            _sValue = sUseFromMainThreadOnlyDescription;
        }

        public string Value
        {
            get
            {
                return _sValue;
            }
        }
    }
}
