/*
 * Ordered list of WizardLink entries, with a new link wrapping each step as it is added or
 * inserted. Lookups by control reference or by StepName return the first match.
 */
using System;
using System.Collections;

namespace Quest.Windows.UI.Wizard
{
	/// <summary>
	/// The form's steps in order. Indexers answer null for an index out of range or an unknown
	/// step name.
	/// </summary>
	public class WizardLinkCollection : CollectionBase
	{
		public WizardLink this[int index]
		{
			// An index that is negative or at least Count gives null instead of throwing.
			get { return index >= 0 && index < Count ? (WizardLink)List[index] : null; }
		}

		public WizardLink this[string name]
		{
			// An unknown name gives IndexOf -1, which the integer indexer turns into null.
			get { return this[IndexOf(name)]; }
		}

		public int Add(IWizardControl control)
		{
			return List.Add(new WizardLink(control));
		}

		public void Insert(int index, IWizardControl control)
		{
			List.Insert(index, new WizardLink(control));
		}

		public int IndexOf(WizardLink link)
		{
			return List.IndexOf(link);
		}

		public int IndexOf(IWizardControl control)
		{
			for(int i = 0; i < Count; i++)
			{
				if(this[i].Control == control)
				{
					return i;
				}
			}
			return -1;
		}

		public int IndexOf(string name)
		{
			for(int i = 0; i < Count; i++)
			{
				// Names compare exactly and case-sensitively; with duplicate names the first step
				// wins.
				if(this[i].Control.StepName == name)
				{
					return i;
				}
			}
			return -1;
		}

		public void Remove(string name)
		{
			int index = IndexOf(name);
			// An unknown name removes nothing.
			if(index >= 0)
			{
				RemoveAt(index);
			}
		}
	}
}
