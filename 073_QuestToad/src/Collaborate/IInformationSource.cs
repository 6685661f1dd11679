/*
 * Defines a collaboration feed provider that reports new entries and busy-state changes through
 * events, supports refresh and posting, and must be disposed.
 */
namespace Quest.Toad.Collaborate
{
	using System;
	
	using Image = System.Drawing.Image;
	
	public delegate void InformationItemAddedHandler(object sender, InformationItemAddedArgs args);
	
	public interface IInformationSource : IDisposable
	{
		string Name { get; }
		
		Image Icon { get; }
		
		void ShowNewPost();
		
		bool CanPost { get; }
		
		bool Processing { get; }
		
		void Refresh();
		
		event InformationItemAddedHandler ItemAdded;
		
		event EventHandler ProcessingChanged;
	} // Interface IInformationSource
} // Namespace
