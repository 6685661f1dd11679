namespace Quest.Toad.Gui.StickerWindow.Animations
{
    /// <summary>
    /// Default leaves the choice to the application, Custom uses the effect class, None disables
    /// it.
    /// </summary>
    public enum AnimationSizeEffect
    {
        /// <summary>
        /// The Slide members name the direction the window grows from.
        /// </summary>
        Default,        // Defined by application
        Custom,         // Effect contained in animation effect class
        None,           // No custom effect
        SlideUp,
        SlideDown,
        SlideLeft,
        SlideRight,
        SlideFromLeftTopCorner,
        SlideFromLeftBottomCorner,
        SlideFromRightTopCorner,
        SlideFromRightBottomCorner
    }
}
