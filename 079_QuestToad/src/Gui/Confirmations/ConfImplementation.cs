/*
 * Wraps an icon as a confirmation parameter, built either directly from an Icon or from a
 * message-box icon code.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Quest.Toad.Gui.Confirmations
{
	public abstract class ConfParam
	{
		protected ConfParam () { }
		
	}
	public class ConfIcon : ConfParam
	{
		private Icon icon;
		public Icon Icon
		{
			get { return icon; }
		}
		public ConfIcon (MessageBoxIcon icon)
		{
			// Hand maps to the error icon; aliases such as Information and Warning share enum
			// values with the listed cases, and None leaves Icon null.
			switch (icon)
			{
				case MessageBoxIcon.Asterisk:
					this.icon = SystemIcons.Asterisk;
					break;
				case MessageBoxIcon.Hand:
					this.icon = SystemIcons.Error;
					break;
				case MessageBoxIcon.Exclamation:
					this.icon = SystemIcons.Exclamation;
					break;
				case MessageBoxIcon.Question:
					this.icon = SystemIcons.Question;
					break;
			}
		}

		public ConfIcon (Icon icon)
		{
			this.icon = icon;
		}	
	}
}
