/*
 * Wraps a reflected property descriptor so a property grid shows localized text and controlled
 * editability, while reads and writes still reach the real property. Name, description and
 * category come from resource keys in the Globalized attributes when present, and otherwise from
 * the wrapped descriptor. The constructor captures the PropertyOrderAttribute value used by
 * GlobalizedObject's sorter, and IsReadOnly adds a forced lock and an IFromString check on top of
 * the wrapped answer. SetValue reports each successful or failed write to the owning
 * GlobalizedObject, keeping its error record and cached descriptors in step.
 */
using System;
using System.ComponentModel;
using Quest.Toad.GlobalizedProperties;

namespace Quest.JobManagement.UI.Console.PropertyForm.GlobalizedProperties
{
   internal class GlobalizedPropertyDescriptor : PropertyDescriptor
    {
        private PropertyDescriptor basePropertyDescriptor;
        private bool forceReadOnly=false;
        private GlobalizedObject globalizedObject;
        /// <summary>
        /// Properties without a PropertyOrderAttribute keep 1000, so any property with a smaller
        /// order sorts ahead of them.
        /// </summary>
        private int sortOrder = 1000;

        public int SortOrder
        {
            get
            {
                return this.sortOrder;
            }
        }

        /// <summary>
        /// The base constructor copies the name and attributes from the wrapped descriptor.
        /// </summary>
        public GlobalizedPropertyDescriptor(GlobalizedObject globalizedObject, PropertyDescriptor basePropertyDescriptor)
			: base(basePropertyDescriptor)
        {
            this.basePropertyDescriptor = basePropertyDescriptor;
            this.globalizedObject = globalizedObject;

            // Only the first PropertyOrderAttribute found is used.
            foreach (Attribute oAttribute in this.basePropertyDescriptor.Attributes)
            {
                PropertyOrderAttribute orderAttr = oAttribute as PropertyOrderAttribute;
                if (orderAttr != null)
                {
                    this.sortOrder = orderAttr.Order;
                    break;
                }
            }
        }

        public GlobalizedObject GlobalizedObject
        {
            get
            {
                return this.globalizedObject;
            }
        }

        public override string DisplayName
        {
            get
            {
                // The first GlobalizedNameAttribute's value is used as a resource key and looked
                // up with no format arguments.
                foreach (Attribute oAttribute in this.basePropertyDescriptor.Attributes)
                {
                    GlobalizedNameAttribute resourceAttr = oAttribute as GlobalizedNameAttribute;
                    if (resourceAttr != null)
                    {
						return Windows.UI.Shared.ResourceExtractor.GetStringFromResources(resourceAttr.Value, new string[0]);
                    }
                }

                return this.basePropertyDescriptor.DisplayName;
            }
        }

        public override string Description
        {
            get
            {
                foreach (Attribute oAttribute in this.basePropertyDescriptor.Attributes)
                {
                    GlobalizedDescriptionAttribute resourceAttr = oAttribute as GlobalizedDescriptionAttribute;
                    if (resourceAttr != null)
                    {
                        return Windows.UI.Shared.ResourceExtractor.GetStringFromResources(resourceAttr.Value, new string[0]);
                    }
                }

                return this.basePropertyDescriptor.Description;
            }
        }

        public override string Category
        {
            get
            {
                // Uses the same resource lookup as DisplayName, keyed by
                // GlobalizedCategoryAttribute.
                foreach (Attribute oAttribute in this.basePropertyDescriptor.Attributes)
                {
                    GlobalizedCategoryAttribute resourceAttr = oAttribute as GlobalizedCategoryAttribute;
                    if (resourceAttr != null)
                    {
                        return Windows.UI.Shared.ResourceExtractor.GetStringFromResources(resourceAttr.Value, new string[0]);
                    }
                }

                return this.basePropertyDescriptor.Category;
            }
        }

		/// <summary>
		/// Called by GlobalizedObject while it builds descriptors, so the flag is reapplied each
		/// time the cache is rebuilt.
		/// </summary>
		internal void SetForceReadOnly(bool readOnly)
		{
			this.forceReadOnly = readOnly;
		}

        public override bool CanResetValue(object component)
        {
            return this.basePropertyDescriptor.CanResetValue(component);
        }

        public override Type ComponentType
        {
            get { 
                return this.basePropertyDescriptor.ComponentType;
            }
        }

        public override object GetValue(object component)
        {
            return this.basePropertyDescriptor.GetValue(component);
        }

        public override bool IsReadOnly
        {
            get
            {
                // A forced lock overrides every check below.
                if (forceReadOnly)
                {
                    return true;
                }
                
                // The interface is looked up by name on the property type; if the current value
                // can be set from text (CanFromString), the property becomes editable even when
                // the wrapped descriptor says read-only.
                if (this.PropertyType.GetInterface("IFromString") != null)
                {
                    // The value is read from the owning GlobalizedObject, not from a component
                    // passed in.
                    IFromString oObj = this.GetValue((GlobalizedObject)this.GlobalizedObject) as IFromString;
                    if (oObj != null && oObj.CanFromString)
                    {
                        return false;
                    }
                }

                // Otherwise, falls back to the wrapped descriptor's answer.
                return this.basePropertyDescriptor.IsReadOnly;
            }            
        }

        public override Type PropertyType
        {
            get { 
                return this.basePropertyDescriptor.PropertyType; 
            }
        }

        public override void ResetValue(object component)
        {
            this.basePropertyDescriptor.ResetValue(component);
        }

        public override void SetValue(object component, object value)
        {
            try
            {
                // The write goes to the real property first; reaching the next line means it
                // succeeded, so any error already recorded for this name is cleared.
                this.basePropertyDescriptor.SetValue(component, value);
                ((GlobalizedObject)component).InvalidValue(this.Name,null);

                foreach (Attribute oAttribute in this.Attributes)
                {
                    PropertyChangeAttribute changeAttr = oAttribute as PropertyChangeAttribute;
                    if (changeAttr != null && changeAttr.CanChange)
                    {
                         break;
                    }
                }
            }
            catch (Exception exc)
            {
                // Value comparison: the error is recorded only if the stored value equals the value
                // that was being set.
                if (object.Equals(this.basePropertyDescriptor.GetValue(component), value))
                {
                    ((GlobalizedObject)component).InvalidValue(this.Name, exc);
                }
            }
        }

        public override bool ShouldSerializeValue(object component)
        {
            return this.basePropertyDescriptor.ShouldSerializeValue(component);
        }
    }
}
