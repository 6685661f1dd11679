using System;

namespace Quest.Toad.Util
{
    /// <summary>
    /// The index of the icon of an enumeration value (or member) in the global image list.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public sealed class IconIndexAttribute : Attribute
    {
        private readonly int value;

        public IconIndexAttribute(int value)
        {
            this.value = value;
        }

        public int Value
        {
            get { return value; }
        }
    }
}
