/*
 * Declares the handler signature for combo-filling events that carry ComboEventArgs.
 */
using System;
using DevExpress.XtraEditors;

namespace Quest.Compare.General.UI
{

	#region FillRegBoxHandler Delegate

	public delegate void FillComboEventHandler( object sender, ComboEventArgs args );
		
	#endregion FillRegBoxHandler Delegate
}
