namespace Quest.Toad.Plugin
{
    public enum ActionItemDisplayEnum
    {
        /// <summary>
        /// Caption and CaptionGlyph are kept so stored values still map; new code uses
        /// CaptionInMenu.
        /// </summary>
        Caption, // deprecated, obsolete, use CaptionInMenu
        CaptionGlyph, // deprecated, obsolete, use CaptionInMenu
        CaptionInMenu, // dtto CaptionGlyph
        Standard
    }
}
