/*
 * Defines the event argument types for a logical command's start, progress and stop, and the
 * serializable delegates that carry them to handlers. Every argument class derives from
 * EventArgsAdv, so each also has Handled, Tag and the cloning methods. The start and executing
 * variants add a progress object that their Clone copies. The stop variant adds the error, a
 * canceled flag and the result code.
 */
using System;


namespace Quest.Compare.General.SysInterfaces
{
  [Serializable]
	public delegate void CommandEventHandler(object sender, CommandEventArgs e);

    [Serializable]
	public delegate void CommandExecutingEventHandler(object sender, CommandExecutingEventArgs e);

    [Serializable]
	public delegate void CommandStartEventHandler(object sender, CommandStartEventArgs e);

    [Serializable]
	public delegate void CommandStopEventHandler(object sender, CommandStopEventArgs e);

	public class CommandEventArgs : EventArgsAdv
	{
        /// <summary>
        /// LogicalCommandArgs is a struct, so each args object holds its own copy. It starts as
        /// Empty, with GroupID int.MinValue rather than the 0 of a default struct.
        /// </summary>
        public LogicalCommandArgs CommandArgs = LogicalCommandArgs.Empty;
        
        public CommandEventArgs ()
        {
        }
    }

    public class CommandExecutingEventArgs : CommandEventArgs
    {
        public ICommandProgress Progress;
        /// <summary>
        /// Makes a shallow copy and gives the clone its own Progress. Progress must implement
        /// ICloneable, or the cast throws InvalidCastException. The base Clone is not called, so
        /// Tag stays shared between the original and the clone.
        /// </summary>
        public override object Clone()
        {
            CommandExecutingEventArgs clone = (CommandExecutingEventArgs)MemberwiseClone();

            if (Progress != null)
                clone.Progress = (ICommandProgress)((ICloneable)Progress).Clone();

            return clone;
        }
    }

	public class CommandStartEventArgs : CommandEventArgs
	{
		public ICommandProgress Progress;
        /// <summary>
        /// Same shallow copy with a cloned Progress as the executing variant, with the same
        /// ICloneable requirement.
        /// </summary>
        public override object Clone ()
        {
            CommandStartEventArgs clone = (CommandStartEventArgs) MemberwiseClone ();

            if (Progress != null)
                clone.Progress = (ICommandProgress) ((ICloneable) Progress).Clone ();

            return clone;
		}
    }

    public class CommandStopEventArgs : CommandEventArgs
	{
        public Exception ErrorException;
        public bool CmdCanceled = false;
        /// <summary>
        /// Holds an ExecuteResult as an int and defaults to Success (1). Handlers cast it back, for
        /// example -1 for Error.
        /// </summary>
        public int ExecutionResult = (int) ExecuteResult.Success;
	}
}
