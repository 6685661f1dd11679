/*
 * Fills the watch list of the inherited watches control with global-context watches instead of
 * local ones, and sets its own help topic and name.
 */
using System.ComponentModel;

namespace Quest.Toad.Debugger
{
    public sealed class GlobalWatchesControl : LocalWatchesControl
    {
        public GlobalWatchesControl()
        {
            helpTopicProvider.SetHelpFile(this, "");
            helpTopicProvider.SetHelpTopic(this, @"Debugger\Global_Watches.htm");

            Name = "GlobalWatchesControl";
        }

        #region Overridden methods
        /// <summary>
        /// Returns an empty array, never null, when there is no location or the debugger has not
        /// started, so callers need no null check.
        /// </summary>
        protected override Watch[] GetWatches(CodeLocation location)
        {
            if (location == null)
                return new Watch[0];

            try
            {
                return DebugClient.GetAllWatches(location, ContextType.Global, -1);
            }
            catch (DebuggerNotStartedException)
            {
            }
            return new Watch[0];
        }
        #endregion

        #region Designer methods
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(GlobalWatchesControl));
            SuspendLayout();
            //
            // GlobalWatchesControl
            //
            helpTopicProvider.SetHelpFile(this, "Toad.chm");
            helpTopicProvider.SetHelpTopic(this, @"Debugger\Global_Watches.htm");
            Name = "GlobalWatchesControl";
            toolTip.SetSuperTip(this, null);
            ResumeLayout(false);
        }
        #endregion
    }
}
