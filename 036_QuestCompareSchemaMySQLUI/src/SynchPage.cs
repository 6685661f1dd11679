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
            foreach (PlOptionIdx idx in new PlOptionIdx[] {
                PlOptionIdx.WithoutHeaders, PlOptionIdx.WithoutForeignKeys, PlOptionIdx.WithoutCompatibilityNotes,
                PlOptionIdx.UseForeignKeyChecks, PlOptionIdx.SkipPrimariKeys, PlOptionIdx.AddPermission })
            {
                PlOptionIdx i = idx;
                AddOption(i.ToString(), () => Options.Instance.PLSettings.GetBoolean(i), v => Options.Instance.PLSettings.SetOption(i, v));
            }
        }
    }
}
