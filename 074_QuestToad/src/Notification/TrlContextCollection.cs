using System;
using System.Collections;

using Quest.Toad.Db;
using Quest.Toad.Filter;
using Quest.Toad.Trl;

namespace Quest.Toad.Notification
{
	/// <summary>
	/// Values kept per object locator and kept in the settings: the filter of each object list,
	/// and other values under a context name. Each change is announced.
	/// </summary>
	[Serializable]
	public class TrlContextCollection
	{
		private const char Separator = '\n';
		private Hashtable values = new Hashtable();

		[field: NonSerialized]
		public event EventHandler<TrlContextChangedArgs> ContextChanged;

		/// <summary>The filter of an object list; null for none.</summary>
		public FilterInfo this[ITrl trl]
		{
			get { return (FilterInfo)this[trl, string.Empty]; }
			set { this[trl, string.Empty] = value; }
		}

		public object this[ITrl trl, string context]
		{
			get { return values[Key(trl.Location, context)]; }
			set
			{
				string key = Key(trl.Location, context);
				if (value == null)
					values.Remove(key);
				else
					values[key] = value;
				OnContextChanged(trl);
			}
		}

		/// <summary>The values of one connection's objects.</summary>
		public Hashtable ExportCollectionForConnection(IConnection connection)
		{
			Hashtable result = new Hashtable();
			string baseTrl = BaseTrl(connection);
			foreach (DictionaryEntry de in values)
				if (((string)de.Key).StartsWith(baseTrl, StringComparison.Ordinal))
					result[de.Key] = de.Value;
			return result;
		}

		/// <summary>Adds (or replaces) exported values.</summary>
		public void ImportCollection(Hashtable collection)
		{
			foreach (DictionaryEntry de in collection)
				values[de.Key] = de.Value;
			OnContextChanged(null);
		}

		/// <summary>Drops the values of one connection's objects.</summary>
		public void ClearCollection(IConnection connection)
		{
			foreach (string key in new ArrayList(ExportCollectionForConnection(connection).Keys))
				values.Remove(key);
			OnContextChanged(null);
		}

		private static string BaseTrl(IConnection connection)
		{
			return TrlParser.GetBaseTrl(connection.SchemaTrl.Location) + "/";
		}

		private static string Key(string location, string context)
		{
			return location + Separator + context;
		}

		private void OnContextChanged(ITrl trl)
		{
			EventHandler<TrlContextChangedArgs> handler = ContextChanged;
			if (handler != null)
				handler(this, new TrlContextChangedArgs(trl, trl != null ? this[trl] : null));
		}

		/// <summary>
		/// The object whose value changed, null when many changed, and its new value.
		/// </summary>
		public class TrlContextChangedArgs : EventArgs
		{
			private readonly ITrl trl;
			private readonly object context;

			public TrlContextChangedArgs(ITrl trl, object context)
			{
				this.trl = trl;
				this.context = context;
			}

			public object Context
			{
				get { return context; }
			}

			public ITrl Trl
			{
				get { return trl; }
			}
		}
	}
}
