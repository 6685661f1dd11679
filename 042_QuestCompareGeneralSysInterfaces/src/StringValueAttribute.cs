/*
 * Attaches one string to a property or field, which can be read through Value.
 * FriendlyNameAttribute is a subclass that carries the same value.
 */
using System;


namespace Quest.Compare.General.SysInterfaces
{
    [AttributeUsage (AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public class StringValueAttribute : Attribute
    {
        public StringValueAttribute (string sStringValue)
        {
            _sValue = sStringValue;
        }

        private string _sValue = string.Empty;

        public string Value { get { return _sValue; } }
    }

    /// <summary>
    /// Because it is a subclass, reflection also returns it when asked for StringValueAttribute on
    /// a member.
    /// </summary>
    [AttributeUsage (AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public class FriendlyNameAttribute : StringValueAttribute
    {
        public FriendlyNameAttribute (string sStringValue)
            : base (sStringValue)
        {
        }
    }
}
