using System;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// Wrapper for expression parameter values. May need more information in the future.
    /// </summary>
    public class ParameterArgs : EventArgs
    {
        /// <summary>
        /// Holds the evaluated value; it stays null until a handler sets it.
        /// </summary>
        object result;

        public ParameterArgs()
        {
        }

        public object Result
        {
            get { return result; }
            set { result = value; }
        }
    }
}
