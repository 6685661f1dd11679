/*
 * Gathers panes so that at most one is shown as active. Adding a pane subscribes to its
 * ActiveChanged event, and the handler marks the sender active and every other pane inactive.
 * Removing a pane unsubscribes it.
 */
using System;
using System.Collections;
namespace Quest.JobManagement.UI.Console.PaneHolder 
{
    public class ActiveEventArgs : EventArgs    
    {
        public ActiveEventArgs()
        {
        }        
    }

    public class PaneCollection: CollectionBase
    {
        private PaneCtrl m_paneHolder;
        internal PaneCollection(PaneCtrl paneHolder)
        {
            m_paneHolder = paneHolder;
        }
        public Pane this[int Index]
        {
            get
            {
                return (Pane)List[Index];
            }
        }
        public bool Contains(Pane pane)
        {
            return List.Contains(pane);
        }
        public int Add(Pane pane)
        {
            pane.ActiveChanged += new ActiveEventHandler(pane_ActiveChanged);
            int iRetVal = List.Add(pane);
            return iRetVal;
        }

        public void Remove(Pane pane)
        {
            // A new delegate still removes the earlier one, because delegates compare equal when
            // target and method match.
            pane.ActiveChanged -= new ActiveEventHandler(pane_ActiveChanged);
            List.Remove(pane);
        }

        private void pane_ActiveChanged(object sender, ActiveEventArgs e) 
        {
            // Example: with panes A, B and C, a click in B leaves A false, B true and C false.
            foreach (Pane pane in List)
            {
                if (pane != sender)
                {
                    pane.Activated = false;
                }
                else
                {
                    pane.Activated = true;
                }
            }
        }
    }    
}
