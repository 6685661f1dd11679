using System;
using System.Diagnostics;
using System.Windows.Forms;
using Quest.Toad.Filter;
using Quest.Toad.Util.Extensions;

namespace Quest.Toad.Trl
{
	public abstract class BaseTrlUpdateHolder<THost, TTrl, TData, TTag>
		where TTrl : class, ITrlUpdate
	{
		#region Main fields

		private TTrl _ttrl = default(TTrl);
		private bool _bFirstEventNotHandled;

		private TTag _ttag = default(TTag);
		private WeakReference _wrTHost;
		private WeakReference _wrTTrl;
		private Action<THost, TData, TTrl, TTag> _trlUpdatedHandler;
		private FilterInfo _filterInfo;

		#endregion Main fields

		#region Constructor, Public Properties

		public BaseTrlUpdateHolder(TTrl ttrl, FilterInfo filterInfo = null)
		{
			if (!(ttrl is ITrl))
				throw new ArgumentOutOfRangeException("ttrl", "TRL have to implement ITrl");
			_ttrl = CheckAndFixTrl(ttrl, filterInfo);
		}

		public THost Host
		{
			get
			{
				THost hostTarget;
				if (_wrTHost != null)
					hostTarget = (THost) _wrTHost.Target;
				else
				{
					THost unused_only1;
					unused_only1 = default(THost);
					hostTarget = unused_only1;
				}

				return hostTarget;
			}
			set
			{
				if (value == null)
					_wrTHost = null;
				else
				{
					if (_wrTHost == null)
						_wrTHost = new WeakReference(value);
					else
						_wrTHost.Target = value;
				}
			}
		}

		public TTrl Trl
		{
			get
			{
				TTrl ret = _ttrl;
				if (ret == null)
				{
					if (_wrTTrl != null)
						ret = (TTrl) _wrTTrl.Target;
					else
					{
						TTrl unused_only2;
						unused_only2 = default(TTrl);
						ret = unused_only2;
					}
				}

				return ret;
			}
			protected set
			{
				if (value == null)
				{
					_wrTTrl = null;
					_ttrl = default(TTrl);
				}
				else
				{
					value = CheckAndFixTrl(value, _filterInfo);
					if (_ttrl != null)
						_ttrl = value;
					else
					{
						if (_wrTTrl == null)
							_wrTTrl = new WeakReference(value);
						else
							_wrTTrl.Target = value;
					}
				}
			}
		}

		public FilterInfo Filter
		{
			[DebuggerStepThrough]
			get { return _filterInfo; }
			set
			{
				ITrlUpdate unused_only1 = CheckAndFixTrl(Trl, value);
			}
		}

		public Action<THost, TData, TTrl, TTag> TrlUpdatedHandler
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

		public Boolean IsClean
		{
			get { return TrlUpdatedHandler == null; }
		}

		#endregion Constructor, Public Properties

		#region Helper methods

		private TTrl CheckAndFixTrl(TTrl ttrl, FilterInfo filterInfo)
		{
			if (!(ttrl is ITrl))
				throw new ArgumentOutOfRangeException("ttrl", String.Format("TRL: '{0}' have to implement ITrl", ttrl.GetType().FullName));

			ITrlFilter trlFilter = ttrl as ITrlFilter;
			if (trlFilter != null)
				_filterInfo = filterInfo;
			else if (filterInfo != null)
				throw new ArgumentException(String.Format("TRL of parameter 'ttrl': '{0}' does not implement ITrlFilter so parameter 'filterInfo' must be 'null'", ttrl));

			return ttrl;
		}

		private bool FirstEventNotHandled
		{
			get { return _bFirstEventNotHandled; }
			set { _bFirstEventNotHandled = value; }
		}

		protected internal abstract Boolean IsInfiniteSubscription { get; }

		protected void ResubscribeToUpdated(TTrl ttrl)
		{
			ttrl.Updated -= OnTrlUpdated;
			ttrl.Updated += OnTrlUpdated;
		}

		#endregion Helper methods

		#region Clear and trigger

		public void Clear()
		{
			ITrlUpdate trlUpdate = this.Trl as ITrlUpdate;
			if (trlUpdate != null)
				trlUpdate.Updated -= OnTrlUpdated;
			this.Trl = null;
			this._filterInfo = null;

			this.TrlUpdatedHandler = null;
			this.Host = default(THost);
			this.Tag = default(TTag);
		}

		private void OnTrlUpdated(object oUnused, EventArgs eventArgsUnused)
		{
			TData tdataUnused;
			OnTrlUpdated(false, out tdataUnused);
		}

		protected bool OnTrlUpdated(bool bUpFirstEventNotHandled, out TData tdata)
		{
			tdata = default(TData);
			if (bUpFirstEventNotHandled)
				FirstEventNotHandled = true;

			bool ret = false;

			if (IsInfiniteSubscription || FirstEventNotHandled)
			{
				if (!IsClean)
				{
					bool isValidHost = true;
					TTrl localTrl = Trl;
					if (localTrl != null)
					{
						ret = GetTrlData(localTrl, out tdata);
						if (ret)
						{
							if (!IsInfiniteSubscription)
								localTrl.Updated -= OnTrlUpdated;
							FirstEventNotHandled = false;

							THost localHost = Host;
							Control localHostControl = localHost as Control;
							if (localHostControl != null)
							{
								if (!localHostControl.IsNotDisposingOrDisposed())
									isValidHost = false;
							}
							else
							{
								Quest.Toad.Util.IDisposableExt localHostIDisposableExt = localHost as Quest.Toad.Util.IDisposableExt;
								if (localHostIDisposableExt != null)
									isValidHost = !localHostIDisposableExt.IsDisposed;
							}

							if (isValidHost)
							{
								var trlUpdatedHandler = TrlUpdatedHandler;
								if (trlUpdatedHandler != null)
									trlUpdatedHandler(localHost, tdata, localTrl, Tag);
							}
						}
					}
				}
			}

			return ret;
		}

		#endregion Clear and trigger

		#region Trl data getting

		private bool GetTrlData(TTrl ttrl, out TData tdata)
		{
			tdata = default(TData);
			bool ret = false;

			UpdateDataTrl updateDataTrl = ttrl as UpdateDataTrl;

			BaseSqlTrl baseSqlTrl = null;
			SqlTrl sqlTrl = null;
			FastData.FastTable fastTable = null;

			if (updateDataTrl == null)
			{
				baseSqlTrl = ttrl as BaseSqlTrl;
				if (baseSqlTrl != null)
					sqlTrl = baseSqlTrl as SqlTrl;
			}

			bool useWholeTrl = baseSqlTrl == null;

			if (!useWholeTrl)
			{
				ret = baseSqlTrl.TryGetFastTableFilled(_filterInfo != null, _filterInfo, out fastTable);
				if (IsClean)
					ret = false;

				if (ret && (_filterInfo != null))
				{
					if (sqlTrl == null)
						useWholeTrl = true;
					else
					{
						tdata = (TData) (object) sqlTrl.FilterToTrls(_filterInfo, fastTable);
						if (IsClean)
							ret = false;
					}
					fastTable = null; // next code using whole 'ttrl'
				}
			}

			if (useWholeTrl)
			{
				if (updateDataTrl != null)
				{
					ret = updateDataTrl.TryGetFastTableFilled(_filterInfo != null, _filterInfo, out fastTable);
					if (IsClean)
						ret = false;
				}
				else if (!ttrl.Processing)
				{
					if (_filterInfo != null)
					{
						ITrlFilter trlFilter = (ITrlFilter) ttrl;
						tdata = (TData) (object) trlFilter.GetFilteredTrls(_filterInfo);
						ret = !IsClean;
					}
					else
					{
						ITrlData trlData = ttrl as ITrlData;
						if (trlData == null)
						{
							ret = true;
							tdata = default(TData);
						}
						else
						{
							TData localTdata = (TData) trlData.Data;
							ret = (!IsClean && !Object.Equals(localTdata, default(TData)));
							if (ret)
								tdata = localTdata;
						}
					}
				}
			}

			if (ret && (fastTable != null))
				tdata = (TData) (object) fastTable;
			return ret;
		}

		#endregion Trl data getting
	}
}
