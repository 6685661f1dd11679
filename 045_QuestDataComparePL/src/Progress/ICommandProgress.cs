/*
 * Defines how a long-running command reports progress: an index range with a current index, a step
 * range with a current step, plus message, description, caption and error text.
 */
using System;

namespace Quest.DataCompare.PL.Progress
{
    public interface ICommandProgress
    {
        Interval GetIndexInterval();
        void SetIndexInterval(Interval intervalIndex);
        void SetIndexInterval(int nBeginIndex, int nEndIndex);

        /// <summary>
        /// The setter stands apart from the index interval, so the interface itself does not keep
        /// the index within that range.
        /// </summary>
        int CurrentIndex
        {
            get;
            set;
        }

        Interval GetStepInterval();
        void SetStepInterval(Interval intervalStep);
        void SetStepInterval(int nBeginStep, int nEndStep);

        int CurrentStep
        {
            get;
            set;
        }

        string GetMessage();
        void SetMessage(string sMessage);

        string GetDescription();
        void SetDescription(string sDescription);

        string GetCaption();
        void SetCaption(string sCaption);

        void SetErrorText(string text);

        void ClearErrorText();
    }
}
