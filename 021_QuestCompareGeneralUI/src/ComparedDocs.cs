using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.General.UI
{
	/// <summary>
	/// Contain compared documents.
	/// </summary>
	public class ComparedDocs : IComparedDocs
	{
		private object m_docDocFirst;
		private object m_docDocSecond;
		/// <summary>
		/// Changed only by BeginUpdate and EndUpdate here; subclasses may track the count on the
		/// documents instead.
		/// </summary>
		private int    m_nUpdateLockCount;

		public ComparedDocs()
		{
		}

		/// <summary>
		/// Dispose resources
		/// </summary>
		public virtual void Dispose()
		{
			Dispose(true);
		}


		/// <summary>
		/// Overloaded!
		/// Dispose resources
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
		}


		/// <summary>
		/// First compared document!
		/// </summary>
		public virtual object DocFirst
		{
			get
			{
				return m_docDocFirst;
			}
			set
			{
				m_docDocFirst = value;
			}
		}

		/// <summary>
		/// Second compared document!
		/// </summary>
		public virtual object DocSecond
		{
			get
			{
				return m_docDocSecond;
			}
			set
			{
				m_docDocSecond = value;
			}
		}

		/// <summary>
		/// Document update lock . Both document must have the same value.
		/// </summary>
		public virtual int UpdateLockCount
		{
			get
			{
				return m_nUpdateLockCount;
			}
		}



		public virtual int GetTextLengthFirst()
		{
			return GetTextLength(DocFirst);
		}

		public virtual int GetTextLengthSecond()
		{
			return GetTextLength(DocSecond);
		}

		/// <summary>
		/// Base implementation holds no real document and reports zero length; subclasses override
		/// it to read the actual document.
		/// </summary>
		public virtual int GetTextLength(object oDocument)
		{
			return string.Empty.Length;
		}


		public virtual string GetTextFirst()
		{
			return GetText(DocFirst);
		}

		public virtual string GetTextSecond()
		{
			return GetText(DocSecond);
		}

		/// <summary>
		/// Base implementation always returns an empty string; subclasses supply the real text.
		/// </summary>
		public virtual string GetText(object oDocument)
		{
			return string.Empty;
		}



		public virtual bool SetTextFirst(string sText)
		{
			return SetText(DocFirst, sText);
		}

		public virtual bool SetTextSecond(string sText)
		{
			return SetText(DocSecond, sText);
		}

		/// <summary>
		/// Base implementation stores nothing and reports success, so the ClearText and AddText
		/// built on it do nothing here.
		/// </summary>
		public virtual bool SetText(object oDocument, string sText)
		{
			return true;
		}



		public virtual bool AddTextFirst(ref string sText)
		{
			return AddText(DocFirst, ref sText);
		}

		public virtual bool AddTextSecond(ref string sText)
		{
			return AddText(DocSecond, ref sText);
		}

		/// <summary>
		/// Appends by rewriting the whole text, so any override of SetText, including one that
		/// clears blocks, runs on every append.
		/// </summary>
		public virtual bool AddText(object oDocument, ref string sText)
		{
			return SetText(oDocument, GetText(oDocument) + sText);
		}



		public virtual void ClearTextFirst()
		{
			ClearText(DocFirst);
		}

		public virtual void ClearTextSecond()
		{
			ClearText(DocSecond);
		}

		public virtual void ClearText(object oDocument)
		{
			SetText(oDocument, string.Empty);
		}

		public virtual void ClearTexts()
		{
			ClearTextFirst();
			ClearTextSecond();
		}


		/// <summary>
		/// Increases the update lock count on documents.
		/// </summary>
		/// <returns>The new update lock count on success.</returns>
		public virtual int BeginUpdate()
		{
			return ++m_nUpdateLockCount;
		}

		/// <summary>
		/// Decreases the update lock count on documents.
		/// </summary>
		/// <returns>The new update lock count.</returns>
		public virtual int EndUpdate()
		{
			// No lower bound is enforced; an EndUpdate without a matching BeginUpdate makes the
			// count negative.
			m_nUpdateLockCount--;
			return m_nUpdateLockCount;
		}
	}
}
