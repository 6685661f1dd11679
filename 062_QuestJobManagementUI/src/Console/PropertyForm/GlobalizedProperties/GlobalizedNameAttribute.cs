/*
 * Holds a resource key for a property's display name, which
 * GlobalizedPropertyDescriptor.DisplayName resolves and the property sorter then uses to break
 * order ties.
 */
using System;

namespace Quest.JobManagement.UI.Console.PropertyForm.GlobalizedProperties
{
    internal class GlobalizedNameAttribute : Attribute
    {
        private string resourceValue = "";

        public GlobalizedNameAttribute(string value)
        {
            this.resourceValue = value;
        }

        public string Value
        {
            get
            {
                return this.resourceValue;
            }
            set
            {
                this.resourceValue = value;
            }
        }
    }
}
