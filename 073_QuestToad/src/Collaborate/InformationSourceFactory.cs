using System.Collections.Generic;
using Quest.Toad.Util;

namespace Quest.Toad.Collaborate
{
    /// <summary>
    /// Base class for <see cref="IInformationSource"/> factiories.
    /// </summary>
    public abstract class InformationSourceFactory
    {
        /// <summary>
        /// Returns a list of information sources applicable for the current platform/application.
        /// </summary>
        /// <param name="control">Host control</param>
        /// <returns>The list of available information sources to used.</returns>
        public abstract List<IInformationSource> GetInformationSources(CollaborateControl control);

        /// <summary>
        /// Retrieves a list of information source factories which can provide <see cref="IInformationSource"/>s to be embedded 
        /// in the Collaborate panel of the specified <paramref name="control"/>.
        /// </summary>
        /// <param name="control">Field must not be <see langword="null"/>.</param>
        /// <returns>List of available information source factories.</returns>
        public static List<InformationSourceFactory> GetAvailableFactories(CollaborateControl control)
        {
            List<InformationSourceFactory> list = new List<InformationSourceFactory>();
            // Each facility registered under this path contributes one factory; the list is empty
            // when none are registered, and its order follows the registry's order.
            foreach (Facility facility in FacilityFactory.GetFacilities("Module/Collaboration"))
            {
                // A direct cast, so a facility whose instance is not an InformationSourceFactory
                // throws InvalidCastException rather than being skipped.
                list.Add((InformationSourceFactory)facility.Instance);
            }
            return list;
        }

    }

}
