using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Text;
using Quest.Toad.Controls;
using Quest.Toad.GlobalizedProperties;

namespace Quest.Toad.Util
{
    public static class EnumExtensions
    {
        /// <summary>
        /// Returns string format from an enumeration.
        /// Looks for a DescriptionAttribute attribute and returns
        /// its value if can be found.
        /// If not,   returns the enumeration as a string.
        /// </summary>
        /// <param name="enumValue">The enumeration whose description is being looked for.</param>
        /// <returns>Description from the enumeration</returns>
        public static string Description(this Enum enumValue)
        {
            Type enumType = enumValue.GetType();
            FieldInfo field = enumType.GetField(enumValue.ToString());
            if (field == null)
            {
                return enumValue.ToString();
            }

            object[] attributes = field.GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (attributes.Length > 0)
            {
                return ((DescriptionAttribute)attributes[0]).Description;
            }
            return enumValue.ToString();
        }


        /// <summary>
        /// Returns globalized name of an enumeration.  Looks for a GlobalizedNameAttribute
        /// attribute and returns its value if can be found.  If not, returns the enumeration
        /// as a string.
        /// </summary>
        /// <param name="eValue">The enumeration whose description is being looked for.</param>
        /// <returns>Description from the enumeration</returns>
        public static string GlobalizedName(this Enum eValue)
        {
            if (eValue == null)
            {
                return null;
            }

            lock (globalizedNameSyncRoot)
            {
                string globalizedName;

                if (globalizedNameCache.TryGetValue(eValue, out globalizedName))
                {
                    return globalizedName;
                }

                Type enumType = eValue.GetType();
                StringBuilder s = new StringBuilder();
                bool found = false;

                // For a [Flags] enum every nonzero member whose bits are all set is listed, joined
                // with ", "; for example Read|Write gives "Read, Write". Otherwise the first exact
                // match is used.
                bool isSet = enumType.GetCustomAttributes(typeof(FlagsAttribute), false).Length > 0;
                long sourceValue = (long)Convert.ChangeType(eValue, typeof(long));

                // Iterate through the matching fields and collect their globalized names,
                // falling back to the field name where no GlobalizedNameAttribute exists.
                foreach (FieldInfo field in eValue.GetType().GetFields())
                {
                    if (field.IsSpecialName == false)
                    {
                        long fieldValue = (long)Convert.ChangeType(field.GetValue(null), typeof(long));

                        // The zero member matches in a flags enum only when the value itself is
                        // zero, so None is not added to other combinations.
                        if (fieldValue == sourceValue || (isSet && ((fieldValue & sourceValue) == fieldValue) && fieldValue != 0))
                        {
                            bool customAttributeFound = false;
                            // Get the attributes
                            foreach (Attribute attribute in field.GetCustomAttributes(true))
                            {
                                GlobalizedNameAttribute nameAttribute = attribute as GlobalizedNameAttribute;
                                if (nameAttribute != null)
                                {
                                    if (s.Length > 0)
                                    {
                                        s.Append(", ");
                                    }

                                    s.Append(Global.GetString(GlobalizedPropertyDescriptor.FindAttributeType(enumType, field.Name, typeof(GlobalizedNameAttribute)),
                                        nameAttribute.Value));

                                    customAttributeFound = true;
                                    break;
                                }
                            }

                            // If it doesn't find a custom attribute, just append the field name
                            if (!customAttributeFound)
                            {
                                if (s.Length > 0)
                                {
                                    s.Append(", ");
                                }

                                s.Append(field.Name);
                            }

                            found = true;

                            if (!isSet)
                                break;
                        }
                    }
                }

                // Falls back to Enum.GetName when no member matches; that can be null for a value
                // that is not defined.
                globalizedName = found ? s.ToString() : Enum.GetName(eValue.GetType(), eValue);
                globalizedNameCache[eValue] = globalizedName;

                return globalizedName;
            }
        }

        /// <summary>
        /// Get IconIndex from IconIndexAttribute attached to enum value
        /// </summary>
        /// <param name="eValue">value of enum</param>
        /// <returns>IconIndex from attribute</returns>
        public static int IconIndex(this Enum eValue)
        {
            int returnValue = int.MinValue;
            long sourceValue = (long)Convert.ChangeType(eValue, typeof(long));

            foreach (FieldInfo field in eValue.GetType().GetFields())
            {
                if (field.IsStatic && !field.IsSpecialName)
                {
                    long fieldValue = (long)Convert.ChangeType(field.GetValue(null), typeof(long));
                    if (fieldValue == sourceValue)
                    {
                        foreach (Attribute attribute in field.GetCustomAttributes(true))
                        {
                            IconIndexAttribute nameAttribute = attribute as IconIndexAttribute;
                            if (nameAttribute != null)
                            {
                                returnValue = nameAttribute.Value;
                                break;
                            }
                        }
                        break;
                    }
                }
            }
            return returnValue;
        }

        private static readonly Dictionary<Enum, string> globalizedNameCache =
            new Dictionary<Enum, string>();

        private static readonly object globalizedNameSyncRoot = new object();

        /// <summary>
        /// Returns collection of globalized enum names
        /// </summary>
        /// <param name="typeEnumerator">Enumeration type</param>
        /// <returns>List of enumeration names as string array</returns>
        public static string[] GlobalizedNames(Type typeEnumerator)
        {
            if (typeEnumerator.FullName.StartsWith("System.Nullable", StringComparison.InvariantCulture))
            {
                typeEnumerator = Nullable.GetUnderlyingType(typeEnumerator);
            }

            if (!typeEnumerator.IsEnum)
            {
                throw new ArgumentOutOfRangeException("typeEnumerator", "Type must be Enum");
            }

            var fields = typeEnumerator.GetFields();
            // A HashSet drops duplicate localized names, so the result holds each name once in no
            // set order.
            HashSet<string> names = new HashSet<string>();

            for (int fieldIndex = 0; fieldIndex < fields.Length; fieldIndex++)
            {
                FieldInfo field = fields[fieldIndex];
                if (field.IsSpecialName == false)
                {
                    foreach (Attribute attribute in field.GetCustomAttributes(true))
                    {
                        GlobalizedNameAttribute nameAttribute = attribute as GlobalizedNameAttribute;
                        if (nameAttribute != null)
                        {
                            names.Add(Global.GetString(GlobalizedPropertyDescriptor.FindAttributeType(typeEnumerator, field.Name, typeof(GlobalizedNameAttribute)),
                                nameAttribute.Value));
                            break;
                        }
                    }
                }
            }

            string[] result = new string[names.Count];
            names.CopyTo(result);
            return result;
        }
    }
}
