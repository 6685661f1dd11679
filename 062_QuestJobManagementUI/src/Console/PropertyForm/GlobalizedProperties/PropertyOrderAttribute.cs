/*
 * Gives a property its position in the grid: the descriptor copies Order into SortOrder, lower
 * values come first, and properties without this attribute count as 1000.
 */
using System;

namespace Quest.JobManagement.UI.Console.PropertyForm.GlobalizedProperties
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    internal class PropertyOrderAttribute : Attribute
    {
        private int order;

        public PropertyOrderAttribute(int order)
        {
            this.order = order;
        }

        public int Order
        {
            get { return this.order; }
            set { this.order = value; }
        }

    }
}
