/*
 * The cached index list, and its filtered copy, is patched in place when an index is created or
 * dropped, so the list need not be reloaded. When the notification lacks the data needed to patch
 * the list, the cache is invalidated instead. Each row holds the object name, 0 for a primary key
 * or unique index and 1 for any other type, and the index name.
 */
using System;
using System.Xml;
using Quest.Toad.Cache;
using Quest.FastData;
using Quest.Toad.Trl;
using Quest.Toad.Notification;
using System.Collections;

namespace Quest.Toad.MySQL.LiveCache
{
	[Serializable]
	public sealed class IndexListCache : FilterLiveCache
	{
		public IndexListCache(ITrl trl, object data) : base(trl, data)
		{
		}

		public override void CreateNotification(DBObjectEventArgs args)
		{
			// Without cached data or object details there is nothing to patch, so a reload is
			// forced.
			if (Data == null || args.ObjectData == null)
			{
				InvalidateCache(true);
				return;
			}

			XmlElement infoElem = args.ObjectData;
			string type = infoElem.GetAttribute("Type");

			// create trl has 2 options:
			// DatabaseName
			// DatabaseName/IndexName/IndexName
			TrlParser parser = new TrlParser(args.Trl);
			// Only a primary key may arrive without an index name in Extra, because it is always
			// stored under the name "PRIMARY".
			if ((parser.Extra[0] == null || parser.Extra[0].Length == 0) && type != "PRIMARY KEY")
			{
				InvalidateCache(true);
				return;
			}

			FastTable table;

			if (Data != null)
			{
				table = (FastTable)Data;
				// For example, type "UNIQUE INDEX" with Extra[0] "idx_a" on object t gives the row
				// {t, 0, "idx_a"}, and type "PRIMARY KEY" gives {t, 0, "PRIMARY"}.
				table.Rows.Add(new object[] { parser.DatabaseObject, type == "PRIMARY KEY" || type == "UNIQUE INDEX" ? 0 : 1,
					type == "PRIMARY KEY" ? "PRIMARY" : parser.Extra[0]});
			}

			if (FilteredData != null)
			{
				table = (FastTable)FilteredData;
				table.Rows.Add(new object[] { parser.DatabaseObject, type == "PRIMARY KEY" || type == "UNIQUE INDEX" ? 0 : 1,
					type == "PRIMARY KEY" ? "PRIMARY" : parser.Extra[0]});
			}

			// Listeners are notified once, after both tables have been changed.
			DoUpdated();
		}

		public override void DropNotification(DBObjectEventArgs args)
		{
			if (Data == null)
			{
				InvalidateCache(true);
				return;
			}

			TrlParser parser = new TrlParser(args.Trl);
			// Matches are gathered first and removed afterwards, because removing rows while the
			// foreach walks the same Rows collection would break the enumeration.
			ArrayList remEntries = new ArrayList();
			if(Data != null)
			{
				foreach (FastRow fr in ((FastTable)Data).Rows)
				{
					// A row matches when both its object name and its index name equal the dropped
					// one.
					if (fr[0].Equals(parser.DatabaseObject) &&
						fr[2].Equals(parser.Extra[0]))
						remEntries.Add(fr);
				}

				foreach (FastRow rem in remEntries)
					((FastTable)Data).Rows.Remove(rem);
			}

			if (FilteredData != null)
			{
				foreach (FastRow fr in ((FastTable)FilteredData).Rows)
				{
					if (fr[0].Equals(parser.DatabaseObject) &&
						fr[2].Equals(parser.Extra[0]))
						remEntries.Add(fr);
				}

				foreach (FastRow rem in remEntries)
					((FastTable)FilteredData).Rows.Remove(rem);
			}

			DoUpdated();
		}
	}
}
