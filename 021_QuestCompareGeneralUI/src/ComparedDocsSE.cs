/*
 * Forwards text length, reads, writes and appends to the document passed in, cast to
 * ITextDocument, and locks or unlocks both documents together for updates.
 */
using System;
using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.General.UI
{
	/// <summary>
	/// Contain compared documents.
	/// </summary>
	public class ComparedDocsSE : ComparedDocs, IComparedDocsSE
	{
		public ComparedDocsSE() : this(null, null, 0)
		{
		}

		public ComparedDocsSE(object docFirst, object docSecond) : this(docFirst, docSecond, 0)
		{
		}

		public ComparedDocsSE(object docFirst, object docSecond, int nInitLength)
		{
			DocFirst = docFirst;
			DocSecond = docSecond;
		}


		public override int GetTextLength(object oDocument)
		{
			// A document that is not an ITextDocument fails here with an InvalidCastException.
			return ((ITextDocument)oDocument).GetTextLength();
		}

		public override string GetText(object oDocument)
		{
			return ((ITextDocument)oDocument).GetText();
		}



		public override bool SetText(object oDocument, string sText)
		{
			return ((ITextDocument)oDocument).SetText(sText);
		}

		public override bool AddText(object oDocument, ref string sText)
		{
			return ((ITextDocument)oDocument).AddText(sText);
		}


		public override int BeginUpdate()
		{
			int nLockCount1 = ((ITextDocument)DocFirst).BeginUpdate();
			int nLockCount2 = ((ITextDocument)DocSecond).BeginUpdate();

			// Both documents are changed before the check, so the two counts must move in step; on
			// a mismatch the exception leaves both already incremented.
			if (nLockCount1 != nLockCount2)
			{
				// Error
				throw new System.ApplicationException("Quest.Compare.General.UI.ComparedDocsSE.BeginUpdate: Documents locks counts error.");
			}

			return nLockCount1;
		}

		public override int EndUpdate()
		{
			int nLockCount1 = ((ITextDocument)DocFirst).EndUpdate();
			int nLockCount2 = ((ITextDocument)DocSecond).EndUpdate();

			if (nLockCount1 != nLockCount2)
			{
				// Error
				throw new System.ApplicationException("Quest.Compare.General.UI.ComparedDocsSE.EndUpdate: Documents locks counts error.");
			}

			return nLockCount1;
		}
	}
}
