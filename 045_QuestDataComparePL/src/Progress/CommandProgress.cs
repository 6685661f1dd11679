using System;

namespace Quest.DataCompare.PL.Progress
{
    /// <summary>
    /// Represents an indication of the progress of a command.
    /// </summary>
    public class CommandProgress : ICommandProgress, ICloneable
    {
        /// <summary>
        /// Index and step intervals are never null after construction. Both start with all values
        /// at 0.
        /// </summary>
        private Interval m_oIndexInterval;
        private Interval m_oStepInterval;

        private string m_oMessageString;
        private string m_oDescriptionString;
        private string m_oCaptionString;
        private string m_oErrorString;

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandProgress"/> class.
        /// </summary>
        public CommandProgress()
        {
            m_oIndexInterval = new Interval();
            m_oStepInterval = new Interval();
        }

        #region ICommandProgress Members

        /// <summary>
        /// Retrieves an index interval for this progress.
        /// </summary>
        /// <returns>Index interval for this progress.</returns>
        public virtual Interval GetIndexInterval()
        {
            // Returns the live instance, unlike GetStepInterval, which returns a copy. Changes
            // made by the caller alter this progress.
            return m_oIndexInterval;
        }

        /// <summary>
        /// Sets an index interval for this progress.
        /// </summary>
        /// <param name="intervalIndex">An <see cref="Interval"/> that contains the index interval
        /// to set.</param>
        public virtual void SetIndexInterval(Interval intervalIndex)
        {
            // Stores a copy, so later changes to the argument have no effect here.
            m_oIndexInterval = (Interval)intervalIndex.Clone();
        }


        /// <summary>
        /// Sets an index interval for this progress using specified values.
        /// </summary>
        /// <param name="nBeginIndex">A begin index value.</param>
        /// <param name="nEndIndex">An end index value.</param>
        public virtual void SetIndexInterval(int nBeginIndex, int nEndIndex)
        {
            // Replaces the bounds but keeps the current index.
            m_oIndexInterval = new Interval(nBeginIndex, nEndIndex, m_oIndexInterval.Current);
        }

        /// <summary>
        /// Gets or sets the current progress index.
        /// </summary>
        public virtual int CurrentIndex
        {
            get { return m_oIndexInterval.Current; }
            set { m_oIndexInterval.Current = value; }
        }

        /// <summary>
        /// Retrieves a step interval for this progress.
        /// </summary>
        /// <returns>Step interval for this progress.</returns>
        public virtual Interval GetStepInterval()
        {
            return (Interval)m_oStepInterval.Clone();
        }

        /// <summary>
        /// Sets a step interval for this progress.
        /// </summary>
        /// <param name="intervalStep">An <see cref="Interval"/> that contains the step interval 
        /// to set.</param>
        public virtual void SetStepInterval(Interval intervalStep)
        {
            m_oStepInterval = (Interval)intervalStep.Clone();
        }

        /// <summary>
        /// Sets a step interval for this progress using specified values.
        /// </summary>
        /// <param name="nBeginStep">A begin step value.</param>
        /// <param name="nEndStep">An end step value.</param>
        public virtual void SetStepInterval(int nBeginStep, int nEndStep)
        {
            // Replaces the bounds but keeps the current step.
            m_oStepInterval = new Interval(nBeginStep, nEndStep, m_oStepInterval.Current);
        }

        /// <summary>
        /// Gets or sets the current progress step.
        /// </summary>
        public virtual int CurrentStep
        {
            get { return m_oStepInterval.Current; }
            set { m_oStepInterval.Current = value; }
        }

        /// <summary>
        /// Retrieves a message text for this progress.
        /// </summary>
        /// <returns>Message text for this progress.</returns>
        public virtual string GetMessage()
        {
            return m_oMessageString;
        }

        /// <summary>
        /// Sets a message text for this progress.
        /// </summary>
        /// <param name="sMessage">A string that represents a message text.</param>
        public virtual void SetMessage(string sMessage)
        {
            m_oMessageString = sMessage;
        }

        /// <summary>
        /// Retrieves a description text for this progress.
        /// </summary>
        /// <returns>Description text for this progress.</returns>
        public virtual string GetDescription()
        {
            return m_oDescriptionString;
        }

        /// <summary>
        /// Sets a description text for this progress.
        /// </summary>
        /// <param name="sDescription">A string that represents a description text.</param>
        public virtual void SetDescription(string sDescription)
        {
            m_oDescriptionString = sDescription;
        }

        /// <summary>
        /// Retrieves a caption for this progress.
        /// </summary>
        /// <returns>A caption for this progress.</returns>
        public virtual string GetCaption()
        {
            return m_oCaptionString;
        }

        /// <summary>
        /// Sets a caption for this progress.
        /// </summary>
        /// <param name="sCaption">A string that represents a caption to set.</param>
        public virtual void SetCaption(string sCaption)
        {
            m_oCaptionString = sCaption;
        }

        #endregion

        #region ICommandProgress Members

        /// <summary>
        /// Sets a error text.
        /// </summary>
        /// <param name="text">Error text to set.</param>
        public virtual void SetErrorText(string text)
        {
            m_oErrorString = text;
        }

        /// <summary>
        /// Removes the error text.
        /// </summary>
        public virtual void ClearErrorText()
        {
            // Clears to an empty string rather than null.
            m_oErrorString = string.Empty;
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Creates a copy of this command progress.
        /// </summary>
        /// <returns>Deep copy of this command progress.</returns>
        public object Clone()
        {
            // MemberwiseClone already copies the string references. Only the intervals need new
            // instances, so the clone's progress changes independently.
            CommandProgress cpClone = (CommandProgress)this.MemberwiseClone();

            if (m_oIndexInterval != null)
            {
                cpClone.m_oIndexInterval = (Interval)m_oIndexInterval.Clone();
            }

            if (m_oStepInterval != null)
            {
                cpClone.m_oStepInterval = (Interval)m_oStepInterval.Clone();
            }

            if (m_oMessageString != null)
            {
                cpClone.m_oMessageString = m_oMessageString;
            }

            if (m_oDescriptionString != null)
            {
                cpClone.m_oDescriptionString = m_oDescriptionString;
            }

            if (m_oCaptionString != null)
            {
                cpClone.m_oCaptionString = m_oCaptionString;
            }

            if (m_oErrorString != null)
            {
                cpClone.m_oErrorString = m_oErrorString;
            }

            return cpClone;
        }

        #endregion
    }
}
