/*
 * Lets callers filter a named object in a Crystal report, reporting success.
 */
using CrystalDecisions.CrystalReports.Engine;

namespace LorleFen.Spotlight.Reporting
{
    public interface IFilterProvider
    {
        bool ApplyFilter(ReportDocument report, string reportObjectName);
    }
}
