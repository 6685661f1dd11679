/*
 * Subclass of the shared extractor in this namespace; it adds nothing and uses the base class's
 * static cache.
 */
using Quest.Windows.UI.Shared;


namespace Quest.JobManagement.PL
{
    class ResourceExtractor :Quest.Windows.UI.Shared.ResourceExtractor
    {
        public ResourceExtractor()        {        }
    }
}
