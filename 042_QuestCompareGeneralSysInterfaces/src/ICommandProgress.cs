/*
 * Describes shared progress for a running command: an index range with a current index, a step
 * range with a current step, and message, description, caption and error text. Each range can be
 * set as an Interval or as two ints. ISynchronizedObj supplies the lock object.
 */
namespace Quest.Compare.General.SysInterfaces
{
    public interface ICommandProgress : ISynchronizedObj
    {
        Interval GetIndexInterval ();
        void SetIndexInterval (Interval intervalIndex);
        void SetIndexInterval (int nBeginIndex, int nEndIndex);

        int	GetCurrentIndex ();
        void SetCurrentIndex (int nIndex);

        Interval GetStepInterval ();
        void SetStepInterval (Interval intervalStep);
        void SetStepInterval (int nBeginStep, int nEndStep);

        int	GetCurrentStep ();
        void SetCurrentStep (int nStep);

        string GetMessage ();
        void SetMessage (string sMessage);

        string GetDescription ();
        void SetDescription (string sDescription);

        string GetCaption ();
        void SetCaption (string sCaption);

        void SetErrorText (string text);
        void ClearErrorText ();
    }
}
