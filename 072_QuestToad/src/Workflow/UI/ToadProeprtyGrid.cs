using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Workflow.ComponentModel.Design;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Data;
using DevExpress.XtraVerticalGrid.Rows;

namespace Quest.Toad.Workflow.UI
{
    /// <summary>
    /// work around DevExpress bug retrieving properties, made protected by conversion
    /// </summary>
    public class ToadPropertyGrid : PropertyGridControl
    {
        /// <summary>
        /// copied from devexpress source, used to work around translation issues
        /// </summary>
        public override void RetrieveFields()
        {
            // Row rebuilding is wrapped in Begin/EndUpdate so the grid repaints once, and the
            // finally block ensures EndUpdate runs if retrieval throws.
            BeginUpdate();
            try
            {
                Rows.Clear();
                Hashtable objects = new Hashtable();
                RetrieveFields(SelectedObject, Rows, null, true, string.Empty, objects, new DescriptorContext(SelectedObject, null, this));
                RefreshVisibleRowsList();
            }
            finally
            {
                EndUpdate();
            }

        }

        /// <summary>
        /// Builds rows recursively; the objects table holds the objects currently being expanded,
        /// so a reference cycle stops instead of recursing forever.
        /// </summary>
        private void RetrieveFields(object source, VGridRows rows, TypeConverter converter, bool createCategories, string path, Hashtable objects, ITypeDescriptorContext context)
        {
            if (source == null) return;
            // Hashtable.Add throws if the same source is already on the current path.
            objects.Add(source, null);
            if (converter == null) converter = TypeDescriptor.GetConverter(source);
            SortedList categories = new SortedList();
            ArrayList uncategorizedRows = new ArrayList();
            // Result unused; the call is kept only for any side effect in the converter.
            converter.GetCreateInstanceSupported();
            Attribute[] attributes = new Attribute[base.BrowsableAttributes.Count];
            base.BrowsableAttributes.CopyTo(attributes, 0);
            PropertyDescriptorCollection properties = converter.GetProperties(context, source, attributes);
            if (properties == null)
                properties = TypeDescriptor.GetProperties(source, attributes);
            object propertyOwner = null;
            foreach (PropertyDescriptor pd in properties)
            {
                BaseRow row = new EditorRow(path + pd.Name);
                PropertyDescriptor descriptor = GetPropertyDescriptor(row, ref propertyOwner);
                if (descriptor == null)
                    continue;
                row.Properties.Caption = ParenthesizeCaption(descriptor.DisplayName,
                        ((ParenthesizePropertyNameAttribute)pd.Attributes[typeof(ParenthesizePropertyNameAttribute)]).NeedParenthesis);
                // The "Base Class" row is hidden by comparing its displayed caption.
                if (row.Properties.Caption == "Base Class") continue;
                if (descriptor.Converter.GetPropertiesSupported(context))
                {
                    object obj = pd.GetValue(source);
					if (obj != null && !objects.ContainsKey(obj))
					{
						RetrieveFields(obj, row.ChildRows, descriptor.Converter, false,
							row.Properties.FieldName + ".", objects,
							new DescriptorContext(source, pd, this));
						// Nested rows start collapsed.
						row.Expanded = false;
					}
                }
                // Nested levels are never grouped into categories, so their rows are added flat
                // beneath the parent row.
                if (descriptor.Category == null || !createCategories)
                    uncategorizedRows.Add(row);
                else
                {
                    ArrayList rowList = (ArrayList)categories[descriptor.Category];
                    if (rowList == null)
                    {
                        rowList = new ArrayList();
                        categories[descriptor.Category] = rowList;
                    }
                    rowList.Add(row);
                }
            }
            if (categories.Count > 0)
            {
                foreach (DictionaryEntry entry in categories)
                {
                    ArrayList rowList = (ArrayList)entry.Value;
                    CategoryRow row = new CategoryRow((string)entry.Key);
                    rows.Add(row);
                    row.ChildRows.AddRange((BaseRow[])rowList.ToArray(typeof(BaseRow)));
                }
                if (uncategorizedRows.Count > 0)
                {
                    // Uncategorized rows go into one unnamed category after the named ones, which
                    // the SortedList keeps in key order.
                    uncategorizedRows.Sort();
                    CategoryRow row = new CategoryRow();
                    rows.Add(row);
                    row.ChildRows.AddRange((BaseRow[])uncategorizedRows.ToArray(typeof(BaseRow)));
                }
            }
            else
            {
                rows.AddRange((BaseRow[])uncategorizedRows.ToArray(typeof(BaseRow)));
            }
            // Removing the source afterwards lets the same object appear again under a different
            // branch; only cycles are cut.
            objects.Remove(source);
        }

        private string ParenthesizeCaption(string caption, bool needParentheses)
        {
            if (!needParentheses)
                return caption;
            return "(" + caption + ")";
        }
    }

	/// <summary>
	/// PropertyOrderPair is a simple class that includes the name of
	/// a designer property and an integer order. Instances of this class
	/// are used to sort designer properties into a list.
	/// </summary>
	internal sealed class PropertyOrderPair : IComparable
	{
		int _order;
		string _name;

		/// <summary>The name of the property.
		/// <value>Specifies the name of the property.</value>
		/// </summary>
		public string Name
		{
			get {	return _name; }
		}
		
        /// <summary>
        /// Dfefines the realtive order of the property
        /// </summary>
        /// <param name="name">The name of the property.</param>
        /// <param name="order">
		/// Specifies the relative order of the property.
		/// Lower numbered properties are placed before higher numbered properties.
	 	/// </param>
       	public PropertyOrderPair(string name, int order)
		{
			_order = order;
			_name = name;
		}
		
		/// <summary>
		/// Implementation of the IComparable interface allows
		/// relative comparisons between PropertyOrderPairs by comparing the _order fields.
		/// </summary>
		/// <returns>
		/// Returns -1, 0, or 1 if this pairs order is less than, equal to, or greater
		/// than the compared object.
		/// </returns>
		public int CompareTo(Object obj)
		{
            int compareOrder = ((PropertyOrderPair)obj)._order;
            // if the orders are equal then sort by the name in ascending order
            if (compareOrder == _order)
                return String.Compare(_name, ((PropertyOrderPair)obj)._name);

			// Different orders never return 0, so equal names only matter when orders tie; for
			// example order 1 sorts before order 2.
			return (compareOrder > _order) ? -1 : 1;
		}
	}
}
