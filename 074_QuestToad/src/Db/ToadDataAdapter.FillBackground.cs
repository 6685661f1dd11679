/*
 * Starts a fill on a new thread created through the plugin layer, running InternalFillBackground.
 * Each overload first calls SetActive, which throws if a fill is already running. It then resets
 * the entry table, the result and the cancel flag before the thread starts. The thread is stored
 * under the adapter lock, which Cancel and the thread's own cleanup also take.
 */
using System.Data.Common;
using Quest.FastData;
using Quest.Toad.Plugin;
using Quest.Toad.Processing;
using Quest.Toad.Util;

namespace Quest.Toad.Db
{
	public sealed partial class ToadDataAdapter
	{
		#region Background fill
		public void FillBackground()
		{
			SetActive();
			activeTable = null;
			result = null;
			cancel = false;

			lock (this)
			{
				backgroundThread = Plugin.Plugin.CreateThread(InternalFillBackground);
				backgroundThread.Start();
			}
		}

		public void FillBackground(CommandResult commandResult)
		{
			SetActive();
			activeTable = null;
			result = commandResult;
			cancel = false;

			lock (this)
			{
				backgroundThread = Plugin.Plugin.CreateThread(InternalFillBackground);
				backgroundThread.Start();
			}
		}

		/// <summary>
		/// The given table becomes the entry table; its TableIndex selects which result set is read
		/// into it, and its existing structure may be reused.
		/// </summary>
		public void FillBackground(FastTable table, CommandResult commandResult)
		{
			SetActive();
			activeTable = table;
			result = commandResult;
			cancel = false;

			lock (this)
			{
				backgroundThread = Plugin.Plugin.CreateThread(InternalFillBackground);
				backgroundThread.Start();
			}
		}

		/// <summary>
		/// The interface overload casts to the concrete FastTable and passes no CommandResult.
		/// </summary>
		public void FillBackground(IFastTable table)
		{
			FillBackground((FastTable) table, null);
		}
		#endregion
	}
}
