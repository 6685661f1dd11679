using System;
using System.Windows.Forms;

using LorleFen.Windows.Common.Resources;

namespace LorleFen.Windows.Common
{
	/// <summary>
	/// Static entry points that build a MessageBoxExForm and show it modally.
	/// </summary>
	public class MessageBoxEx
	{
		public enum MessageBoxExIcon
		{ 
			None,
			Error,
			Exclamation,
			Question
		}

		public static void Show(string text)
		{
			Show(text, "");
		}

		public static void Show(string text, MessageBoxExIcon icon)
		{
			Show(text, "", icon);
		}

		public static void Show(string text, string details)
		{
			Show(text, details, MessageBoxExIcon.None);
		}

		/// <summary>
		/// Displays a MessageBoxEx dialog with details and an icon.
		/// </summary>
		/// <param name="text">The text to display in the dialog.</param>
		/// <param name="details">The details of the text to display in the details text box when the user clicks "Show details".</param>
		/// <param name="icon">The icon to display.</param>
		public static void Show(string text, string details, MessageBoxExIcon icon)
		{
			// With no icon the caption stays empty.
			string sTitle = "";

			switch (icon)
			{
				case MessageBoxExIcon.Error:
					sTitle = SYVETOResources.Error;
					break;

				case MessageBoxExIcon.Exclamation:
					sTitle = SYVETOResources.Warning;
					break;

				case MessageBoxExIcon.Question:
					sTitle = SYVETOResources.Question;
					break;

				case MessageBoxExIcon.None:
					break;

				default:
					// Guards against enum values cast from integers outside the declared members.
					throw new NotSupportedException(string.Format("Unsupported value for icon of {0}", icon.ToString()));
			}

			// A single OK button that is both the accept and the cancel button. Because both
			// indexes are 0, the form sets only AcceptButton.
			Show(sTitle, text, details, icon, 0, 0, new string[] {SYVETOResources.OK}, new DialogResult[] {DialogResult.OK} );
		}

		public static DialogResult Show(string caption, string text, MessageBoxExIcon icon, int acceptButtonIndex, int cancelButtonIndex, string[] buttonCaptions, DialogResult[] buttonResults)
		{
			return Show(caption, text, "", icon, acceptButtonIndex, cancelButtonIndex, buttonCaptions, buttonResults);
		}

		public static DialogResult Show(string caption, string text, string details, MessageBoxExIcon icon, int acceptButtonIndex, int cancelButtonIndex, string[] buttonCaptions, DialogResult[] buttonResults)
		{
			// The using block disposes the form after ShowDialog returns, and DialogResult can
			// still be read after the dialog has closed.
			using (MessageBoxExForm form = new MessageBoxExForm(caption, text, details, icon, buttonCaptions, buttonResults, acceptButtonIndex, cancelButtonIndex))
			{
				form.ShowDialog();
				return form.DialogResult;
			}
		}
	}
}
