using System;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// Arguments of a function call handed to EvaluateFunction; a handler that sets Result
    /// answers the call.
    /// </summary>
    public class FunctionArgs : EventArgs
    {
        private object result;
        private object[] parameters = new object[0];

        public object Result
        {
            get { return result; }
            set { result = value; }
        }

        public object[] Parameters
        {
            get { return parameters; }
            set { parameters = value; }
        }
    }
}
