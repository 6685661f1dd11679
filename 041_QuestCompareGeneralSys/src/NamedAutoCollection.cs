/*
 * Extends the ID-keyed collection with a side table from element Name to ID, so elements can be
 * found by name. Add writes the table, and Clear, Remove and RemoveAt delete from it before
 * changing the underlying list. The table therefore stays in step only when changes go through
 * these members.
 */
using System;
using System.Collections;

using Quest.Compare.General.SysInterfaces;
using System.Reflection;

namespace Quest.Compare.General.Sys
{
	public class NamedAutoCollection : ItemsAutoCollection, INamedAutoCollection
	{
		#region Embedded classes
		
		/// <summary>
		/// This nested Element hides the base one, so the checks in this class require this Element
		/// type. A plain ItemsAutoCollection.Element is rejected.
		/// </summary>
		public new class Element : ItemsAutoCollection.Element, IFullNamedObject
		{
			private string m_sName = string.Empty;
			private string m_sFullName = string.Empty;

			public Element():base()
			{}

			#region IFullNamedObject Members
			
			public virtual string FullName
			{
				get
				{
					return m_sFullName;
				}
				set
				{
					m_sFullName = value;
				}
			}
			#endregion
			#region INamedObject Members

			public string Name
			{
				get 
				{
					return m_sName;
				}
				set
				{
					m_sName = value;
				}
			}

			#endregion

		}// end of embedded class Element
		#endregion

		/// <summary> 
		/// Hashtable for  names 
		/// </summary>
		protected Hashtable m_hashtableNames;

		public NamedAutoCollection() : base()
		{
			m_hashtableNames = new Hashtable();
		}
		

		/// <summary>
		/// Works with any ItemsAutoCollection. When the target is not a NamedAutoCollection, no
		/// name entry is recorded.
		/// </summary>
		public static int CreateItem(Type type, string sName, string sFullName, ItemsAutoCollection itemsautocol)
		{
			ConstructorInfo ciCtor = type.GetConstructor(Type.EmptyTypes);

			if (ciCtor == null)
				throw new ArgumentException("Type does not have a default constructor", "type");

			Element element = ciCtor.Invoke(null) as Element;

			if (element == null)
				throw new ArgumentException("Parameter has to be Element or one derived from", "oValue");

			// Name and FullName are set before Add, because Add keys the table by Name at that
			// moment.
			element.Name = sName;
			element.FullName = sFullName;
			int nNewID = itemsautocol.Add(element);

			((Element)(itemsautocol[nNewID])).OnCreated();
			return nNewID;
		}

		public int CreateItem(Type type, string sName, string sFullName)
		{
			return CreateItem(type, sName, sFullName, this);
		}


		public override int Add(object oValue)
		{
			if (!(oValue is Element))
				throw new ArgumentException("Parameter has to be Element or one derived from", "oValue");

			Element element = oValue as Element;
            
			int nReturn = element.SetID(base.Add(element));
			// A repeated Name overwrites the earlier mapping, so only the last element added under
			// that name stays reachable by name.
			m_hashtableNames[element.Name] = nReturn;
			return nReturn;
		}

		public override void Clear()
		{
			m_hashtableNames.Clear();
			base.Clear();
		}
        
		public override void Remove(object key)
		{	
			m_hashtableNames.Remove(
				((IFullNamedObject)(this[key] as IFullNamedObject)).Name);
			base.Remove(key);
		}

		public override void RemoveAt(int index) 
		{
			IFullNamedObject fnoToDelete = (IFullNamedObject)this.GetByIndex(index);
			m_hashtableNames.Remove(fnoToDelete.Name);

			base.RemoveAt(index);
		}

		#region INamedAutoCollection Members
		
		public virtual IIDObj GetByName(string sFullName)
		{	
			// The table is keyed by Name, despite the parameter name. An absent name yields null,
			// and unboxing null to int throws NullReferenceException, so call ContainsName first.
			int nKey = (int)(m_hashtableNames[sFullName]);
			return (IIDObj)this[nKey];
		}
		/// <summary>
		/// Check if contains by its name
		/// </summary>
		/// <param name="sFullName">Full name to look for.</param>
		/// <returns>If it's contained or not.</returns>
		public virtual bool ContainsName(string sFullName)
		{
			return m_hashtableNames.ContainsKey(sFullName);
		}
		#endregion
	}
}
