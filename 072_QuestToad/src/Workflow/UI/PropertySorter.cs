/*
 * Type converter that makes an object expandable in a property grid and returns its properties
 * reordered by PropertyOrderAttribute.
 */
namespace Quest.Toad.Workflow.UI
{
    using Quest.Toad.Util;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Reflection;
    using System.Windows.Forms;

    public sealed class PropertySorter : ExpandableObjectConverter
    {
        /// <summary>
        /// Returning true lets the grid call GetProperties and show the sub-properties.
        /// </summary>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            Attribute attribute;
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(value, attributes);
            ArrayList list = new ArrayList();
            foreach (PropertyDescriptor descriptor in properties)
            {
                // Properties without the attribute get order 0, so they sort alongside any
                // property explicitly given order 0.
                attribute = descriptor.Attributes[typeof(PropertyOrderAttribute)];
                if (attribute != null)
                {
                    PropertyOrderAttribute orderAttribute = (PropertyOrderAttribute) attribute;
                    list.Add(new PropertyOrderPair(descriptor.Name, orderAttribute.Order));
                }
                else
                {
                    list.Add(new PropertyOrderPair(descriptor.Name, 0));
                }
            }
            // The order comes from PropertyOrderPair's own comparison, and only each pair's name
            // is kept afterwards.
            list.Sort();
            ArrayList sortedNames = new ArrayList();
            foreach (PropertyOrderPair pair in list)
            {
                sortedNames.Add(pair.Name);
            }
            // Sorting by a name array returns a collection with the same descriptors in that
            // sequence.
            return properties.Sort((string[]) sortedNames.ToArray(typeof(string)));
        }
    }
}
