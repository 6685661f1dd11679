/*
 * Attribute naming the formatter type for a class, struct or enum. The constructor rejects null
 * and any type that does not implement IFormatter, so a wrong declaration fails as soon as the
 * attribute is instantiated.
 */
using System;
using System.Diagnostics;

namespace Quest.Toad.Serialization
{
    [AttributeUsage(
        AttributeTargets.Class |
        AttributeTargets.Struct |
        AttributeTargets.Enum,
        AllowMultiple = false, Inherited = false)]
    public sealed class SerializableFormatterAttribute : Attribute
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Type m_type;

        public SerializableFormatterAttribute(Type type)
        {
            if (ReferenceEquals(type, null))
            {
                throw new ArgumentNullException("type");
            }

            Boolean ok = false;
            // GetInterfaces includes interfaces inherited from base types. A generic interface is
            // a distinct type, so only the non-generic IFormatter satisfies the check.
            foreach(Type interfaceType in type.GetInterfaces())
            {
                if(ReferenceEquals(interfaceType, typeof(IFormatter)))
                {
                    ok = true;
                }
            }

            if(!ok)
            {
                throw new ArgumentException("Must be inherited from Quest.Shared.Serialization.Interfaces.IFormatter", "type");
            }        
            
            m_type = type;
        }

        public Type Type
        {
            [DebuggerStepThrough]
            get { return m_type; }
        }
    }
}
