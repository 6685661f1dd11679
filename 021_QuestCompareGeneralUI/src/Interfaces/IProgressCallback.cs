/*
 * Contract for a progress sink. Begin starts it, SetRange, StepTo and Increment move it,
 * IsAborting reports cancellation, and End finishes it.
 */
using System;
using System.Threading;

namespace Quest.Compare.General.UI.Interfaces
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
			bool IsAborting{get;}
			void End();
            System.AsyncCallback CallBack { get; set; }
            System.Threading.AutoResetEvent FinishEvent { get; set; }
		}
	
}
