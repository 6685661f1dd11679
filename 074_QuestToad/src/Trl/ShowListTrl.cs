/*
 * Turns each row of a query result table into a child locator, either through a supplied creation
 * callback or by appending the encoded first column to this locator's location. GetTrls builds
 * that list only when a creation callback is set and processing has finished, and it reuses a
 * per-table list held in the live cache when one exists. When loading completes, Done locks the
 * cache, collects the locations of the child locators and hands them to a FollowChildCache as
 * paths to listen on, releasing the lock in every case. EncapsulateData wraps loaded data in a
 * FollowChildCache, the cache type Done looks for.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Forms;
using Quest.FastData;
using Quest.Toad.Cache;
using Quest.Toad.Db;

namespace Quest.Toad.Trl
{
	public class ShowListTrl : ShowTrl, ITrlList
	{
		public ShowListTrl(string trl) : base(trl)
		{
		}

		public ShowListTrl(string trl, IConnection conn) : base(trl, conn)
		{
		}

		public ShowListTrl(string trl, ShowTrlCallback showCallback, CreateTrlCallback createCallback) : base(trl, showCallback)
		{
			this.CreateTrlCallback = createCallback;
		}

		public ShowListTrl(string trl, IConnection conn, ShowTrlCallback showCallback, CreateTrlCallback createCallback) : base(trl, conn, showCallback)
		{
			this.CreateTrlCallback = createCallback;
		}

		public ShowListTrl(TrlParser parser) : base(parser)
		{
		}

		public ShowListTrl(TrlParser parser, IConnection conn) : base(parser, conn)
		{
		}

		public ShowListTrl(TrlParser parser, ShowTrlCallback showCallback, CreateTrlCallback createCallback) : base(parser, showCallback)
		{
			this.CreateTrlCallback = createCallback;
		}

		public ShowListTrl(TrlParser parser, IConnection conn, ShowTrlCallback showCallback, CreateTrlCallback createCallback) : base(parser, conn, showCallback)
		{
			this.CreateTrlCallback = createCallback;
		}

		public CreateTrlCallback CreateTrlCallback
		{
			get
			{
				return this.createTrlCallback;
			}
			set
			{
				this.createTrlCallback = value;
			}
		}
		
		CreateTrlCallback createTrlCallback;

		/// <summary>
		/// Without a callback the child location is this location plus '/' plus the encoded first
		/// column: a row[0] of "EMP/1" has its slash escaped to §s and is then URL-encoded, so it
		/// stays one path segment.
		/// </summary>
		protected virtual ITrl CreateTrl(FastRow row)
		{
			ITrl result;
			if (this.CreateTrlCallback != null)
			{
				result = this.CreateTrlCallback(this, row);
			}
			else
			{
				result = TrlScheme.CreateTrl(this.Location + "/" + TrlParser.Encode(row[0]), Connection);
			}
			return result;
		}

		public virtual TrlCollection GetTrls()
		{
			TrlCollection result;
			// Without a creation callback, or while the table is missing or still being filled, an
			// empty collection is returned rather than null.
			if (this.CreateTrlCallback != null)
			{
				FastTable fastTable = this.FastTable;
				if (fastTable != null && base.Processing == false)
				{
					LiveCache liveCache = base.GetLiveCache() as LiveCache;
					if (liveCache != null)
					{
						// A list already built for this same table is reused, so rows are turned
						// into locators once per table.
						TrlCollection trlList = liveCache.GetTrlList(fastTable);
						if (trlList != null)
						{
							return trlList;
						}
					}
					TrlCollection trlCollection = new TrlCollection();
					foreach (FastRow fastRow in fastTable.Rows)
					{
						// Rows for which the callback returns null are skipped.
						ITrl trl = this.CreateTrl(fastRow);
						if (trl != null)
						{
							trlCollection.Add(trl);
						}
					}
					if (liveCache != null)
					{
						// Stored against the table so that the next call returns the cached list.
						liveCache.SetTrlList(fastTable, trlCollection);
					}
					result = trlCollection;
					return result;
				}
			}
			result = new TrlCollection();
			return result;
		}

		protected override void Done(object sender, EventArgs args)
		{
			base.Done(sender, args);
			FastTable fastTable = this.FastTable;
			// Checked after the base call; the listen paths are only computed once processing has
			// ended.
			if (base.Processing)
			{
				return;
			}
			if (this.CreateTrlCallback != null && fastTable != null)
			{
				// The cache comes back locked and must be released; the finally block does that
				// even if a callback throws.
				ILiveCache liveCache = LiveCache.FindAndLockCache(this);
				FollowChildCache followChildCache = liveCache as FollowChildCache;
				if (liveCache != null)
				{
					try
					{
						if (followChildCache != null)
						{
							StringCollection stringCollection = new StringCollection();
							foreach (FastRow fastRow in fastTable.Rows)
							{
								ITrl trl = this.CreateTrl(fastRow);
								if (trl != null)
								{
									stringCollection.Add(trl.Location);
								}
								// The locators are built only to read their locations, so
								// disposable ones are disposed right away.
								IDisposable disposable = trl as IDisposable;
								if (disposable != null)
								{
									disposable.Dispose();
								}
							}
							string[] paths = new string[stringCollection.Count];
							stringCollection.CopyTo(paths, 0);
							// Replaces the listen paths with one location per non-null child
							// locator.
							followChildCache.SetListenPaths(paths);
						}
					}
					finally
					{
						liveCache.Release();
					}
				}
			}
		}

		protected override object EncapsulateData(object data)
		{
			return new FollowChildCache(this, data);
		}
	}
}
