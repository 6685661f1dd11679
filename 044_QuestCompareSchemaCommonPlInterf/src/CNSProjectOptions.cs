/*
 * Option flags for SaveProject; a default struct has both false.
 */
namespace Quest.Compare.Schema.Common.PlInterfaces
{
    public struct CNSProjectOptions
    {
        public bool NoConnections;
        public bool NoSnapshots;
    }
}
