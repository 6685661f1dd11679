/*
 * Converts enum values to and from text for property grids and other TypeDescriptor users, using
 * each member's DescriptionAttribute when it has one. ConvertTo finds the field named after the
 * value and returns its description or the plain name. ConvertFrom scans every field for a
 * matching description and otherwise parses the string as a member name.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace Quest.Toad.Automation
{
    /// <summary>
    /// Makes enum properties show their description attribute rather than the Enum value.
    /// </summary>
    public class EnumDescriptionConverter : EnumConverter
    {
        /// <summary>
        /// Kept so both conversions can look through the enum's fields by reflection.
        /// </summary>
        private Type enumType;
        /// <summary>
        /// Constructor
        /// </summary>
        public EnumDescriptionConverter(Type type)
            : base(type)
        {
            enumType = type;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        {
            return destType == typeof(string);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            // The DescriptionAttribute sits on the field whose name matches the value's member
            // name.
            FieldInfo fi = enumType.GetField(Enum.GetName(enumType, value));
            DescriptionAttribute dna = (DescriptionAttribute) Attribute.GetCustomAttribute(fi, typeof(DescriptionAttribute));

            if (dna != null)
            {
                return dna.Description;
            }
            else
            {
                return value.ToString();
            }
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type srcType)
        {
            return srcType == typeof(string);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
           // Compares descriptions exactly and returns the first field that matches.
           foreach (FieldInfo fi in enumType.GetFields())
            {
                DescriptionAttribute dna = (DescriptionAttribute)Attribute.GetCustomAttribute(fi, typeof(DescriptionAttribute));

                if ((dna != null) && ((string)value == dna.Description))
                    return Enum.Parse(enumType, fi.Name);
            }

            // Text that matches no description is read as a member name, so both names and
            // descriptions are accepted.
            return Enum.Parse(enumType, (string)value);
        }
    }
}
