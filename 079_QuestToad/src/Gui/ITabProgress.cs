/*
 * Reports whether a tab's progress indicator is shown and the percent it shows.
 */
namespace Quest.Toad.Gui
{
    public interface ITabProgress
    {
        bool TabProgressVisible { get; }

        int TabProgressPercent { get; }
    }
}
