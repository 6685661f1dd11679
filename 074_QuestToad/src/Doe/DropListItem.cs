/*
 * A list entry that wraps one Trl for the drop form. At construction it copies the Trl's image
 * index and drop options when the Trl supports them. It uses the Trl's description as both its
 * value and its display text.
 */
using DevExpress.XtraEditors.Controls;
using Quest.Toad.Trl;

namespace Quest.Toad.Doe
{
	public class DropListItem : ImageListBoxItem 
	{
		protected ITrl				trl;
		/// <summary>
		/// Stays null when the Trl offers no drop options, which keeps the item out of the property
		/// grid.
		/// </summary>
		protected object			options = null;
		
		public DropListItem(ITrl trl) : base()
		{
			this.trl = trl;
			ITrlImages itrlImage = trl as ITrlImages;
			if(itrlImage != null) 
				ImageIndex = itrlImage.ImageIndex;

			ITrlDropOption itrlOption = trl as ITrlDropOption;
			if (itrlOption != null)
				options = itrlOption.DropOptions;
			// Value is set only once here, while ToString reads the description each time it is
			// called.
			Value = Description;
		}

		public virtual string Description
		{
			get { return trl.Description; }
		}

		public ITrl Trl
		{
			get { return trl; }
		}

		public object Options	
		{
			get	{	return options;	}
			set	{	options = value;}
		}

		public override string ToString()
		{
			return Description;
		}
	}
}
