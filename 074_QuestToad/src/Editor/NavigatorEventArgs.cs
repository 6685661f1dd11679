using System;

namespace Quest.Toad.Editor
{
	/// <summary>
	/// Tells whether the code navigator is shown and which node has the focus.
	/// </summary>
	public class NavigatorEventArgs : EventArgs
	{
		private readonly bool showNavigator;
		private readonly NavigatorNode focusedNode;

		public NavigatorEventArgs(bool showNavigator, NavigatorNode focusedNode)
		{
			this.showNavigator = showNavigator;
			this.focusedNode = focusedNode;
		}

		public bool ShowNavigator
		{
			get { return showNavigator; }
		}

		public NavigatorNode FocusedNode
		{
			get { return focusedNode; }
		}
	}
}
