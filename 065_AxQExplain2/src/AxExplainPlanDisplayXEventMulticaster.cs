/*
 * Forwards clicks received through the IExplainPlanDisplayXEvents interface to the stored
 * AxExplainPlanDisplayX, which raises them itself.
 */
using System;
using System.Windows.Forms;
using QExplain2;
using AxQExplain2;

namespace AxQExplain2
{
    public class AxExplainPlanDisplayXEventMulticaster : QExplain2.IExplainPlanDisplayXEvents
    {
        private AxExplainPlanDisplayX parent;
        public AxExplainPlanDisplayXEventMulticaster(AxExplainPlanDisplayX parent)
        {
            this.parent = parent;
        }
        public virtual void OnClick()
        {
            // The interface's click carries no data, so an empty EventArgs is sent with the parent
            // as sender.
            System.EventArgs _e = new System.EventArgs();
            parent.RaiseOnOnClick(parent, _e);
        }
    }
}
