/*
 * Shared helper that pushes settings into every activity of the automation script that contains a
 * given activity. From any activity it climbs Parent links to the enclosing ToadAutomationScript,
 * then walks down all nested composite activities, applying either the stored error action or a
 * connection and email recipient. The error action lives in a static field, so ContinueOnError
 * must be set before UpdateStopContinueOnError, which copies whatever value is current at that
 * moment into the activities.
 */
using System.Workflow.ComponentModel;
using Quest.Toad.Workflow.UI;
using Quest.Toad.Workflow.Activities;
using Quest.Toad.Workflow.Activities.Database;

namespace Quest.Toad.Automation
{
   public sealed  class ScriptErrorHandling
    {
        private static ScriptErrorHandling instance;
        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        public static ScriptErrorHandling Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ScriptErrorHandling();
                }
                return instance;
            }
        }
        /// <summary>
        /// Returns the nearest ancestor that is a ToadAutomationScript, or null once the parent
        /// chain runs out. The activity passed in is never returned itself, even if it is a script,
        /// because only Parent is tested.
        /// </summary>
        private ToadAutomationScript GetToadAutomationScript(Activity activity)
        {                       
            if (activity != null)
            {
                if (activity.Parent is ToadAutomationScript) { return activity.Parent as ToadAutomationScript; }
                return GetToadAutomationScript(activity.Parent);

            }
            return null;

        }
        /// <summary>
        /// Toad Automation Continue On Error
        /// </summary>
        /// <returns></returns>
        public void UpdateStopContinueOnError(Activity activity)
        {
            if (activity != null)
            {
                ToadAutomationScript toadAutomationScript = GetToadAutomationScript(activity);
                if (toadAutomationScript != null && toadAutomationScript.Activities !=null)
                {
                    SetCurrentErrorValue(toadAutomationScript);
                }
            }
           
        }

        /// <summary>
        /// Depth-first walk over the whole tree below the script, so activities nested at any level
        /// get the current error action.
        /// </summary>
        private void SetCurrentErrorValue(CompositeActivity script)
        {
             foreach (Activity act in script.Activities)
             {
                 if (act is CompositeActivity)
                 {
                     SetCurrentErrorValue(act as CompositeActivity);
                 }

                 // This is not an else branch: a composite that is also a BaseActivity gets
                 // OnError too, after its children have been set.
                 if (act is BaseActivity)
                 {
                     (act as BaseActivity).OnError = _onErrorAction;
                 }

             }   
        }
        public void UpdateConnectionAndEmail(Activity activity,ConnectionDescription connDesc,string SendEmailTo)
        {
            if (activity != null)
            {
                ToadAutomationScript toadAutomationScript = GetToadAutomationScript(activity);
                if (toadAutomationScript != null && toadAutomationScript.Activities != null)
                {
                    SetCurrentConnecitonAndEmail(toadAutomationScript, connDesc, SendEmailTo);
                }
            }
        }

        /// <summary>
        /// A composite only ever takes the connection, and only when it is a
        /// DatabaseConnectionActivity; its children are searched either way. Non-composite
        /// activities get the email address if they are SendEmailActivity, otherwise the connection
        /// if they implement IDatabaseActivity.
        /// </summary>
        private void SetCurrentConnecitonAndEmail(CompositeActivity script,ConnectionDescription connDesc,string SendEmailTo)
        {         
            foreach (Activity act in script.Activities)
            {
                 if(act is CompositeActivity)
                 {
                     if(act is DatabaseConnectionActivity )
                     {
                         (act as DatabaseConnectionActivity).Connection = connDesc;  
                     }
                    SetCurrentConnecitonAndEmail(act as CompositeActivity,connDesc,SendEmailTo);
                 }
                 else if (act is SendEmailActivity)
                 {
                     (act as SendEmailActivity).To = SendEmailTo;   
                 }
                 else if (act is IDatabaseActivity)
                 {
                     (act as IDatabaseActivity).Connection.Connection = connDesc;
                 }
            }         
        }

      
      
        /// <summary>
        /// Reads and writes the static field, so every caller sees the same value.
        /// </summary>
        public ErrorAction ContinueOnError
        {
            get { return _onErrorAction; }
            set { _onErrorAction = value; }
        }

        /// <summary>
        /// Static and initialised to stopOnError, so scripts stop on error until ContinueOnError is
        /// changed.
        /// </summary>
        static ErrorAction _onErrorAction = ErrorAction.stopOnError;
    }
}
