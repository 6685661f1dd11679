namespace Quest.Toad.Gui.StickerWindow.Animations
{
    /// <summary>
    /// Default leaves the choice to the application; LineMove moves in a straight line.
    /// </summary>
    public enum AnimationLocationEffect
    {
        Default,        // Defined by application
        Custom,         // Effect contained in animation effect class
        None,           // No custom effect
        LineMove
    }
}
