using System.Windows.Forms;

namespace Quest.Compare.General.UI.SchemaCompareBase
{
	/// <summary>
	/// Represents Real state of Comparator. Changes only when state really changed by Comparator.
	/// </summary>
	public class SchemaState
	{
		/// <summary>
		/// All flags start false, so a new instance describes a comparator that is neither
		/// connected, built nor busy.
		/// </summary>
		private bool m_ConnectedToServers;
		private bool m_DBObjectsTreeBuilt;
		private bool m_IsCheckedAll;
		private bool m_WizardCompleted;
		private bool m_Processing;

		public SchemaState()
		{}

		/// <summary>
		/// True if ICompareObject is connected to both Servers
		/// </summary>
		public bool ConnectedToServers
		{
			get { return m_ConnectedToServers; }
			// Setters assign only on a real change and raise no notification. Readers must poll,
			// and nothing here keeps Processing and WizardCompleted consistent with each other.
			set
			{
				if (m_ConnectedToServers != value)
					m_ConnectedToServers = value;
			}
		}
		/// <summary>
		/// True if Databases tree is obtained in main ICompareObject tree 
		/// </summary>
		public bool DBObjectsTreeBuilt
		{
			get { return m_DBObjectsTreeBuilt; }
			set
			{
				if (m_DBObjectsTreeBuilt != value)
					m_DBObjectsTreeBuilt = value;
			}
		}
		/// <summary>
		/// True if all checkboxes are checked in main ICompareObject tree 
		/// </summary>
		public bool IsCheckedAll
		{
			get { return m_IsCheckedAll; }
			set
			{
				if (m_IsCheckedAll != value)
					m_IsCheckedAll = value;
			}
		}
		/// <summary>
		/// Set to true when wizard completed tree from Servers, in another word - When everything is ready to synchronize.
		/// This should be false when tree is in process of building.
		/// </summary>
		public bool WizardCompleted
		{
			get { return m_WizardCompleted; }
			set
			{
				if (m_WizardCompleted != value)
					m_WizardCompleted = value;
			}
		}
		/// <summary>
		/// Means that ICompareObject is in process of work
		/// </summary>
		public bool Processing
		{
			get { return m_Processing; }
			set
			{
				if (m_Processing != value)
					m_Processing = value;
			}
		}
	}
}
