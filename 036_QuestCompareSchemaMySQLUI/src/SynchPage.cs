/*
 * Binds each check box to a yes/no setting in PLSettings by its PlOptionIdx, the same way as the
 * comparison page. The boxes appear top down in this order.
 */
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.MySQL.UI
{
    /// <summary>
    /// Synchronization script options.
    /// </summary>
    public class SynchPage : OptionCheckPage
    {
        public SynchPage(OptionsEventArgs args) : base(args)
        {
            Add("Script without headers", PlOptionIdx.WithoutHeaders);
            Add("Script without foreign keys", PlOptionIdx.WithoutForeignKeys);
            Add("Script without compatibility notes", PlOptionIdx.WithoutCompatibilityNotes);
            Add("Check foreign keys while the script runs", PlOptionIdx.UseForeignKeyChecks);
            Add("Skip primary keys", PlOptionIdx.SkipPrimariKeys);
            Add("Script permissions", PlOptionIdx.AddPermission);
        }

        private void Add(string caption, PlOptionIdx idx)
        {
            // Options.Instance is read when a lambda runs, not when the box is added.
            AddOption(caption, () => Options.Instance.PLSettings.GetBoolean(idx), v => Options.Instance.PLSettings.SetOption(idx, v));
        }
    }
}
