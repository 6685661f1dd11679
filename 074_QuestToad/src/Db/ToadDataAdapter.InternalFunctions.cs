/*
 * Holds guard helpers used before running commands. SetActive enforces one fill at a time.
 * GrabConnection takes the connection lock before changes are posted, and offers to cancel a
 * running fetch that holds it. EnsureFill opens the transaction and registers a placeholder
 * command so the connection counts as busy while Update runs.
 */
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
using Quest.Toad.Exceptions;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Processing;
using Quest.Toad.Util;

namespace Quest.Toad.Db
{
	public sealed partial class ToadDataAdapter
	{
		/// <summary>
		/// The alive flag is cleared in the finally blocks of the fill methods, so a second fill
		/// started before the first finishes throws here.
		/// </summary>
		private void SetActive()
		{
			lock (this)
			{
				if(alive)
					throw new BaseException("Tried executing query an already active adapter");
				alive = true;
			}
		}

		private bool GrabConnection()
		{
			// The lock fails only while another operation, such as a fetch, holds it. The user is
			// then asked to continue; a No answer makes Update throw "Update cancelled".
			if(!Lock.TryEnter(LockObject))
			{
				if(ConfirmationForm.Show(Confirmations.AbortAdapterFill, ConfirmationButtons.NoDontAskYes, 
					Global.GetString(typeof(ToadDataAdapter), "Continue to post changes?"),
					Global.GetString(typeof(ToadDataAdapter), "Posting updates to this table will cancel fetching of additional rows.\r\nAfter posting, you may refresh the data grid to see all rows.\r\nDo you wish to post the changes to the table?")) == 
					DialogResult.No)
				{
					return false;
				}
				// release is set to false for the duration of the Cancel call and then restored,
				// so its value is the same afterwards.
				if (release)
				{
					release = false;
					connection.Cancel(DbDataAdapter.SelectCommand);
					release = true;
				}
				else
					connection.Cancel(DbDataAdapter.SelectCommand);
				
				// After cancelling the select command, this blocks until the fetching code
				// releases the lock.
				Lock.Acquire(LockObject);
			}
			// Every non-null update, insert and delete command is placed in the current
			// transaction before PerformUpdate runs them.
			if(commandBuilder != null)
				connection.PrepareCommandBuilder(commandBuilder);

			if(DbDataAdapter.UpdateCommand != null)
				connection.EnsureTransaction(DbDataAdapter.UpdateCommand);

			if(DbDataAdapter.InsertCommand != null)
				connection.EnsureTransaction(DbDataAdapter.InsertCommand);

			if(DbDataAdapter.DeleteCommand != null)
				connection.EnsureTransaction(DbDataAdapter.DeleteCommand);

			return true;
		}

        private IDbCommand EnsureFill(IDbConnection adoconnection)
		{
			connection.EnsureTransaction(DbDataAdapter.SelectCommand);

			// The command is never executed; its text is only a label for the connection's
			// executing-command tracking. Update calls DoneExecutingCommand on it and disposes it
			// in its finally block.
			IDbCommand command = adoconnection.CreateCommand();
			command.CommandText = Global.GetString(typeof (ToadDataAdapter), "Applying grid changes");
			
			connection.StartExecutingCommand(command);
			return command;
		}
	}
}
