/*
 * Loads timeout and limit values from the global settings into spin editors when constructed, and
 * writes the editors back to those settings in SaveConfig. The instance search timeout is held in
 * milliseconds in the settings but shown in seconds. It is therefore divided by 1000 on load and
 * multiplied by 1000 on save, while the other five values are copied unchanged.
 */
namespace Quest.Toad.Db.Config
{
    using Quest.Toad.Settings;
    using Quest.Toad.Util;

    /// <summary>
    /// Display the different timeout configurations
    /// </summary>
    sealed partial class TimeoutConfigControl : ConfigControl
    {
         /// <summary>
        /// Initializes a new instance of the <see cref="TimeoutConfigControl"/> class.
        /// </summary>
        public TimeoutConfigControl()
        {
            InitializeComponent();

            // The bounds are set before the value and replace the designer's limits of 1 and
            // 999999, so the editor follows the range defined in the settings.
            this.edInstancesSearchTimeout.Properties.MinValue = Global.Settings.SearchInstancesTimeout.MinValue / 1000;
            this.edInstancesSearchTimeout.Properties.MaxValue = Global.Settings.SearchInstancesTimeout.MaxValue / 1000;

            this.edInstancesSearchTimeout.Value = Global.Settings.SearchInstancesTimeout.CurrentValue/1000;
            this.edBackgroundQueries.Value = Global.Settings.MaxBackgroundPause;
            this.edOpenTransactions.Value = Global.Settings.MaxOpenTransaction;
            this.edCommandTimeout.Value = Global.Settings.CommandTimeout;
            this.edConnectionTimeout.Value = Global.Settings.ConnectionTimeout;
            this.edIdleConnectionTimeout.Value = Global.Settings.IdleConnectionTimeout;
        }

        public override void SaveConfig()
        {
            // The cast to int drops any fraction before scaling; for example, 30 in the editor is
            // stored as 30000.
            Global.Settings.SearchInstancesTimeout.CurrentValue = ((int) this.edInstancesSearchTimeout.Value) * 1000;
            Global.Settings.MaxBackgroundPause = (int) this.edBackgroundQueries.Value;
            Global.Settings.MaxOpenTransaction = (int) this.edOpenTransactions.Value;
            Global.Settings.CommandTimeout = (int) this.edCommandTimeout.Value;
            Global.Settings.ConnectionTimeout = (int) this.edConnectionTimeout.Value;
            Global.Settings.IdleConnectionTimeout = (int) this.edIdleConnectionTimeout.Value;
        }
    }
}
