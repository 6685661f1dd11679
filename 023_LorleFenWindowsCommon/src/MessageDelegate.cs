using System;
using System.Windows.Forms;

namespace LorleFen.Windows.Common
{
	/// <summary>
	/// Runs for a subscribed window message; it gets the message by ref so that it can change it.
	/// </summary>
	public delegate void MessageDelegate(ref Message message);
}
