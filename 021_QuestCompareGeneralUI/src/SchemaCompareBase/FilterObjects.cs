using System;
using System.Collections;
using Quest.Compare.Schema.Common.PlInterfaces;
using System.Xml.Serialization;

namespace Quest.Compare.General.UI.SchemaCompareBase
{
	/// <summary>
	/// Класс отвечает за хранение статусов для SQLObject, в дальнейшем используется для
	/// принятия решения о том быть или не быть.
	/// </summary>
	[Serializable] // атрибут обеспечивает возможность сохранения объекта в xml.
	public class FilterObjects
	{
		/// <summary>
		/// Если true - то мы автоматически вызываем применения фильтра при event OnApplyFilter.
		/// Если false - то нужно применить вручную фильтр или же поменять AutoFilter = true
		///  и подождать события.
		/// </summary>
		private bool m_AutoFilter;
		[XmlIgnore] // атрибут обеспечивает исключение данного поля при сохранении объекта в xml.
		public bool AutoFilter
		{
			get { return m_AutoFilter; }
			set 
			{
				if (m_AutoFilter != value)
					m_AutoFilter = value; 
			}
		}

		/// <summary>
		/// Maps each SQLObject given to the constructor to its enabled flag. Only those keys can
		/// ever be changed.
		/// </summary>
		private Hashtable m_htStatuses = new Hashtable();

		public FilterObjects(SQLObject[] arFilterObjectTypes)
		{
			// Every type starts enabled. A duplicate entry in the array makes Hashtable.Add throw.
			foreach (SQLObject sqlObject in arFilterObjectTypes)
			{
				m_htStatuses.Add(sqlObject, true);
			}
		}

		public bool GetStatus(SQLObject sqlType)
		{
			// A type with no entry yields null, and Convert.ToBoolean(null) is false, so it reads
			// as disabled.
			return Convert.ToBoolean(m_htStatuses[sqlType]);
		}

		public void SetStatus(SQLObject sqlType, bool bValue)
		{	
			if (m_htStatuses.ContainsKey(sqlType) == false)
				return;

			// The event fires only on an actual change, and only when AutoFilter is on.
			if (GetStatus(sqlType) != bValue)
			{
				m_htStatuses[sqlType] = bValue;
				TryToApplyFilter();
			}
		}

		#region Events
		public event EventHandler OnApplyFilter; //Apply to the tree

		private void TryToApplyFilter()
		{
			if (AutoFilter && OnApplyFilter != null)
				OnApplyFilter(this, EventArgs.Empty);
		}
		#endregion
	}
}
