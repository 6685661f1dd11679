using Quest.Toad.ConnectionManager;
using Quest.Toad.Db;

namespace Quest.Toad.QueryBuilder
{
	/// <summary>
	/// A connection saved with a query and the connection that stands in for it on load.
	/// </summary>
	public sealed class ConnectionMap
	{
		private readonly string originalTrl;
		private readonly string substituteTrl;
		private readonly ConnectMediator originalOptions;
		private readonly IConnection substituteConnection;

		public ConnectionMap(string originalTrl, string substituteTrl, ConnectMediator originalOptions, IConnection substituteConnection)
		{
			this.originalTrl = originalTrl;
			this.substituteTrl = substituteTrl;
			this.originalOptions = originalOptions;
			this.substituteConnection = substituteConnection;
		}

		public IConnection SubstituteConnection
		{
			get { return substituteConnection; }
		}

		public string OriginalProviderType
		{
			get { return originalOptions == null ? string.Empty : originalOptions.ProviderType; }
		}

		public string SubstituteProviderType
		{
			get { return substituteConnection == null ? string.Empty : substituteConnection.ConnectOptions.ProviderType; }
		}

		/// <summary>
		/// True when the stand-in connection is to the same kind of database.
		/// </summary>
		public bool IsProviderMatch()
		{
			return string.Compare(OriginalProviderType, SubstituteProviderType, true) == 0;
		}
	}
}
