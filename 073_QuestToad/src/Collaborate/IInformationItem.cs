/*
 * Defines what every collaboration feed entry exposes: its display details and item-specific
 * actions for details and a context menu.
 */
namespace Quest.Toad.Collaborate
{
	using System;
	
	using DevExpress.XtraBars;
	
	public interface IInformationItem
	{
		void ShowItemDetails();
		
		void PopulateContextMenu(PopupMenu menu);
		
		string Title { get; }
		
		string Description { get; }
		
		DateTime Timestamp { get; }
		
		string Author { get; }
	} // Interface IInformationItem
} // Namespace
