using Quest.DataCompare.PL.DataCompareOptions;

namespace Quest.DataCompare.UI.OptionPages
{
    /// <summary>
    /// The sync script options of one kind of server.
    /// </summary>
    public class SyncOptionsPage : OptionsPage
    {
        public SynchOptions SynchronizeOptions { get; set; }

        public override void OptionsLoad()
        {
            Grid.SelectedObject = SynchronizeOptions;
            base.OptionsLoad();
        }
    }
}
