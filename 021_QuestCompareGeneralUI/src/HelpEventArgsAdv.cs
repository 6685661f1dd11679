/*
 * Declares the handler signature for HelpEventArgsAdv events and IGUIDHelper. HelpSystem uses a
 * control as a help source only when this GUID is non-null.
 */
using System;
using System.Windows.Forms;

using Quest.Compare.General.UI.Help;

namespace Quest.Compare.General.UI
{

	#region HelpEventHandlerAdv Delegate

	public delegate void HelpEventHandlerAdv( object sender, HelpEventArgsAdv e );
		
	#endregion HelpEventHandlerAdv Delegate

	#region IGUIDHelper


	public interface IGUIDHelper
	{
		string GUID { 
			get; 
			set;
		}

	}

	#endregion IGUIDHelper
}
