/*
 * Holds the state of a COM event source for IExplainPlanDisplayXEvents: the connection point
 * container, its connection point and the list of sink helpers.
 */
namespace QExplain2
{
    sealed partial class IExplainPlanDisplayXEvents_EventProvider
    {
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        private System.Collections.ArrayList m_aEventSinkHelpers;
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
    }
}
