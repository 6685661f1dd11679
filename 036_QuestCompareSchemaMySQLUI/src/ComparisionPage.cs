/*
 * Binds each check box to a yes/no setting in PLSettings by its PlOptionIdx. Loading reads the
 * setting through GetBoolean, and saving writes it through SetOption. Boxes stack top down in the
 * order they are added.
 */
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.MySQL.UI
{
    /// <summary>
    /// Comparison options: what the compare ignores and which table settings it keeps.
    /// </summary>
    public class ComparisionPage : OptionCheckPage
    {
        public ComparisionPage(OptionsEventArgs args) : base(args)
        {
            Add("Ignore permissions", PlOptionIdx.IgnorePermissions);
            Add("Ignore indexes", PlOptionIdx.IgnoreIndexes);
            Add("Ignore index names", PlOptionIdx.IndexesIgnoreNames);
            Add("Ignore constraints", PlOptionIdx.IgnoreConstraints);
            Add("Ignore constraint names", PlOptionIdx.ConstraintsIgnoreNames);
            Add("Ignore triggers", PlOptionIdx.IgnoreTriggers);
            Add("Ignore full-text indexes", PlOptionIdx.IgnoreFullText);
            Add("Ignore auto-increment values", PlOptionIdx.IgnoreAutoIncrements);
            Add("Ignore default values", PlOptionIdx.IgnoreDefaultValues);
            Add("Ignore column order", PlOptionIdx.IgnoreColumnPos);
            Add("Ignore permission grantors", PlOptionIdx.PermissionsIgnoreID);
            Add("Keep the target's storage engine", PlOptionIdx.KeepSrvSettings_Engine);
            Add("Keep the target's character sets", PlOptionIdx.KeepSrvSettings_Charsets);
            Add("Keep the target's table comments", PlOptionIdx.KeepSrvSettings_Comment);
            Add("Keep the target's auto-increment values", PlOptionIdx.KeepSrvSettings_AIncrements);
            Add("Keep the target's row format", PlOptionIdx.KeepSrvSettings_RowFormat);
        }

        /// <summary>
        /// The lambdas read Options.Instance each time they run, not when the page is built, so
        /// loading, saving and Changed act on whatever settings object is current at that moment.
        /// </summary>
        private void Add(string caption, PlOptionIdx idx)
        {
            AddOption(caption, () => Options.Instance.PLSettings.GetBoolean(idx), v => Options.Instance.PLSettings.SetOption(idx, v));
        }
    }
}
