/*
 * Collapses the many Show overloads into one path. Overloads without a configuration use the
 * current Config. Those taking caption text or a CaptionConfig write it into the configuration
 * first. The full overload wraps the client control and its callbacks in a ShowContext and hands
 * both to the abstract Show. Derived controllers implement that Show, Close and the state
 * properties, and raise ActiveChanged through OnActiveChanged. ShowContext also records where the
 * control was and how large it was at close time, so the after-close callback can receive that.
 */
using System;
using System.Windows.Forms;

namespace Quest.Toad.Gui.StickerWindow
{
    /// <summary>
    /// Turns every Show overload into one configuration and one show context (the client control
    /// wrapped as a flexible control, with its after-show and after-close calls), which the
    /// derived controller displays.
    /// </summary>
    public abstract class BaseStickerWindowController : IStickerWindowController
    {
        /// <summary>
        /// Raised when a window is shown or closed.
        /// </summary>
        public event EventHandler ActiveChanged;

        public abstract bool IsActive { get; }
        public abstract bool IsAnimationActive { get; }
        public abstract bool ShadowEnabled { get; }
        public abstract StickerWindowConfig Config { get; set; }
        public abstract bool Close();

        /// <summary>
        /// Every public overload ends here. The configuration may already have been changed by the
        /// caption overloads.
        /// </summary>
        protected abstract void Show(StickerWindowConfig config, ShowContext context);

        protected void OnActiveChanged()
        {
            if (ActiveChanged != null)
                ActiveChanged(this, EventArgs.Empty);
        }

        public void Show<T>(T clientControl, string captionText) where T : Control
        {
            Show(clientControl, captionText, null, null);
        }

        public void Show<T>(T clientControl, string captionText, CloseStickerWindowDelegate<T> afterCloseMethod) where T : Control
        {
            Show(clientControl, captionText, null, afterCloseMethod);
        }

        public void Show<T>(T clientControl, string captionText, Action<T> afterShowMethod) where T : Control
        {
            Show(clientControl, captionText, afterShowMethod, null);
        }

        public void Show<T>(T clientControl, string captionText, Action<T> afterShowMethod, CloseStickerWindowDelegate<T> afterCloseMethod) where T : Control
        {
            // Caption text given as a string always makes the caption visible, whatever the
            // current configuration says.
            CaptionConfig caption = Config.Caption;
            caption.ShowCaption = DefaultBoolean.True;
            caption.Text = captionText;
            Show(clientControl, caption, afterShowMethod, afterCloseMethod);
        }

        public void Show<T>(T clientControl, CaptionConfig config) where T : Control
        {
            Show(clientControl, config, null, null);
        }

        public void Show<T>(T clientControl, CaptionConfig config, CloseStickerWindowDelegate<T> afterCloseMethod) where T : Control
        {
            Show(clientControl, config, null, afterCloseMethod);
        }

        public void Show<T>(T clientControl, CaptionConfig config, Action<T> afterShowMethod) where T : Control
        {
            Show(clientControl, config, afterShowMethod, null);
        }

        public void Show<T>(T clientControl, CaptionConfig config, Action<T> afterShowMethod, CloseStickerWindowDelegate<T> afterCloseMethod) where T : Control
        {
            // The given caption configuration replaces the Caption of the current Config; all
            // other window settings come from Config.
            StickerWindowConfig windowConfig = Config;
            windowConfig.Caption = config;
            Show(clientControl, windowConfig, afterShowMethod, afterCloseMethod);
        }

        public void Show<T>(T clientControl, StickerWindowConfig config) where T : Control
        {
            Show(clientControl, config, null, null);
        }

        public void Show<T>(T clientControl, StickerWindowConfig config, CloseStickerWindowDelegate<T> afterCloseMethod) where T : Control
        {
            Show(clientControl, config, null, afterCloseMethod);
        }

        public void Show<T>(T clientControl, StickerWindowConfig config, Action<T> afterShowMethod) where T : Control
        {
            Show(clientControl, config, afterShowMethod, null);
        }

        public void Show<T>(T clientControl, StickerWindowConfig config, Action<T> afterShowMethod, CloseStickerWindowDelegate<T> afterCloseMethod) where T : Control
        {
            // Only the client control is required. Either callback may be null, and the wrappers
            // below then do nothing.
            if (ReferenceEquals(clientControl, null)) throw new ArgumentNullException("clientControl");
            // Both lambdas capture the typed clientControl. Callbacks therefore receive the T they
            // were registered with, even though ShowContext stores only a plain Control.
            Show(config, new ShowContext(clientControl,
                () => { if (afterShowMethod != null) afterShowMethod(clientControl); },
                state => { if (afterCloseMethod != null) afterCloseMethod(clientControl, state); }));
        }

        public void Show<T>(T clientControl) where T : Control
        {
            // Overloads without a configuration show the window with the controller's current
            // Config unchanged.
            Show(clientControl, Config, null, null);
        }

        public void Show<T>(T clientControl, CloseStickerWindowDelegate<T> afterCloseMethod) where T : Control
        {
            Show(clientControl, Config, null, afterCloseMethod);
        }

        public void Show<T>(T clientControl, Action<T> afterShowMethod) where T : Control
        {
            Show(clientControl, Config, afterShowMethod, null);
        }

        public void Show<T>(T clientControl, Action<T> afterShowMethod, CloseStickerWindowDelegate<T> afterCloseMethod) where T : Control
        {
            Show(clientControl, Config, afterShowMethod, afterCloseMethod);
        }

        /// <summary>
        /// One shown window: its (wrapped) control, what runs after it is shown and after it is
        /// closed, and the place and size it had when it began to close.
        /// </summary>
        protected sealed class ShowContext
        {
            private readonly Action m_afterShow;
            private readonly Action<CloseState> m_afterClose;
            /// <summary>
            /// Holds its default value until SaveCloseState runs. AfterClose passes whatever value
            /// it holds at that moment.
            /// </summary>
            private CloseState m_closeState;

            public ShowContext(Control clientControl, Action afterShow, Action<CloseState> afterClose)
            {
                // A control that already implements IFlexableControl is used directly; any other
                // control is wrapped in a FlexableControlDecorator. The derived controller
                // therefore deals only with IFlexableControl.
                Control = clientControl as IFlexableControl ?? new FlexableControlDecorator(clientControl);
                m_afterShow = afterShow;
                m_afterClose = afterClose;
            }

            public IFlexableControl Control { get; set; }

            public CloseState CloseState
            {
                get { return m_closeState; }
            }

            public void SaveCloseState()
            {
                // Moved and Sized can be true only when the control implements IMovable or
                // ISizable; otherwise both are false. Location and size are recorded either way.
                IMovable movable = Control as IMovable;
                ISizable sizable = Control as ISizable;
                m_closeState = new CloseState(Control.Location, movable != null && movable.Moved, Control.Size, sizable != null && sizable.Sized);
            }

            public void AfterShow()
            {
                m_afterShow();
            }

            /// <summary>
            /// Call SaveCloseState first; otherwise the callback receives the default close state.
            /// </summary>
            public void AfterClose()
            {
                m_afterClose(m_closeState);
            }
        }
    }
}
