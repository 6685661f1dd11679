/*
 * Contract for running work with step-based progress. Initialize sets a step count and caption,
 * ExecuteProgress takes a delegate that receives an adapter plus caller data, and each step is
 * bracketed by BeginStep and EndStep.
 */
using System.Windows.Forms;
using System.Drawing;
using DevExpress.XtraWaitForm;


namespace Quest.Compare.General.UI.Interfaces
{
		public delegate void ExecuteWithProgressDelegate(IProgressAdapter adapter, object data);

		public interface IProgressAdapter
		{
			bool Canceled{get;set;}
			bool AbortOnCancel{get; set;}
			bool IsDetermined {get; set;}

			void Initialize(int stepCount, string caption);
			void ExecuteProgress(ExecuteWithProgressDelegate executor, object data);
			void BeginStep(string StepDescription, Image Image);
			void EndStep(bool Status);
		}
	
}
