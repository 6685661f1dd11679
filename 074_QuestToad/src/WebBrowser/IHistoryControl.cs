using System;
using System.Collections;

namespace Quest.Toad.WebBrowser
{
	/// <summary>
	/// A control with a back/forward history (the history buttons of its toolbar drive it).
	/// </summary>
	public interface IHistoryControl
	{
		ArrayList HistoryList { get; }
		int HistoryIndex { get; set; }
		void HistoryGoForward();
		void HistoryGoBackward();
		bool HistoryCanGoForward { get; }
		bool HistoryCanGoBack { get; }
		bool HistoryHasList { get; }
	}
}
