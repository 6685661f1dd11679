/*
 * Holds the progress of a long command: an index interval and a step interval, each with a range
 * and a current position, plus message, description, caption and error text. Setters that take an
 * Interval store what its Clone returns rather than the caller's object. Getters hand out the
 * stored instance itself, so changing it changes this progress. Whether access is synchronized is
 * passed to the SynchronizedObj base.
 */
using System;

using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.General.Sys
{
	/// <summary>
	/// The progress of a command: index and step intervals with their current values, and the
	/// texts shown with them.
	/// </summary>
	public class CommandProgress : SynchronizedObj, ICommandProgress
	{
		private Interval m_intervalIndex = new Interval();
		private Interval m_intervalStep = new Interval();
		private string m_sMessage;
		private string m_sDescription;
		private string m_sCaption;
		private string m_sErrorText;

		/// <summary>
		/// The parameterless form creates an unsynchronized progress.
		/// </summary>
		public CommandProgress() : this(false)
		{}

		public CommandProgress(bool bIsSynchronized) : base(bIsSynchronized)
		{}

		#region ICommandProgress implementation

		public virtual Interval GetIndexInterval()
		{
			return m_intervalIndex;
		}

		public virtual void SetIndexInterval(Interval intervalIndex)
		{
			// Later changes to the caller's interval do not reach the stored one. A null argument
			// throws.
			m_intervalIndex = (Interval)intervalIndex.Clone();
		}

		public virtual void SetIndexInterval(int nBeginIndex, int nEndIndex)
		{
			// Setting the range keeps the current position. With current 5, SetIndexInterval(0,
			// 10) stores Interval(0, 10, 5).
			m_intervalIndex = new Interval(nBeginIndex, nEndIndex, m_intervalIndex.Current);
		}

		public virtual int GetCurrentIndex()
		{
			return m_intervalIndex.Current;
		}

		public virtual void SetCurrentIndex(int nIndex)
		{
			m_intervalIndex.Current = nIndex;
		}

		public virtual Interval GetStepInterval()
		{
			return m_intervalStep;
		}

		public virtual void SetStepInterval(Interval intervalStep)
		{
			m_intervalStep = (Interval)intervalStep.Clone();
		}

		public virtual void SetStepInterval(int nBeginStep, int nEndStep)
		{
			// As with the index, the step position survives a change of range.
			m_intervalStep = new Interval(nBeginStep, nEndStep, m_intervalStep.Current);
		}

		public virtual int GetCurrentStep()
		{
			return m_intervalStep.Current;
		}

		public virtual void SetCurrentStep(int nStep)
		{
			m_intervalStep.Current = nStep;
		}

		public virtual string GetMessage()
		{
			return m_sMessage;
		}

		public virtual void SetMessage(string sMessage)
		{
			m_sMessage = sMessage;
		}

		public virtual string GetDescription()
		{
			return m_sDescription;
		}

		public virtual void SetDescription(string sDescription)
		{
			m_sDescription = sDescription;
		}

		public virtual string GetCaption()
		{
			return m_sCaption;
		}

		public virtual void SetCaption(string sCaption)
		{
			m_sCaption = sCaption;
		}

		public virtual void SetErrorText(string text)
		{
			m_sErrorText = text;
		}

		public virtual string GetErrorText()
		{
			return m_sErrorText;
		}

		public virtual void ClearErrorText()
		{
			// Clearing sets an empty string. Before any error is set, GetErrorText returns null,
			// so callers may see either.
			m_sErrorText = string.Empty;
		}

		#endregion
	}
}
