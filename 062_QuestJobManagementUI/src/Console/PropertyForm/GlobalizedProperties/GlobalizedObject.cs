/*
 * Serves as a base for objects shown in a property grid, supplying through ICustomTypeDescriptor a
 * cached, sorted set of descriptors that localize names, descriptions and categories. Every member
 * other than the property getters delegates to TypeDescriptor with the custom descriptor bypassed,
 * so those answers come from the default reflection view. GetProperties wraps each real property
 * in a GlobalizedPropertyDescriptor, lets ForceReadOnly lock it, and sorts by order and then by
 * name. Failed property sets are recorded through InvalidValue, and any change to that record
 * drops the cache, so the next GetProperties call rebuilds it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Quest.JobManagement.UI.Console.PropertyForm.GlobalizedProperties
{
	public class GlobalizedObject : ICustomTypeDescriptor, IDisposable
	{
        /// <summary>
        /// Orders descriptors by ascending SortOrder, then by DisplayName; for example, orders 5
        /// and 1000 give 5 - 1000 = -995, so the order-5 property comes first, while two order-1000
        /// properties compare by their localized names.
        /// </summary>
        private class PropertySorter : IComparer
        {
            public int Compare(object x, object y)
            {
                GlobalizedPropertyDescriptor c = (GlobalizedPropertyDescriptor)x;
                GlobalizedPropertyDescriptor y1 = (GlobalizedPropertyDescriptor)y;

                if (c.SortOrder == y1.SortOrder)
                {
                    return string.Compare(c.DisplayName, y1.DisplayName);
                }
                else
                {
                    return c.SortOrder - y1.SortOrder;
                }
            }
        }

		/// <summary>
		/// Holds the last exception for each property name whose set failed.
		/// </summary>
		[NonSerialized] private Dictionary<string, Exception> exceptions;
		/// <summary>
		/// For a failing property, lists the other property names whose errors are cleared together
		/// with it.
		/// </summary>
		[NonSerialized] private Dictionary<string, string[]> exceptionOtherProperties;
	    /// <summary>
	    /// Cache of wrapped, sorted descriptors; null means the next GetProperties call must
	    /// rebuild it.
	    /// </summary>
	    [NonSerialized]
		private PropertyDescriptorCollection globalizedProps;

        [NonSerialized]
        private IAsyncResult updateInvoked;

        [NonSerialized]
        private EventHandler propertiesUpdated;


		public AttributeCollection GetAttributes()
		{
			// The true argument makes TypeDescriptor ignore this class's custom descriptor and
			// return the default view.
			return TypeDescriptor.GetAttributes(this, true);
		}

		public string GetClassName()
		{
			return TypeDescriptor.GetClassName(this, true);
		}

		public string GetComponentName()
		{
			return TypeDescriptor.GetComponentName(this, true);
		}

		public TypeConverter GetConverter()
		{
			return TypeDescriptor.GetConverter(this, true);
		}

		public EventDescriptor GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(this, true);
		}

		public PropertyDescriptor GetDefaultProperty()
		{
			return TypeDescriptor.GetDefaultProperty(this, true);
		}

		public object GetEditor(Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(this, editorBaseType, true);
		}

		public EventDescriptorCollection GetEvents(Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents(this, attributes, true);
		}

		public EventDescriptorCollection GetEvents()
		{
			return TypeDescriptor.GetEvents(this, true);
		}

		public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
            // Built once; later calls reuse the first result until OnPropertiesUpdated resets the
            // field.
            if (globalizedProps == null)
            {
				PropertyDescriptorCollection oProps = TypeDescriptor.GetProperties(this, attributes, true);
                globalizedProps = new PropertyDescriptorCollection(null);
                foreach (PropertyDescriptor oProp in oProps)
                {
                    GlobalizedPropertyDescriptor gpd = new GlobalizedPropertyDescriptor(this, oProp);
                    // Subclasses decide through ForceReadOnly; the base answers false, which
                    // leaves editability to the wrapped descriptor.
                    if (ForceReadOnly(oProp))
                    {
                        gpd.SetForceReadOnly(true);
                    }
                    globalizedProps.Add(gpd);
                }

                // Sort returns a new collection, so the result has to be assigned back.
                globalizedProps = globalizedProps.Sort(new PropertySorter());
            }

            return globalizedProps;
		}

		public PropertyDescriptorCollection GetProperties()
		{
            // Same build as the overload that takes attributes, and it shares the same cache
            // field.
            if (globalizedProps == null)
            {
                PropertyDescriptorCollection oProps = TypeDescriptor.GetProperties(this, true);
                globalizedProps = new PropertyDescriptorCollection(null);
                foreach (PropertyDescriptor oProp in oProps)
                {
                    GlobalizedPropertyDescriptor gpd = new GlobalizedPropertyDescriptor(this, oProp);
					if (ForceReadOnly(oProp))
					{
						gpd.SetForceReadOnly(true);
					}
					globalizedProps.Add(gpd);
				}

                globalizedProps = globalizedProps.Sort(new PropertySorter());
            }

            return globalizedProps;
		}

		public object GetPropertyOwner(PropertyDescriptor pd)
		{
			// Each property's owner is this object, the component the wrapped descriptors read and
			// write.
			return this;
		}

		protected virtual bool PropertyFilter(PropertyDescriptor oProp)
		{
			return true;
		}

		protected virtual bool ForceReadOnly(PropertyDescriptor oProp)
		{
			return false;
		}

		protected virtual void Dispose(bool disposing)
        {
            // Drops all subscribers to the update event.
            propertiesUpdated = null;
        }

		public void Dispose()
		{
			Dispose(true);
		}

		public void InvalidValue(string propertyname, Exception exc)
		{
			InvalidValue(propertyname, exc, null);
		}

		/// <summary>
		/// A non-null exc records or replaces the error for the name; a null exc clears it and,
		/// recursively, the errors of the properties linked to it. For example, after
		/// InvalidValue("A", e, {"A","B"}), clearing A removes A's entry, then clears B and skips A
		/// itself so the recursion cannot loop.
		/// </summary>
		internal void InvalidValue(string propertyname, Exception exc, string[] otherProperties)
		{
			bool hasChanged = false;
			if (exc != null)
			{
				if (exceptions == null)
				{
					exceptions = new Dictionary<string, Exception>();                  
				}

				// Only a newly failing property counts as a change; the exception and any linked
				// properties are recorded so clearing can find them.
				if (!exceptions.ContainsKey(propertyname))
				{
					hasChanged = true;
				}
				// Replacing an existing error leaves hasChanged false, so the cache survives.
				exceptions[propertyname] = exc;
				if (otherProperties != null)
				{
					if (exceptionOtherProperties == null)
					{
						exceptionOtherProperties = new Dictionary<string, string[]>();
					}
					exceptionOtherProperties[propertyname] = otherProperties;
				}
			}
			else
			{
				if (exceptions != null && exceptions.ContainsKey(propertyname))
				{
					exceptions.Remove(propertyname);
					if (exceptionOtherProperties != null && exceptionOtherProperties.ContainsKey(propertyname))
					{
						foreach (string otherProperty in exceptionOtherProperties[propertyname])
						{
							if (otherProperty != propertyname)
							{
								InvalidValue(otherProperty, null, null);
							}
						}
						exceptionOtherProperties.Remove(propertyname);
					}
					hasChanged = true;
				}
			}

			// Only adding or removing an entry invalidates the cached descriptors.
			if (hasChanged)
			{
				OnPropertiesUpdated(this, null);
			}
		}

        public void OnPropertiesUpdated(object sender, EventArgs args)
        {
            // Setting the cache to null makes the next GetProperties call rebuild the descriptors,
            // including their forced read-only state.
            globalizedProps = null;
        }

        /// <summary>
        /// Raises propertiesUpdated with this object as the sender, when it has subscribers.
        /// </summary>
        private void InternalPropertiesUpdated(object sender, EventArgs args)
        {
            if (propertiesUpdated != null)
            {
                propertiesUpdated(this, args);
            }
        } 
	}
}
