/*
 * Keeps elements in a sorted list under automatically generated integer IDs. Each element records
 * its own ID once it has been added. CreateItem builds an element from a type by reflection, adds
 * it, and then calls OnCreated, so that hook always runs after the ID is known.
 */
using System;
using System.Collections;
using System.Reflection;

using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.General.Sys
{
	public class ItemsAutoCollection : SortedListAuto, ISortedListAuto
	{
		#region Embedded classes

		public class Element : IIDObj
		{
			// <summary> 
			// Unique identificator in collection
			// </summary>
			private int m_nID = -1;
			
			#region Constructors

			/// <summary>
			/// Basic ctor
			/// </summary>
			public Element()
			{			
			}

			#endregion
			
			#region IIDObj Members
			public virtual int GetID()
			{
				return m_nID;
			}

			public virtual int SetID(int value)
			{
				m_nID = value;
				return m_nID;
			}
		    #endregion

			/// <summary>
			/// When element is added to collection and has its ID
			/// </summary>
			public virtual void OnCreated()
			{
			}
			
		}// end of the class Element
		#endregion
		public static int CreateItem(Type type, ItemsAutoCollection itemsautocol)
		{
			// Only a public parameterless constructor is found, and a type without one is rejected
			// before anything is added.
			ConstructorInfo ciCtor = type.GetConstructor(Type.EmptyTypes);
			
			if (ciCtor == null)
			{
				throw new ArgumentException("Type does not have a default constructor", "type");
			}
			
			int nNewID = itemsautocol.Add(ciCtor.Invoke(null) as object);
			((Element)(itemsautocol[nNewID])).OnCreated();
			return nNewID;
		}

		public virtual int CreateItem(Type type)
		{
			return CreateItem(type, this);
		}

		public override int Add(object oValue)
		{
			if (!(oValue is Element))
			{
				throw new ArgumentException("Parameter has to be Element or one derived from", "oValue");
			}

			Element element = oValue as Element;

			// base.Add draws a new unique ID and stores the element under it. SetID then both
			// records the ID on the element and returns it.
			return element.SetID(base.Add(element));
		}
		#region IDictionary members

		/// <summary>
		/// Method shouldn't be used because we have out newest Add() method & CreateItem(...)
		/// </summary>
		public void Add(object key, object oValue)
		{
			// Calls through a SortedList-typed reference reach SortedListAuto's override instead,
			// which forwards to Add(object).
			throw new NotImplementedException("Do not use this method instead use CreateItem() or Add().");
		}

		#endregion
	}
}
