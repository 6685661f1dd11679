/*
 * Commits a set of tree items to version control on a dedicated worker thread and reports progress
 * through the background-task interface. Execute expands the items, requires that they share one
 * connection and one repository manager, starts the worker, and waits up to half a second for it
 * to signal. The worker classifies each item by status, lets the manager prompt the user, splits
 * the selections into add, commit and delete lists, and submits them. Status messages from the
 * submit call feed Description and CanCancel. Cancel sets a flag that the worker and the submit
 * call poll.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using Quest.Toad.Db;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Notification;
using Quest.Toad.Processing;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.Plugin;
using Quest.VersionControl.Common;
using ConfirmationForm = Quest.Toad.Gui.Confirmations.ConfirmationForm;

namespace Quest.Toad.VersionControl
{
	internal sealed class CheckInBackgroundTask : IBackgroundTask
	{
		private readonly object _threadStartLock = new object();

		private RepositoryManager _manager;
		private IConnection _connection;
		private Thread _workThread;
		/// <summary>
		/// A value of -1 means no step count is known. CheckIn sets finished to 0 after classifying
		/// the items and resets both values to -1 when the commit completes.
		/// </summary>
		private int _taskFinished = -1;
		private int _taskTotal = -1;

		private IList<ITrl> _trls;
		private Action _onFinished;
		private string _taskDescription;
		private string _taskDescriptionExtension;
		private volatile bool _taskCancel;
		/// <summary>
		/// Starts true and is overwritten by each UpdateStatus callback from SubmitChanges;
		/// CanCancel returns it.
		/// </summary>
		private volatile bool _ñanCancel = true;
		private BackgroundProcess _process;


		public void Execute(IList<ITrl> trls)
		{
			Execute(trls, null);
		}

		public void Execute(IList<ITrl> trls, Action onFinished)
		{
			try
			{
				// Empty input returns without invoking onFinished. Only the catch below and the
				// worker's finally call it.
				if (trls == null || trls.Count == 0)
					return;

				trls = VersionControlInstance.ExpandTrls(trls);

				// Expansion can leave nothing to commit, so the list is checked again.
				if (trls == null || trls.Count == 0)
					return;

				_trls = trls;
				_onFinished = onFinished;

				_connection = _trls[0].Connection;
				_manager = _trls[0].VCGetManager();
				RepositoryManager.CheckTrlsHaveSameConnection(_connection, trls);
				RepositoryManager.CheckTrlsHaveSameManager(_manager, trls);

				_taskFinished = _taskTotal = -1;
				UpdateDescription(GetString("Commit to version control"));
				_workThread = Plugin.Plugin.CreateThread(CheckIn);
				// Wait releases the lock, so the worker's TryEnter can succeed and pulse. The 500
				// ms timeout lets Execute return even if the worker never pulses.
				lock (_threadStartLock)
				{
					_workThread.Start();
					Monitor.Wait(_threadStartLock, 500);
				}
			}
			catch
			{
				if (_onFinished != null)
					_onFinished();

				throw;
			}
		}

		private static readonly string VersionControlCaption = Global.GetString(typeof(CheckInBackgroundTask), "Version Control");

		private static string GetString(string resourcename)
		{
			return Global.GetString(typeof(CheckInBackgroundTask), resourcename);
		}

		private void CheckIn()
		{
			_process = new BackgroundProcess(this);
			RepositoryManager.SuspendNotifications();

			try
			{
				if (_taskCancel)
					throw new OperationCanceledException();

				// TryEnter fails if Execute has not yet reached Wait. In that case no pulse is
				// sent and Execute waits the full timeout.
				if (Monitor.TryEnter(_threadStartLock))
				{
					Monitor.PulseAll(_threadStartLock);
					Monitor.Exit(_threadStartLock);
				}

				if (_taskCancel)
					throw new OperationCanceledException();

				bool save = true;

				try
				{
					List<TrlItemInfo> objects = new List<TrlItemInfo>();

					foreach (ITrl trl in _trls)
					{
						VersionControlStatus orgStatus = _manager.GetTrlStatus(trl);
						// Modified, Deleted and Untracked items start selected. The other four
						// listed statuses are added deselected so the prompt can still show them.
						// Any status not listed is left out.
						switch (orgStatus)
						{
							case VersionControlStatus.Modified:
							case VersionControlStatus.Deleted:
							case VersionControlStatus.Untracked:
								objects.Add(new TrlItemInfo(trl, orgStatus));
								break;

							case VersionControlStatus.Merge:
							case VersionControlStatus.Unknown:
							case VersionControlStatus.UpToDate:
							case VersionControlStatus.OutOfDate:
								TrlItemInfo tmp = new TrlItemInfo(trl, orgStatus);
								tmp.Selected = false;
								objects.Add(tmp);
								break;
						}
					}

					_taskFinished = 0;
					_taskTotal = -1;
					// Returning here still runs the finally below with save true, so the settings
					// file is saved and committed.
					if (objects.Count == 0)
						return;

					if (_taskCancel)
						throw new OperationCanceledException();

					IActionOptions options = _manager.CommitPrompt(null, objects.Cast<ICommitItemInfo>().ToList());

					// Uses the selection and status after the prompt. Selected Untracked items are
					// added, selected Deleted items are deleted, and every other selected item is
					// committed.
					List<ITrl> addTrls = objects.Where(i => i.Selected && i.GetStatus() == VersionControlStatus.Untracked).Select(i => i.GetTrl()).ToList();
					List<ITrl> commitTrls = objects.Where(i => i.Selected && i.GetStatus() != VersionControlStatus.Untracked && i.GetStatus() != VersionControlStatus.Deleted).Select(i => i.GetTrl()).ToList();
					List<ITrl> deleteTrls = objects.Where(i => i.Selected && i.GetStatus() == VersionControlStatus.Deleted).Select(i => i.GetTrl()).ToList();

					IList<IRevisionInfo> result = _manager.SubmitChanges(_connection
						, addTrls
						, commitTrls
						, deleteTrls
						, options
						, UpdateStatus
						, () => _taskCancel);

					// Each failure line is the item name, two spaces, then its message.
					List<string> failed = result.Where(info => !info.Success).Select(info => info.Name + "  " + info.Message).ToList();
					UpdateDescription(GetString("Commit completed"));

					if (failed.Count > 0)
						DisplayFailureMessage(failed, VersionControlCaption, Global.GetString(typeof(CheckInBackgroundTask), "Some objects failed to update"));

					_taskFinished = _taskTotal = -1;
				}
				catch (OperationCanceledException)
				{
					// A cancelled commit skips saving the settings file.
					save = false;

					ConfirmationForm.Show(Confirmations.Generic
						, ConfirmationButtons.Ok
						, SystemIcons.Information
						, VersionControlCaption
						, Global.GetString(typeof(CheckInBackgroundTask), "No objects were updated")
						, null
						, Global.GetString(typeof(CheckInBackgroundTask), "User cancelled"));
				}
				finally
				{
					if (save)
					{
						_manager.SaveSettingFile(_connection, true, false);
						_manager.Commit();
					}
				}
			}
			catch(OperationCanceledException)
			{
			}
			catch (Exception ex)
			{
				// Runs on the worker thread, so errors are reported through the notification
				// manager rather than rethrown.
				NotificationManager.Exception(this, ex);
			}
			finally
			{
				RepositoryManager.ResumeNotifications();
				// The lock on _workThread guards disposing and clearing _process.
				lock (_workThread)
				{
					if (_process != null)
						_process.Dispose();

					_process = null;
				}

				if (_onFinished != null)
					_onFinished();
			}
		}

		private void UpdateDescription(string message)
		{
			_taskDescription = message;
			_taskDescriptionExtension = null;
		}

		private void UpdateStatus(string message, bool canCancel)
		{
			_ñanCancel = canCancel;

			// After Cancel, progress messages no longer replace the cleared extension, so the
			// cancelling text stays visible.
			if (_taskCancel == false)
				_taskDescriptionExtension = message;
		}

		private void DisplayFailureMessage(IList<string> failed, string caption, string text)
		{
			// Preallocates about 100 characters per failure line.
			StringBuilder sb = new StringBuilder(failed.Count * 100);

			foreach (string str in failed)
			{
				if (sb.Length > 0)
					sb.AppendLine();

				sb.Append(str);
			}

			ConfirmationForm.Show(Confirmations.Generic
                                    , ConfirmationButtons.Ok
                                    , SystemIcons.Information
                                    , caption
                                    , text
                                    , null
                                    , sb.ToString());
		}

		#region IBackgroundTask Members

		public string Description
		{
			get
			{
				string desc = _taskDescription;
				string message = _taskDescriptionExtension;
				// For example, "Commit to version control" with "Saving" becomes "Commit to
				// version control. Saving."
				if (!String.IsNullOrEmpty(message))
					return desc + (desc.EndsWith(".") ? "" : ".") + " " + message + (message.EndsWith(".") ? "" : ".");
				else
					return desc;
			}
		}

		public bool CanCancel
		{
			get { return _ñanCancel; }
		}
		public int TotalSteps
		{
			get { return _taskTotal; }
		}

		public bool Processing
		{
			get { return true; }
		}

		public int FinishedSteps
		{
			get { return _taskFinished; }
		}

		public void Cancel()
		{
			// Only sets the flag. The worker notices it at its checkpoints and through the lambda
			// passed to SubmitChanges.
			_taskCancel = true;
			UpdateDescription(Global.GetString(typeof(CheckInBackgroundTask), "Cancelling version control operation..."));
		}

		#endregion
	}
}
