/*
 * Contracts for keyed menu items, the item list that holds them, a menu that creates items, and an
 * operator dialog.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Quest.JobManagement
{
	public interface IItem
	{
		string key {get;}
		bool IsCustom {get;}
		bool IsVisible { get; }
	}

	public interface IItems : IList<IItem>
	{ 
		void Add(IItem item);
		void Add(IItem item, string key_after);
		bool Remove(IItem item);
		bool Remove(string key);

		/// <summary>
		/// Lookup by string key, alongside the integer indexer that IList&lt;IItem&gt; already
		/// provides.
		/// </summary>
		IItem this[string key]{get;}
	}

	public interface IMenuItem: IItem
	{
		string Text {get; set;}
		bool IsEnable {get; set;}
		bool IsDefault { get; set; }
		/// <summary>
		/// Click hands handlers a single IJobEventArgs, and Click2 hands them a list of them.
		/// </summary>
		event Click Click;
		event Click2 Click2;
	}

	public interface IMenu
	{
		IItems Items {get;}
		IMenuItem CreateMenuItem(string key, string text);
		ISeparItem CreateSeparItem(string key);
	}

	public interface IOperatorProperties
	{
		DialogResult ShowDialog();

		string OperatorName {get;}
	}
}
