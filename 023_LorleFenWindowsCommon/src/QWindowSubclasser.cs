/*
 * Hooks a native window's message procedure so that one chosen message is also handed to a
 * delegate, either before or after the window handles it. The public wrapper creates the
 * NativeWindow subclass and attaches it to the handle at construction. Each subscription stores a
 * single message id, delegate and timing, and replaces any earlier one. Dispose releases the
 * handle, so messages then reach only the window's own procedure.
 */
using System;
using System.Windows.Forms;

namespace LorleFen.Windows.Common
{
	public class QWindowSubclasser : IDisposable
	{
        SubclassHWnd subclassHWnd;

        public QWindowSubclasser(IntPtr hWnd)
		{
            subclassHWnd = new SubclassHWnd();
            subclassHWnd.AssignHandle(hWnd);
		}

        public void SubscribeToMessage(uint messageId, MessageDelegate messageDelegate, MessageInterventionType messageInterventionType)
        {
            subclassHWnd.SubscribeToMessage(messageId, messageDelegate, messageInterventionType);
        }

        public void Dispose()
        {
            // Releases the handle so that the subclass is detached from the window, then drops
            // the reference.
            if (subclassHWnd != null)
            {
                subclassHWnd.ReleaseHandle();
            }
            subclassHWnd = null;
        }
    }

	internal class SubclassHWnd : NativeWindow
	{
		uint messageId;

		MessageDelegate messageDelegate;

		MessageInterventionType messageInterventionType;

		protected override void WndProc(ref Message m)
		{
			// The delegate gets the message by reference, so a before-subscriber can change what
			// the base procedure receives.
			if (m.Msg == messageId)
			{
				if (messageDelegate != null)
				{
					if (messageInterventionType == MessageInterventionType.BeforeMessageProcessed)
					{
						messageDelegate(ref m);
					}
				}
			}

			// The base method must be called so that the message is processed.
			base.WndProc(ref m);

			// This is checked again after base processing, so an after-subscriber can read or
			// overwrite m.Result as set by the window.
			if (m.Msg == messageId)
			{
				if (messageDelegate != null)
				{
					if (messageInterventionType == MessageInterventionType.AfterMessageProcessed)
					{
						messageDelegate(ref m);
					}
				}
			}
		}

		public void SubscribeToMessage(uint messageId, MessageDelegate messageDelegate, MessageInterventionType messageInterventionType)
		{
			this.messageId = messageId;
			this.messageDelegate = messageDelegate;
			this.messageInterventionType = messageInterventionType;
		}
	}
}
