/*
 * Read-only adapter that exposes an IStep's fields as properties for grid binding. The success and
 * failure actions are turned into resource strings for display. Name is virtual, so subclasses can
 * change the shown name.
 */
using System;

namespace Quest.JobManagement.UI.Console.Steps
{
    public class StepWrapper
    {
        protected IStep m_Step = null;

        public StepWrapper(IStep step)
        {
            m_Step = step;
        }

        public string IDJob
        {
            get
            {
                return m_Step.IDJob;
            }
        }

        public virtual string Name
        {
            get
            {
                return m_Step.Name;
            }
        }

        public int ID
        {
            get
            {
                return m_Step.ID;
            }
        }

        public string SubSystem
        {
            get
            {
                return m_Step.SubSystem;
            }
        }

        public string SuccessAction
        {
            get 
            {
                return GetStringFromAction(m_Step.SuccessAction);
            }
        }

        public string FailureAction
        {
            get
            {
                return GetStringFromAction(m_Step.FailureAction);
            }
        }

        public IStep Step
        {
            get
            {
                return m_Step;
            }
        }

        /// <summary>
        /// Maps the four known actions to their resource strings; any other value returns an empty
        /// string, which shows as a blank cell.
        /// </summary>
        protected string GetStringFromAction(Action action)
        {
            string retStrButton = "";
            switch (action)
            {
                case Action.GoToStep:
                    retStrButton = Resources.Resource.strGoToStep;
                    break;
                case Action.GoToTheNextStep:
                    retStrButton = Resources.Resource.strGoToTheNextStep;
                    break;
                case Action.QuitTheJobReportingFailure:
                    retStrButton = Resources.Resource.strQuitTheJobReportingFailure;
                    break;
                case Action.QuitTheJobReportingSuccess:
                    retStrButton = Resources.Resource.strQuitTheJobReportingSuccess;
                    break;
            }
            return retStrButton;
        }
    }
}
