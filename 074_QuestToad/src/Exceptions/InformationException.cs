/*
 * Exception that carries an icon and a confirmation value alongside its message. Constructors that
 * take a MessageBoxIcon convert it through SetMessageBoxIcon. Those that take an Icon store it as
 * given, and those without an icon use the information system icon. Unless a confirmation is
 * passed in, every constructor sets it to GenericInformationExceptions. Help-link overloads pass
 * only the message to the base and then assign HelpLink, so they carry no inner exception.
 */
using System;

namespace Quest.Toad.Exceptions
{
	[Serializable]
	public class InformationException : BaseException
	{
		/// <summary>
		/// Null when SetMessageBoxIcon gets a value it does not map, or when a constructor is
		/// handed a null Icon.
		/// </summary>
		private System.Drawing.Icon icon;
		private Quest.Toad.Gui.Confirmations.Confirmations confirmation;

		public System.Drawing.Icon Icon
		{
			set { icon = value; }
			get { return icon; }
		}

		public Quest.Toad.Gui.Confirmations.Confirmations Confirmation
		{
			set { confirmation = value; }
			get { return confirmation; }
		}

		/// <summary>
		/// Maps MessageBoxIcon values onto SystemIcons; for example, Error gives SystemIcons.Error.
		/// Each call overwrites any icon set before.
		/// </summary>
		public void SetMessageBoxIcon(System.Windows.Forms.MessageBoxIcon val)
		{
			switch (val)
			{
				case System.Windows.Forms.MessageBoxIcon.Information:
					icon = System.Drawing.SystemIcons.Information;
					break;
				case System.Windows.Forms.MessageBoxIcon.Error:
					icon = System.Drawing.SystemIcons.Error;
					break;
				case System.Windows.Forms.MessageBoxIcon.Warning:
					icon = System.Drawing.SystemIcons.Warning;
					break;
				case System.Windows.Forms.MessageBoxIcon.Question:
					icon = System.Drawing.SystemIcons.Question;
					break;
				// Aliases such as Hand and Asterisk share the values of Error and Information, so
				// they match those cases. None and undefined values clear the icon.
				default:
					icon = null;
					break;
			}
		}

		#region Constructors

		/// <summary>
		/// The order of these two steps does not matter, because SetMessageBoxIcon only touches the
		/// icon field.
		/// </summary>
		public InformationException(System.Windows.Forms.MessageBoxIcon icon, string message)
			: base(message)
		{
			this.confirmation = Quest.Toad.Gui.Confirmations.Confirmations.GenericInformationExceptions;
			this.SetMessageBoxIcon(icon);
		}

		public InformationException(System.Windows.Forms.MessageBoxIcon icon, string message, Exception innerException)
			: base(message, innerException)
		{
			this.confirmation = Quest.Toad.Gui.Confirmations.Confirmations.GenericInformationExceptions;
			this.SetMessageBoxIcon(icon);
		}

		public InformationException(System.Windows.Forms.MessageBoxIcon icon, string message, string helpLink)
			:
			base(message)
		{
			this.HelpLink = helpLink;
			this.confirmation = Quest.Toad.Gui.Confirmations.Confirmations.GenericInformationExceptions;
			this.SetMessageBoxIcon(icon);
		}

		/// <summary>
		/// Unlike the MessageBoxIcon overloads, the Icon is stored as given, null included, with no
		/// mapping.
		/// </summary>
		public InformationException(System.Drawing.Icon icon, string message)
			: base(message)
		{
			this.Icon = icon;
			this.confirmation = Quest.Toad.Gui.Confirmations.Confirmations.GenericInformationExceptions;
		}

		public InformationException(System.Drawing.Icon icon, string message, Exception innerException)
			: base(message, innerException)
		{
			this.Icon = icon;
			this.confirmation = Quest.Toad.Gui.Confirmations.Confirmations.GenericInformationExceptions;
		}

		public InformationException(System.Drawing.Icon icon, string message, string helpLink)
			: base(message)
		{
			this.HelpLink = helpLink;
			this.Icon = icon;
			this.confirmation = Quest.Toad.Gui.Confirmations.Confirmations.GenericInformationExceptions;
		}

		public InformationException(string message)
			: base(message)
		{
			this.Icon = System.Drawing.SystemIcons.Information;
			this.confirmation = Quest.Toad.Gui.Confirmations.Confirmations.GenericInformationExceptions;
		}

		/// <summary>
		/// Same defaults as the message-only constructor, but no message is passed to the base.
		/// </summary>
		public InformationException()
		{
			this.Icon = System.Drawing.SystemIcons.Information;
			this.confirmation = Quest.Toad.Gui.Confirmations.Confirmations.GenericInformationExceptions;
		}

		/// <summary>
		/// The caller chooses the confirmation here instead of the generic default.
		/// </summary>
		public InformationException(System.Windows.Forms.MessageBoxIcon icon, Quest.Toad.Gui.Confirmations.Confirmations confirmation, string message)
			: base(message)
		{
			this.SetMessageBoxIcon(icon);
			this.confirmation = confirmation;
		}

		public InformationException(System.Windows.Forms.MessageBoxIcon icon, Quest.Toad.Gui.Confirmations.Confirmations confirmation, string message, Exception innerException)
			: base(message, innerException)
		{
			this.SetMessageBoxIcon(icon);
			this.confirmation = confirmation;
		}

		public InformationException(System.Windows.Forms.MessageBoxIcon icon, Quest.Toad.Gui.Confirmations.Confirmations confirmation, string message, string helpLink)
			:
			base(message)
		{
			this.HelpLink = helpLink;
			this.confirmation = confirmation;
			this.SetMessageBoxIcon(icon);
		}

		/// <summary>
		/// In the Icon-based forms the confirmation comes before the icon, while in the
		/// MessageBoxIcon forms it comes after.
		/// </summary>
		public InformationException(Quest.Toad.Gui.Confirmations.Confirmations confirmation, System.Drawing.Icon icon, string message)
			: base(message)
		{
			this.Icon = icon;
			this.confirmation = confirmation;
		}

		public InformationException(Quest.Toad.Gui.Confirmations.Confirmations confirmation, System.Drawing.Icon icon, string message, Exception innerException)
			: base(message, innerException)
		{
			this.Icon = icon;
			this.confirmation = confirmation;
		}

		public InformationException(Quest.Toad.Gui.Confirmations.Confirmations confirmation, System.Drawing.Icon icon, string message, string helpLink)
			: base(message)
		{
			this.HelpLink = helpLink;
			this.Icon = icon;
			this.confirmation = confirmation;
		}

		/// <summary>
		/// The caller chooses the confirmation, while the icon still defaults to
		/// SystemIcons.Information.
		/// </summary>
		public InformationException(Quest.Toad.Gui.Confirmations.Confirmations confirmation, string message)
			: base(message)
		{
			this.Icon = System.Drawing.SystemIcons.Information;
			this.confirmation = confirmation;
		}

		#endregion
	}
}
