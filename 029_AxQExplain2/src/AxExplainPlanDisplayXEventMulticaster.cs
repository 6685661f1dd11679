/*
 * Forwards the three QExplain2.IExplainPlanDisplayXEvents callbacks to the parent
 * AxExplainPlanDisplayX, raising each through its RaiseOn method with the parent as sender and
 * empty EventArgs.
 */
#pragma warning disable 1591

namespace AxQExplain2
{


/// <summary>
/// No class interface is generated, so COM sees only the implemented event interface.
/// </summary>
[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
public class AxExplainPlanDisplayXEventMulticaster : QExplain2.IExplainPlanDisplayXEvents 
{
private AxExplainPlanDisplayX parent;

public AxExplainPlanDisplayXEventMulticaster(AxExplainPlanDisplayX parent)
{
this.parent = parent;
}
public virtual void OnClick()
{
	System.EventArgs e = new System.EventArgs();
	parent.RaiseOnOnClick(parent, e);
}
public virtual void OnWarningPanelClick()
{
	System.EventArgs e = new System.EventArgs();
	parent.RaiseOnOnWarningPanelClick(parent, e);
}
public virtual void OnShowColumnStyleChanged()
{
	System.EventArgs e = new System.EventArgs();
	parent.RaiseOnOnShowColumnStyleChanged(parent, e);
}
}

}
