/*
 * Job step contract and a step list with lookup by name.
 */
using System.Collections.Generic;
namespace Quest.JobManagement
{
	public interface IStep
	{
		int ID {get; set;}
		string IDJob {get; set;}
		string Name {get; set;}
		string SubSystem {get; set;}
		/// <summary>
		/// Action here is the step-outcome enum in this namespace, not System.Action.
		/// </summary>
		Action SuccessAction {get; set;}
		Action FailureAction {get; set;}
		string Command {get; set;}
	}

	public interface IStepCol : IList<IStep>
	{
		System.Collections.IList List{get;}
		IStep this[string strName]{get;}
	}
}
