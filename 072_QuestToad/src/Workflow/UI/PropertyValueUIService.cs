/*
 * Collects the property-value UI items that registered handlers supply for a property. Handlers
 * are chained into one delegate; a query runs them all against one shared list, copies the list
 * into an array and empties it for the next call. Change notifications are passed straight on to
 * subscribers of the items-changed event.
 */
namespace Quest.Toad.Workflow.UI
{
    using System;
    using System.ComponentModel;
    using System.Collections;
    using System.Drawing.Design;

    /// <summary>
    /// Property value UI service for the designer. Collects the UI items supplied by the registered
    /// PropertyValueUIHandler delegates for a property.
    /// </summary>
    public sealed class PropertyValueUIService : IPropertyValueUIService
    {
        /// <summary>
        /// Multicast delegate of all added handlers; adding one twice makes it run twice, and
        /// removing one that was never added changes nothing.
        /// </summary>
        private PropertyValueUIHandler handler = null;
        private EventHandler          notifyHandler = null;
        /// <summary>
        /// Reused between calls and only touched under the lock, where it is emptied after each
        /// copy.
        /// </summary>
        private ArrayList             itemList = null;

        public PropertyValueUIService()
        {
        }
        /// <summary>
        /// "Implements IPropertyUIValueService.PropertyUIValueItemsChanged"
        /// </summary>
        event EventHandler IPropertyValueUIService.PropertyUIValueItemsChanged
        {
            add
            {
                notifyHandler+= value;
            }
            remove
            {
                notifyHandler-= value;
            }
        }
		
        /// <summary>
        /// "Implements IPropertyUIValueService.AddPropertyUIHandler"
        /// </summary>
		 void IPropertyValueUIService.AddPropertyValueUIHandler(PropertyValueUIHandler newHandler)
        {
            
            if (newHandler == null)
                throw new ArgumentNullException("newHandler");

            handler+= newHandler;
        }
		
        /// <summary>
        /// "Implements IPropertyUIValueService.GetPropertyUIValue"
        /// </summary>
		PropertyValueUIItem[] IPropertyValueUIService.GetPropertyUIValueItems(ITypeDescriptorContext context, PropertyDescriptor propDesc)
		{
			int count;
            PropertyValueUIItem[] rval;
            
            if (propDesc == null)
                throw new ArgumentNullException("propDesc");

            // With no handler the result is an empty array, but when handlers run and add nothing
            // the method falls through and returns null.
            if (this.handler == null)
                return new PropertyValueUIItem[0];

			lock(this)
			{
				// reuse the item list object
				if (itemList == null)
					itemList = new ArrayList();

				// Each handler in the chain appends its items, so two handlers adding one item
				// each yield an array of two.
				handler(context, propDesc, itemList);
				count = itemList.Count;
				if (count > 0)
				{
					rval = new PropertyValueUIItem[count];
					itemList.CopyTo(rval, 0);
					itemList.Clear();
					return rval;
				}
			}

            return null;
		}
		
        /// <summary>
        /// "Implements IPropertyUIValueService.NotifyPropertyValueUIItemChanged"
        /// </summary>
        void IPropertyValueUIService.NotifyPropertyValueUIItemsChanged()
        {
            if (notifyHandler != null)
                notifyHandler(this, EventArgs.Empty);
        }

        /// <summary>
        /// "Implements IPropertyUIValueService.RemovePropertyUIHandler"
        /// </summary>
		void IPropertyValueUIService.RemovePropertyValueUIHandler(PropertyValueUIHandler newHandler)
        {
            if (newHandler == null)
                throw new ArgumentNullException("newHandler");

            handler-= newHandler;
        }
    }
}
