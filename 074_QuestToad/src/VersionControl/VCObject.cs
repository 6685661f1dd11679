namespace Quest.Toad.VersionControl {
    using System.Collections.Generic;
    using Quest.Toad.Trl;

    public sealed class VCObject : IDatabaseObject
    {
        private readonly ITrl schemaTrl;
        private readonly RepositorySetting setting;
        private readonly ITrl trl;
        private List<IDatabaseObjectHistory> history;
        private int historyCount;

        public VCObject(RepositorySetting setting, ITrl trl)
		{
			this.setting = setting;
            // Stays null when there is no TRL or connection, so SchemaTrlPath would then throw.
            schemaTrl = (trl != null && trl.Connection != null ? trl.Connection.SchemaTrl : null);
			this.trl = trl;
        }

        internal VCObject(ITrl trl)
        {
            this.trl = trl;
            schemaTrl = trl.Connection.SchemaTrl;
            // Unlike the public constructor, this one requires a TRL with a connection.
            setting = RepositorySetting.GetSettingForTrl(trl, false);
        }
        /// <summary>
        /// Gets the TRL for this object's schema.
        /// </summary>
        /// <value>
        /// Schema TRL for this object.
        /// </value>
        public ITrl SchemaTrl
        {
            get { return schemaTrl; }
        }

        /// <summary>
        /// Gets the path for this object's schema TRL.
        /// </summary>
        /// <value>
        /// Schema TRL path.
        /// </value>
        public string SchemaTrlPath
        {
            get { return schemaTrl.Parser.Path; }
        }

        /// <summary>
        /// Gets the TRL for this object.
        /// </summary>
        /// <value>
        /// TRL for this object.
        /// </value>
        public ITrl Trl
        {
            get { return trl; }
        }

        /// <summary>
        /// Gets the path for this object's TRL.
        /// </summary>
        /// <value>
        /// TRL path.
        /// </value>
        public string TrlPath
        {
            get { return trl.Location; }
        }

        /// <summary>
        /// Gets whether this object has been deleted.
        /// </summary>
        /// <value>
        /// True if the object is deleted, false otherwise.
        /// </value>
        public bool Deleted
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a historical list of this object's updates.
        /// </summary>
        /// <param name="count">Maximum number of records to return or -1 for unlimited.</param>
        public List<IDatabaseObjectHistory> GetHistory(int count)
        {
            // With no repository setting there is nothing to query, so an empty list is returned
            // and nothing is cached.
            if (setting == null)
            {
                return new List<IDatabaseObjectHistory>();
            }

            if (history != null)
            {
                // Trims a larger cache to the requested size. For example, 50 cached records and
                // count 10 give records 0 to 9.
                if (count >= 0 && history.Count > count)
                    return history.GetRange(0, count);

                // A negative historyCount means the cache holds the full history, which covers
                // every request. A limited cache covers a limited request only if it was fetched
                // with at least that limit. For example, a cache fetched with 20 that holds only 5
                // records still answers a request for 10. An unlimited request against a limited
                // cache falls through and fetches again.
                if (historyCount < 0 || (count >= 0 && historyCount >= count))
                    return history;
            }

            history = RepositoryManager.GetManager(setting).GetHistory(this, count);
            // Stores the limit used for the fetch rather than the number of records returned, so
            // the check above can tell an unlimited fetch (-1) from a limited one.
            historyCount = count;

            return history;
        } 
    }
}
