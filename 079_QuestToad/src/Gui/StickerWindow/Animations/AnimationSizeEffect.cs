/*
 * Members have explicit values from 2 to 10 and none is 0 or 1, so a default-initialized value
 * names no member. The four diagonal effects after Custom take 11 to 14 by counting on from it.
 */
namespace Quest.Toad.Gui.StickerWindow.Animations
{
    public enum AnimationSizeEffect
    {
        None = 2,
        RightToLeft = 9,
        LeftToRight = 3,
        TopToBottom = 4,
        BottomToTop = 5,
        CenterHorizontal = 8,
        CenterVertical = 6,
        CenterToFinish = 7,
        Custom = 10,
        LeftTopToRightBottom,
        LeftBottomToRightTop,
        RightTopToLeftBottom,
        RightBottomToLeftTop
    }
}
