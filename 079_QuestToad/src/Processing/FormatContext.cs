/*
 * Carries the settings and outcome of one message display: result, message, caption, details text,
 * whether the details start expanded, image, a caption-change flag, a view and a close-and-rethrow
 * flag. It has no logic of its own, since each property just reads or writes its own field. Unset
 * values keep their defaults: null text and image, false flags and DialogResult.None.
 */
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace Quest.Toad.Processing
{
	public sealed class FormatContext
	{
		/// <summary>
		/// Hiding the backing fields from the debugger leaves only the properties visible;
		/// m_closeAndRethrow lacks this attribute, so it shows up as both a field and a property.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DialogResult m_result;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string m_message;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string m_caption;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string m_details;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool m_isDetailsOpened;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Image m_image;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool m_changeCaption;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ProcessControlViews m_view;
		
		private bool m_closeAndRethrow;
		

		public DialogResult Result
		{
			// Step-through keeps the debugger from stopping inside these one-line accessors.
			[DebuggerStepThrough]
			get { return m_result; }
			
			[DebuggerStepThrough]
			set { m_result = value; }
		}

		public string Message
		{
			[DebuggerStepThrough]
			get { return m_message; }
			
			[DebuggerStepThrough]
			set { m_message = value; }
		}

		public string Caption
		{
			[DebuggerStepThrough]
			get { return m_caption; }
			
			[DebuggerStepThrough]
			set { m_caption = value; }
		}

		public string Details
		{
			[DebuggerStepThrough]
			get { return m_details; }

			[DebuggerStepThrough]
			set { m_details = value; }
		}

		/// <summary>
		/// This is only a flag; nothing here checks that Details is non-empty when it is true.
		/// </summary>
		public bool IsDetailsOpened
		{
			[DebuggerStepThrough]
			get { return m_isDetailsOpened; }

			[DebuggerStepThrough]
			set { m_isDetailsOpened = value; }
		}

		public Image Image
		{
			[DebuggerStepThrough]
			get { return m_image; }
			
			[DebuggerStepThrough]
			set { m_image = value; }
		}

		public bool ChangeCaption
		{
			[DebuggerStepThrough]
			get { return m_changeCaption; }
			
			[DebuggerStepThrough]
			set { m_changeCaption = value; }
		}
		public ProcessControlViews View
		{
			[DebuggerStepThrough]
			get { return m_view; }

			[DebuggerStepThrough]
			set { m_view = value; }
		}

		public bool CloseAndRethrow
		{
			[DebuggerStepThrough]
			get { return m_closeAndRethrow; }
			
			[DebuggerStepThrough]
			set { m_closeAndRethrow = value; }
		}
	}
}
