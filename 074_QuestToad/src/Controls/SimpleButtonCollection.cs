/*
 * Keeps a typed list of DevExpress SimpleButton controls on top of CollectionBase and reports
 * changes through CollectionUpdated. Add, Insert, Remove and Clear raise that event before they
 * touch the inner list, so handlers still see the old contents.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace Quest.Toad.Controls
{
	public sealed class SimpleButtonCollection : CollectionBase
	{
		public event CollectionChangeEventHandler CollectionUpdated;
		public int Add(DevExpress.XtraEditors.SimpleButton item)
		{
			if (CollectionUpdated!=null)
				CollectionUpdated(this, new CollectionChangeEventArgs(CollectionChangeAction.Add, item));
			return List.Add(item);
		}
		public void Insert(int index, DevExpress.XtraEditors.SimpleButton item)
		{
			// An insert is reported with the Add action, and the event args carry no index.
			if (CollectionUpdated!=null)
				CollectionUpdated(this, new CollectionChangeEventArgs(CollectionChangeAction.Add, item));
			List.Insert(index, item);
		}
		public void Remove(DevExpress.XtraEditors.SimpleButton item)
		{
			if (CollectionUpdated!=null)
				CollectionUpdated(this, new CollectionChangeEventArgs(CollectionChangeAction.Remove, item));
			List.Remove(item);
		}
		public void Clear()
		{
			// Clear reports a single Refresh with a null element, not one Remove per button.
			if (CollectionUpdated!=null)
				CollectionUpdated(this, new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null));
			List.Clear();
		}
		public bool Contains(DevExpress.XtraEditors.SimpleButton item)
		{
			return List.Contains(item);
		}
		public int IndexOf(DevExpress.XtraEditors.SimpleButton item)
		{
			return List.IndexOf(item);
		}
		public void CopyTo(DevExpress.XtraEditors.SimpleButton[] array, int index)
		{
			List.CopyTo(array, index);
		}
		public DevExpress.XtraEditors.SimpleButton this[int index]
		{
			get { return (DevExpress.XtraEditors.SimpleButton)List[index]; }
		}
	}
}
