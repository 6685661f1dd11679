using System.Windows.Forms;

namespace Quest.Toad.Trl
{
    /// <summary>
    /// Callback used by ShowTrl to display a trl.
    /// </summary>
    /// <param name="trl">The trl to display.</param>
    /// <param name="oldControl">The control previously used to look at this type of trl. Pass in null to get a new control.</param>
    /// <returns>A control that can be used to display the given trl.</returns>
    public delegate Control ShowTrlCallback(ShowTrl trl, System.Windows.Forms.Control oldControl);
}
