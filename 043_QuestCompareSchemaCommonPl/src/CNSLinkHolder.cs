/*
 * Refers to a named item by its owner collection and id rather than holding it directly. On each
 * read it resolves the item again through the collection's dictionary indexer.
 */
using System;
using System.Collections;

using Quest.Compare.Schema.Common.PlInterfaces;
using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.Schema.Common.Pl
{
	/// <summary>
	/// Will be used as a Tag property for some controls.
	/// It links control with element of some schema.
	/// </summary>
	public class CNSLinkHolder 
	{
		ICNSNamedCollection		m_icnsnamedCollection;
		int						m_nId = -1;

		public CNSLinkHolder()
		{
		}

		public CNSLinkHolder(ICNSNamedItem iItem)
			: this()
		{
			this.Node = iItem;
		}

		public ICNSNamedItem Node
		{
			get
			{
				// If either field is unset, the link is empty and no lookup is made.
				if (m_icnsnamedCollection == null || m_nId < 0)
					return null;

				return ((IDictionary) m_icnsnamedCollection)[m_nId] as ICNSNamedItem;
			}
			set
			{
				if (value == null)
				{
					m_icnsnamedCollection = null;
					m_nId = -1;
				}
				else
				{
					// On invalid input both fields are cleared before throwing, so a failed set
					// leaves the holder empty rather than still pointing at the previous item.
					if (value.GetOwnerCollection() == null)
					{
						m_icnsnamedCollection = null;
						m_nId = -1;
						throw new ApplicationException("Owner collection cannot be null on set LinkHolder value.");
					}
					if (value.GetID() < 0)
					{
						m_icnsnamedCollection = null;
						m_nId = -1;
						throw new ApplicationException("Objects id cannot be less than zero on set LinkHolder value.");
					}
					m_icnsnamedCollection = value.GetOwnerCollection();
					m_nId = value.GetID();
				}
			}
		}
	}
}
