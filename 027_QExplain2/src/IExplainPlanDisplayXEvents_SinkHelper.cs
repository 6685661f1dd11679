/*
 * Holds a connection cookie and one public delegate for each of the three events: click, warning
 * panel click and show-column-style change.
 */
namespace QExplain2
{
    public sealed partial class IExplainPlanDisplayXEvents_SinkHelper
    {
        public int m_dwCookie;
        public IExplainPlanDisplayXEvents_OnClickEventHandler m_OnClickDelegate;
        public IExplainPlanDisplayXEvents_OnWarningPanelClickEventHandler m_OnWarningPanelClickDelegate;
        public IExplainPlanDisplayXEvents_OnShowColumnStyleChangedEventHandler m_OnShowColumnStyleChangedDelegate;
    }
}
