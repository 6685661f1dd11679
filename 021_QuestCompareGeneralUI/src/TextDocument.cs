/*
 * Keeps an ITextDocument's text in a StringBuilder. SetText and ClearText replace the builder and
 * AddText appends to it. Every bool method returns true. Update locking is not counted:
 * BeginUpdate, EndUpdate and UpdateLockCount all return 0.
 */
using System.Windows.Forms;

namespace Quest.Compare.General.UI
{
	public class TextDocument : Quest.Compare.General.SysInterfaces.ITextDocument
	{
		/// <summary>
		/// Protected so that subclasses such as TextDocumentSE can measure the text their own way.
		/// </summary>
		protected System.Text.StringBuilder sbuilder;
		
		public TextDocument()
		{
			sbuilder = new System.Text.StringBuilder();
		}
		#region ITextDocument Members

		public virtual Quest.Compare.General.SysInterfaces.ITextDocument Document
		{
			get
			{
				return this;
			}
		}

		public virtual int UpdateLockCount
		{
			get
			{
				return 0;
			}
		}

		public virtual int GetTextLength()
		{
			return sbuilder.Length;
		}

		public virtual string GetText()
		{
			return sbuilder.ToString();
		}

		public virtual bool SetText(string sText)
		{
			// A null sText gives an empty builder rather than an exception.
			sbuilder = new System.Text.StringBuilder(sText);
			
			return true;
		}

		public virtual bool SetText(ref string sText)
		{
			sbuilder = new System.Text.StringBuilder(sText);
			
			return true;
		}
		
		public virtual bool AddText(string sText)
		{
			// Appending null leaves the text unchanged.
			sbuilder.Append(sText);
			return true;
		}

		public virtual bool AddText(ref string sText)
		{
			sbuilder.Append(sText);
			return true;
		}
		
		public virtual void ClearText()
		{
			sbuilder = new System.Text.StringBuilder();	
		}

		public virtual int BeginUpdate()
		{
			return 0;
		}

		public virtual int EndUpdate()
		{
			return 0;
		}

		#endregion
		
	}
}
