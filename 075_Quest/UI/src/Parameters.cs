using System;
using Quest.DataCompare.UI.GeneralUI;

namespace Quest.DataCompare.UI
{
    /// <summary>
    /// What one user of the data compare UI shares: its project, progress, state and controller.
    /// </summary>
    public class Parameters
    {
        public Parameters(UsedBy usedBy, object owner)
        {
            UsedBy = usedBy;
            Owner = owner;
            State = new RefreshStates();
            UIController = new UIController();
            ShowSelectDirection = true;
        }

        public UsedBy UsedBy { get; private set; }
        public object Owner { get; private set; }
        public DataCompareProject Project { get; set; }
        public ProgressControl ProgressControl { get; set; }
        public RefreshStates State { get; private set; }
        public UIController UIController { get; private set; }
        public bool ShowSelectDirection { get; set; }

        /// <summary>
        /// Raised when State changed, so commands are enabled again.
        /// </summary>
        public event EventHandler RefreshStatesChanged;

        public void RaiseRefreshStates()
        {
            if (RefreshStatesChanged != null)
                RefreshStatesChanged(this, EventArgs.Empty);
        }
    }
}
