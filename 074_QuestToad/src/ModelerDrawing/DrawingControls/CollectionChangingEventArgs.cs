using System;
using System.ComponentModel;

namespace Quest.Toad.ModelerDrawing.DrawingControls
{
	/// <summary>
	/// Arguments of a coming change to one of the diagram's collections; a listener sets Cancel to
	/// keep the collection as it is.
	/// </summary>
	public class CollectionChangingEventArgs : EventArgs
	{
		private readonly CollectionChangeAction m_action;
		private readonly object m_element;

		public CollectionChangingEventArgs(CollectionChangeAction action, object element)
		{
			m_action = action;
			m_element = element;
		}

		public CollectionChangeAction Action
		{
			get { return m_action; }
		}

		public object Element
		{
			get { return m_element; }
		}

		public bool Cancel { get; set; }
	}
}
