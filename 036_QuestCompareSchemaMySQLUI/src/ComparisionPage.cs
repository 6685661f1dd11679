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
            foreach (PlOptionIdx idx in new PlOptionIdx[] {
                PlOptionIdx.IgnorePermissions, PlOptionIdx.IgnoreIndexes, PlOptionIdx.IndexesIgnoreNames,
                PlOptionIdx.IgnoreConstraints, PlOptionIdx.ConstraintsIgnoreNames, PlOptionIdx.IgnoreTriggers,
                PlOptionIdx.IgnoreFullText, PlOptionIdx.IgnoreAutoIncrements, PlOptionIdx.IgnoreDefaultValues,
                PlOptionIdx.IgnoreColumnPos, PlOptionIdx.PermissionsIgnoreID,
                PlOptionIdx.KeepSrvSettings_Engine, PlOptionIdx.KeepSrvSettings_Charsets, PlOptionIdx.KeepSrvSettings_Comment,
                PlOptionIdx.KeepSrvSettings_AIncrements, PlOptionIdx.KeepSrvSettings_RowFormat })
            {
                PlOptionIdx i = idx;
                AddOption(i.ToString().Replace('_', ' '), () => Options.Instance.PLSettings.GetBoolean(i), v => Options.Instance.PLSettings.SetOption(i, v));
            }
        }
    }
}
