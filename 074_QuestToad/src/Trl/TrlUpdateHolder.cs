/*
 * Gets a filled FastTable from a Trl and passes it, with the host and Tag, to TrlUpdatedHandler,
 * either at once or later when the Trl raises Updated. TryGetFastTableFilled subscribes to Updated
 * and calls OnTrlUpdated directly. If data are already there, the handler runs and the table is
 * also returned. Otherwise the subscription waits and OnTrlUpdated delivers later. The host is
 * held weakly. The Trl is held strongly from the constructor until InitFastTableFilled turns that
 * into a weak reference. By default the subscription ends after the first delivery, while
 * IsInfiniteSubscription keeps it for every update.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

using Quest.FastData;
using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.Editor;
using Quest.Toad.Notification;
using Quest.Toad.Util.Extensions;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.Trl
{
	public class TrlUpdateHolder<THost, TTrl, TTag>
		where TTrl : BaseTrl, ITrlData, ITrlUpdate, ITrl
	{
		#region Fields -----------------------------------------------------------------
		//
		private Boolean _bProcessing;

		private WeakReference _wrTHost;
		private WeakReference _wrTTrl;

		private Action<THost, FastTable, TTrl, TTag> _trlUpdatedHandler;
		/// <summary>
		/// Filled through OnTrlUpdated's out argument. On the synchronous path
		/// TryGetFastTableFilled takes it and clears it.
		/// </summary>
		private FastTable _fastTableTemp;
		private TTrl _ttrl = default(TTrl);
		private TTag _ttag = default(TTag);
		#endregion Fields

		#region Constructors -----------------------------------------------------------
		//
		public TrlUpdateHolder(TTrl ttrl)
		{
			_ttrl = ttrl;
		}
		#endregion Constructors

		#region Properties -------------------------------------------------------------
		//
		public THost Host
		{
			get
			{
				// A collected host gives null here rather than an exception.
				THost tHost = (_wrTHost != null) ? (THost)_wrTHost.Target : default(THost);
				return tHost;
			}
			set
			{
				if (value == null)
					_wrTHost = null;
				else
				{
					if (_wrTHost == null) _wrTHost = new WeakReference(value);
					else _wrTHost.Target = value;
				}
			}
		}
		public TTrl Trl
		{
			get
			{
				// The strong reference wins. The weak one is used only once _ttrl has been
				// cleared, and its Target is null after collection.
				var tTrl = (_ttrl != null) ? _ttrl : ((_wrTTrl != null) ? (TTrl)_wrTTrl.Target : default(TTrl));
				return tTrl;
			}
			private set
			{
				if (value == null)
				{
					_wrTTrl = null;
					_ttrl = default(TTrl);
				}
				else
				{
					// An existing strong reference is replaced in place. Only when none exists
					// does the value go into the weak reference.
					if (_ttrl != null) _ttrl = value;
					else
					{
						if (_wrTTrl == null) _wrTTrl = new WeakReference(value);
						else _wrTTrl.Target = value;
					}
				}
			}
		}
		public Action<THost, FastTable, TTrl, TTag> TrlUpdatedHandler
		{
			[DebuggerStepThrough]
			get { return _trlUpdatedHandler; }
			[DebuggerStepThrough]
			set { _trlUpdatedHandler = value; }
		}
		public TTag Tag
		{
			[DebuggerStepThrough]
			get { return _ttag; }
			[DebuggerStepThrough]
			set { _ttag = value; }
		}
		protected internal virtual Boolean IsInfiniteSubscription { get { return false; } }
		#endregion Properties

		#region Methods ----------------------------------------------------------------
		//
		public Boolean InitFastTableFilled(out FastTable fastTable)
		{
			Boolean bOk = false;

			try
			{
				bOk = TryGetFastTableFilled(out fastTable);
			}
			finally
			{
				// Prevents leaking memory of holded Ttrl causes by circular referencing.
				// This case happens when for example: subscribe, arrive data and unsubscribe. When subscribe occurs infinitely Ttrl holds referecnes
				// between Host or another.
				var trl = this.Trl;
				// Setting null clears both fields, so the next assignment finds _ttrl null and
				// stores the Trl in a new WeakReference. From then on, the holder no longer keeps
				// the Trl alive.
				this.Trl = null;
				this.Trl = trl;
			}

			return bOk;
		}
		public Boolean TryGetFastTableFilled(out FastTable fastTable)
		{
			Boolean bOk = false;


			// Parameter initialization
			fastTable = null;

			TTrl ttrl = this.Trl;
			if (ttrl != null)
			{
				// Removing before adding leaves at most one subscription, even when this is called
				// repeatedly.
				ttrl.Updated -= OnTrlUpdated;
				ttrl.Updated += OnTrlUpdated;

				// Marks a request as pending. OnTrlUpdated clears it only when a table is
				// produced, so checking it after the direct call shows whether data came
				// synchronously.
				_bProcessing = true;
				// Force executing, but ignoring GUI events
				// Data are obtained, or async event, which gets the data, is started
				//
				OnTrlUpdated(null, null);


				if (!_bProcessing)
				{
					fastTable = _fastTableTemp;
					_fastTableTemp = null;
				}

				// False means the table will arrive later through TrlUpdatedHandler.
				bOk = !_bProcessing;

			}
			return bOk;
		}

		public void Clear()
		{
			ITrlUpdate trlUpdate = this.Trl as ITrlUpdate;
			if (trlUpdate != null) trlUpdate.Updated -= OnTrlUpdated;

			// Not to hold references
			this.Trl = default(TTrl);
			// Dropping the handler also stops OnTrlUpdated from fetching anything, even if an
			// Updated event is still in flight.
			this.TrlUpdatedHandler = null;
			this.Host = default(THost);
			this.Tag = default(TTag);
		}
		private void OnTrlUpdated(Object oUnused, EventArgs eventArgsUnused)
		{
			// Read once at the start. If the weakly held host was collected, this is default, and
			// the handler is still called with it unless a live Control check fails.
			THost tHost = this.Host;
			// A one-shot holder ignores Updated unless a request is pending, so it delivers at
			// most once per TryGetFastTableFilled call.
			if (this.IsInfiniteSubscription || _bProcessing)
			{
				// With no handler set nothing is fetched and _bProcessing stays true, so
				// TryGetFastTableFilled reports false.
				bool bHostIsAlive = (this.TrlUpdatedHandler != null);
				if (bHostIsAlive)
				{
					TTrl ttrl = this.Trl;
					if (ttrl != null)
					{
						#region Try to get FastTable from TTrl
						BaseSqlTrl baseSqlTrl = null;
						UpdateDataTrl updateDataTrl = ttrl as UpdateDataTrl;
						// UpdateDataTrl is tested first, so a Trl that is both kinds is read as an
						// UpdateDataTrl.
						if (updateDataTrl == null) baseSqlTrl = ttrl as BaseSqlTrl;


						Boolean bProducedFastTable = false;
						if (baseSqlTrl != null)
						{
							bProducedFastTable = baseSqlTrl.TryGetFastTableFilled(out _fastTableTemp);
						}
						else if (updateDataTrl != null)
						{
							bProducedFastTable = updateDataTrl.TryGetFastTableFilled(out _fastTableTemp);
						}
						else throw new InvalidOperationException(String.Format("ITrl: '{0}' is not a descendant of BaseSqlTrl or UpdateDataTrl", ttrl.GetType().FullName));
						#endregion

						// Did not manage to get FastTable, just wait until its date are loaded
						// and it inform us through the event TrlUpdated()
						//
						if (bProducedFastTable)
						{
							// A one-shot holder unsubscribes before calling the handler, so an
							// Updated raised from inside the handler is not seen.
							if (!this.IsInfiniteSubscription) ttrl.Updated -= OnTrlUpdated;

							_bProcessing = false;

							#region Necessary to control had tTrl control been disposed or not
							// Only Control hosts are checked. When IsNotDisposingOrDisposed
							// returns false, the request still completes but the handler is
							// skipped.
							Control tHostControl = tHost as Control;
							if (tHostControl != null)
							{
								if (!tHostControl.IsNotDisposingOrDisposed()) bHostIsAlive = false;
							}
							#endregion


							if (bHostIsAlive)
							{
								TrlUpdatedHandler(tHost, _fastTableTemp, ttrl, this.Tag);
							}
						}
					}
				}
			}
		}

		#endregion Methods
	}
}
