/*
 * Parameterless handler for the show-column-style change, hidden from COM.
 */
namespace QExplain2
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void IExplainPlanDisplayXEvents_OnShowColumnStyleChangedEventHandler();
}
