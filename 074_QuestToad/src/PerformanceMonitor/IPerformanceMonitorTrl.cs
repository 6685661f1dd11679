/*
 * Supplies the controller that drives a performance monitor.
 */
namespace Quest.Toad.PerformanceMonitor
{
    public interface IPerformanceMonitorTrl
    {
        PerformanceController GetPermormanceMonitorController();
    }
}
