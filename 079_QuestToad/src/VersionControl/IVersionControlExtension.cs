using System.Collections;
using System.Collections.Generic;
using System.Xml;
using Quest.Toad.Trl;
using Quest.FastData;

namespace Quest.Toad.VersionControl
{
    public interface IVersionControlExtension
    {
        /// <summary>
        /// Get scripts creating the specified objects or all objects within perimeter of the scope
        /// specified. The latter will be the case when an empty list is enumerated.
        /// </summary>
        /// <param name="trls">Objects to get scripts for.</param>
        /// <returns>Dictionary with the Trls as keys and the scripts as values.</returns>
        /// <remarks>
        /// <para>If <paramref name="trls"/> is empty, the implementation should return scripts
        /// for all objects of a "reasonable" type. What a "reasonable" type is depends on the provider.
        /// For example, a sequence object is a "reasonable" DDL type in an Oracle schema, but not in a
        /// generic database.</para>
        /// <para>If an object creation script must already be stored in a VCS database, it should not be
        /// returned by this method.</para>
        /// </remarks>
        IDictionary<ITrl, string> GetScripts(IList<ITrl> trls);

        /// <summary>
        /// Gets last modification stamps for a given scope.
        /// </summary>
        /// <param name="scopeTrl">Scope to get last modification stamps for.</param>
        /// <returns>Dictionary with last modification stamps, keyed by object trl.</returns>
        IDictionary<ITrl, System.DateTime?> GetLastModificationStamps(ITrl scopeTrl);

        /// <summary>
        /// Generate synchronization script for a collection of <see cref="ITrl"/>.
        /// </summary>
        /// <param name="modifiedObjects">Collection of modified <see cref="ITrl"/> and their corresponding definition.</param>
        VersionControlSyncScript GenerateSyncScript(IDictionary<ITrl, string> modifiedObjects);

        /// <summary>
        /// Object types supported by version control.
        /// </summary>
        ArrayList GetVCTypes();

        /// <summary>
        /// Vraci XML, ktery definuje format <see cref="XmlDocument">Loader.xml</see> souboru.
        /// </summary>
        XmlDocument GetVCFileFormatXml();

        /// <summary>
        /// Whether this object can go under version control.
        /// </summary>
        bool GetVCSupported(ITrl trl);

        /// <summary>
        /// server chooses the server file name instead of the local one.
        /// </summary>
        string GetVCFileName(ITrl trl, string fileFormat, bool server);
    }
}
