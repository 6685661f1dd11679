/*
 * Shows a client control in a sticker window and closes it again. Show has sixteen generic
 * overloads. The window is described by caption text, a CaptionConfig, a StickerWindowConfig, or
 * nothing at all, and each of these four forms comes with neither, either or both of an
 * afterShowMethod Action<T> and an afterCloseMethod CloseStickerWindowDelegate<T>. The constraint
 * T : Control keeps the client's own type, so both callbacks receive it without a cast. IsActive,
 * IsAnimationActive and ShadowEnabled report state, and Close returns a bool.
 */
using System;
using System.Windows.Forms;

namespace Quest.Toad.Gui.StickerWindow
{
    public interface IStickerWindowController
    {
        bool IsActive { get; }
        bool IsAnimationActive { get; }
        bool ShadowEnabled { get; }

        void Show<T>(T clientControl, string captionText)
            where T : Control;
        void Show<T>(T clientControl, string captionText,
                     CloseStickerWindowDelegate<T> afterCloseMethod)
            where T : Control;
        void Show<T>(T clientControl, string captionText,
                     Action<T> afterShowMethod)
            where T : Control;
        /// <summary>
        /// In every overload that takes both callbacks, the show callback comes before the close
        /// callback.
        /// </summary>
        void Show<T>(T clientControl, string captionText,
                     Action<T> afterShowMethod,
                     CloseStickerWindowDelegate<T> afterCloseMethod)
            where T : Control;
        void Show<T>(T clientControl, CaptionConfig config)
            where T : Control;
        void Show<T>(T clientControl, CaptionConfig config,
                     CloseStickerWindowDelegate<T> afterCloseMethod)
            where T : Control;
        void Show<T>(T clientControl, CaptionConfig config,
                     Action<T> afterShowMethod)
            where T : Control;
        void Show<T>(T clientControl, CaptionConfig config,
                     Action<T> afterShowMethod,
                     CloseStickerWindowDelegate<T> afterCloseMethod)
            where T : Control;
        void Show<T>(T clientControl, StickerWindowConfig config)
            where T : Control;
        void Show<T>(T clientControl, StickerWindowConfig config,
                     CloseStickerWindowDelegate<T> afterCloseMethod)
            where T : Control;
        void Show<T>(T clientControl, StickerWindowConfig config,
                     Action<T> afterShowMethod)
            where T : Control;
        void Show<T>(T clientControl, StickerWindowConfig config,
                     Action<T> afterShowMethod,
                     CloseStickerWindowDelegate<T> afterCloseMethod)
            where T : Control;
        void Show<T>(T clientControl)
            where T : Control;
        void Show<T>(T clientControl, CloseStickerWindowDelegate<T> afterCloseMethod)
                where T : Control;
        void Show<T>(T clientControl, Action<T> afterShowMethod)
                where T : Control;
        void Show<T>(T clientControl, Action<T> afterShowMethod,
                     CloseStickerWindowDelegate<T> afterCloseMethod)
                where T : Control;
        bool Close();
    }
}
