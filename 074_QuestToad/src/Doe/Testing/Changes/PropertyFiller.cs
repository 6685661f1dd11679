using System;
using System.Reflection;

namespace Quest.Toad.Doe.Testing.Changes
{
    /// <summary>
    /// Finds the test members of recorded property objects by their Testing attributes.
    /// </summary>
    public static class PropertyFiller
    {
        /// <summary>
        /// The public property marked [Testing(true)]: its value tells the items of a collection
        /// apart. A type without one throws.
        /// </summary>
        public static PropertyInfo GetIdentityProperty(Type type)
        {
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                var attribute = (TestingAttribute)Attribute.GetCustomAttribute(property, typeof(TestingAttribute));
                if (attribute != null && attribute.IsIdentifier)
                {
                    return property;
                }
            }
            throw new InvalidOperationException(String.Format("Type '{0}' has no identity property", type.FullName));
        }
    }
}
