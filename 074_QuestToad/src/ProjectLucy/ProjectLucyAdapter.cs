using System;
using Quest.Toad.Db;
using Quest.Toad.Util;

namespace Quest.Toad.ProjectLucy
{
    /// <summary>
    /// Interface methods to construct and provide data 
    /// needed to perform initial release or incremental fix.
    /// </summary>
    public abstract class ProjectLucyAdapter
    {
        /// <summary>
        /// Returns the SQL script used to collect database version.
        /// </summary>
        /// <returns>SQL script to collect database version.</returns>
        public abstract String GetVersionScript();

        /// <summary>
        /// Returns the SQL used to make data collection.
        /// </summary>
        /// <returns>SQL used to make data collection.</returns>
        public abstract String GetCollectingScript(String scriptName, DateTime lastUpload);

        /// <summary>
        /// Adds ProjectLucy notification handler to connection.
        /// </summary>       
        public abstract void SubscribeOnCollectProgressNotification(IConnection connection,
                                                                    CollectAndUploadOperationInfo info);

        /// <summary>
        /// Adds a handler to the connection that reports collected data size into the given
        /// operation info, matching the progress subscription above.
        /// </summary>
        public abstract void SubscribeOnDataSizeNotification(IConnection connection,
                                                             CollectAndUploadOperationInfo info);
    }
}
