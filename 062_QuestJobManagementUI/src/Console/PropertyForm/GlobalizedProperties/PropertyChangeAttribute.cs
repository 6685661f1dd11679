/*
 * Carries a fixed can-change flag for a property, which GlobalizedPropertyDescriptor.SetValue
 * looks for among the property's attributes after a successful write.
 */
using System;

namespace Quest.JobManagement.UI.Console.PropertyForm.GlobalizedProperties
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple=false, Inherited=true)]
    internal class PropertyChangeAttribute : Attribute 
    {
        private bool canChange;

        public PropertyChangeAttribute(bool canChange) 
		{
            this.canChange = canChange;
        }

        public bool CanChange
        {
            get
            {
                return this.canChange;
            }
        }
    }
}
