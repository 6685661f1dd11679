/*
 * Reports progress of a long operation through Begin, range, text, step, increment and End calls.
 * IsAborting and the CancelAction event carry cancellation.
 */
using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.Schema.Common.PlInterfaces
{
	public interface IProgressCallback
	{
		void Begin(int minimum, int maximum);
		void Begin();
		void SetRange(int minimum, int maximum);
		void SetText(string text);
		void StepTo(int val);
		void Increment(int val);
		void Determine(bool val);
		bool IsAborting { get; }
		int  Position {get; set;}
		void End();

		event EventHandlerAdv CancelAction;
	}
}
