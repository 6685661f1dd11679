using System.IO;

namespace Quest.Compare.Schema.MySQL.UI
{
    /// <summary>
    /// The host's MySQL syntax language definition, when the host hands one over; the editors
    /// use their own MySQL language while it is null.
    /// </summary>
    public static class LanguageKeeper
    {
        public static Stream Lang { get; set; }
    }
}
