using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using Quest.Toad.Gui.StickerWindow.Containers;
using Quest.Toad.Gui.StickerWindow.Animations;

namespace Quest.Toad.Gui.StickerWindow
{
    /// <summary>
    /// Controller for displaying sticky windows.
    /// </summary>
    public sealed class StickerWindowController : BaseStickerWindowController
    {

        /// <summary>
        /// Disable parent controller.
        /// </summary>
        private readonly DisableParentChildrenController m_disableParentController;

        /// <summary>
        /// The animation controller of open animation.
        /// </summary>
        private readonly AnimationController m_animationOpenController;

        /// <summary>
        /// The animation controller of close animation.
        /// </summary>
        private readonly AnimationController m_animationCloseController;

        /// <summary>
        /// Used parent control.
        /// </summary>
        private readonly Control m_parentControl;

        /// <summary>
        /// Sticker context.
        /// </summary>
        private ShowContext m_context;

        /// <summary>
        /// Border-sattelite for shadow.
        /// </summary>
        private ShadowSattelite m_shadow;

        /// <summary>
        /// Current placement of the sticker window.
        /// </summary>
        private Point m_currentLocation;

        /// <summary>
        /// Current size of the sticker window.
        /// </summary>
        private Size m_currentSize;

        /// <summary>
        /// The calculated locator of the controller.
        /// </summary>
        private readonly LocationController m_locationController;

        /// <summary>
        /// Check the update starting from the client control.
        /// </summary>
        private bool m_clientControlSizeUpdating;

        /// <summary>
        /// Check the update starting from the client control.
        /// </summary>
        private bool m_clientControlLocationUpdating;

        /// <summary>
        /// Current running animation.
        /// </summary>
        private Animations.Animation m_currentAnimation;

        /// <summary>
        /// Forect closing after end of the current animation.
        /// </summary>
        private bool m_suspendedClose;

        /// <summary>
        /// Stays the configuration of the controller.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
        private StickerWindowConfig m_config = StickerWindowConfig.Default;

        /// <summary>
        /// Initializes a new instance of the <see cref="StickerWindowController"/> class.
        /// </summary>
        /// <param name="parentControl">Used parent control.</param>
        public StickerWindowController( Control parentControl )
        {
            if ( ReferenceEquals( parentControl, null ) ) throw new ArgumentNullException( "parentControl" );

            m_parentControl = parentControl;
            m_locationController = new LocationController();
            m_disableParentController = new DisableParentChildrenController( m_parentControl );
            m_animationOpenController = new AnimationController();
            m_animationCloseController = new AnimationController();
            // Setting Config runs changeConfig, which fills the animation and location controllers
            // before any Show.
            Config = StickerWindowConfig.Default;
        }

        /// <summary>
        /// Determines whether this controller is active.
        /// </summary>
        /// <value><c>true</c> if active; otherwise, <c>false</c>.</value>
        public override bool IsActive { get { return !ReferenceEquals( m_context, null ); } }

        /// <summary>
        /// Gets a value indicating whether this instance is animation active.
        /// </summary>
        /// <value><c>true</c> if this instance is animation active; otherwise, <c>false</c>.</value>
        public override bool IsAnimationActive { get { return !ReferenceEquals( m_currentAnimation, null ); } }

        /// <summary>
        /// Gets a value indicating whether the, shading is active.
        /// </summary>
        /// <value><c>true</c> if shading is active; otherwise, <c>false</c>.</value>
        public override bool ShadowEnabled { get { return !ReferenceEquals( m_shadow, null ); } }

        /// <summary>
        /// Gets or sets the configuration of the controller.
        /// </summary>
        /// <value>The controller config.</value>
        public override StickerWindowConfig Config { get { return m_config; } set { m_config = value; changeConfig(); if ( IsActive ) applyChangesToClientControl(); } }

        /// <summary>
        /// Implementation of display middle-layer sticker window.
        /// </summary>
        /// <param name="config">The sticker window configuration.</param>
        /// <param name="context">The sticker window context.</param>
        protected override void Show( StickerWindowConfig config, ShowContext context )
        {
            Config = config;
            m_context = context;
            // The raw control stays hidden while it is wrapped so intermediate layouts are not
            // seen.
            m_context.Control.Visible = false;
            OnActiveChanged();
            m_parentControl.Resize += parentControl_Resize;

            // Wrapping order is caption, then border, then animation; finishClose unwraps in
            // exactly the reverse order.
            if ( Config.RealCaption.ShowCaption == DefaultBoolean.True )
            {
                CaptionContainer caption = new CaptionContainer( m_context.Control );
                caption.Movable = Config.RealMovable;
                caption.ShowCollapseButton = Config.RealCaption.ShowCollapseButton == DefaultBoolean.True;
                caption.Collapsed = Config.RealCaption.Collapsed == DefaultBoolean.True;
                caption.ShowCloseButton = Config.RealCaption.ShowCloseButton == DefaultBoolean.True;
                caption.Text = Config.RealCaption.Text;
                m_context.Control = caption;
            }

            if ( Config.RealShowBorder )
            {
				BorderContainer border = new BorderContainer( m_context.Control );
                border.Sizable = Config.RealSizable;
                m_context.Control = border;
            }

            if ( Config.RealAnimationOpen.ShowAnimation == DefaultBoolean.True || Config.RealAnimationClose.ShowAnimation == DefaultBoolean.True )
            {
				AnimationContainer animation = new AnimationContainer( m_context.Control );
                m_context.Control = animation;
            }

            // The size is captured after wrapping, so it includes caption and border chrome.
            m_currentSize = m_context.Control.Size;
            m_context.Control.Visible = false;
            m_parentControl.Controls.Add( m_context.Control.Control );
            m_context.Control.Control.BringToFront();
            m_context.Control.Control.Resize += clientControl_Resize;
            m_context.Control.Control.LocationChanged += clientControl_LocationChanged;
            m_context.Control.Closing += clientControl_Closing;
            // The sticker itself must not be disabled or hooked, or it would lock along with the
            // controls behind it.
            m_disableParentController.IgnoreControls = new List<Control>() { m_context.Control.Control };

            if ( Config.RealDisableParent ) m_disableParentController.Disable();

            // Size and location are applied before the open animation reads them as the target
            // state.
            applyChangesToClientControl();

            if ( Config.RealAnimationOpen.ShowAnimation == DefaultBoolean.True )
            {
                // A close requested during an earlier animation must not carry over into this
                // show.
                m_suspendedClose = false;
                Point position = m_context.Control.Location;
                Size size = m_context.Control.Size;
                AnimationConfig animationConfig = Config.RealAnimationOpen;
                Point startPoint = getStartPoint( animationConfig.Point, position );
                m_currentAnimation = m_animationOpenController.GetAnimation( m_context.Control.Control,
                                                                         new AnimationState( startPoint, new Size( 0, 0 ) ),
                                                                         new AnimationState( position, size ) );
                m_currentAnimation.Finished += startAnimation_Finished;
                m_currentAnimation.Start();
                // Visibility is set after Start so the first frame is shown from the start state,
                // not the final one.
                m_context.Control.Visible = true;
            }
            else
            {
                m_context.Control.Visible = true;
                // Without animation the shadow and AfterShow run immediately; otherwise
                // startAnimation_Finished does it.
                showShadow();
                m_context.AfterShow();
            }
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        /// <returns>true, when closing is performed, false - otherwise.</returns>
        public override bool Close()
        {
            return close( false, null );
        }

        /// <summary>
        /// Shows the shadow.
        /// </summary>
        private void showShadow()
        {
            if ( Config.RealShowShadow && ReferenceEquals( m_shadow, null ) )
            {
                m_shadow = new ShadowSattelite( m_context.Control.Control );
                m_shadow.BringToFront();
                m_context.Control.Control.BringToFront();
            }
        }

        /// <summary>
        /// Hides a shadow.
        /// </summary>
        private void hideShadow()
        {
            if ( !ReferenceEquals( m_shadow, null ) )
            {
                m_shadow.Dispose();
                m_shadow = null;
            }
        }

        /// <summary>
        /// Closes the specified ignore cancel args.
        /// </summary>
        /// <param name="ignoreCancelArgs">if set to <c>true</c> [ignore cancel args].</param>
        /// <param name="cancelArgs">The cancel args.</param>
        /// <returns>true, when closing is performed, false - otherwise.</returns>
        private bool close( bool ignoreCancelArgs, CancelEventArgs cancelArgs )
        {
            // A close already queued behind an animation counts as performed.
            if ( m_suspendedClose ) return true;

            if ( !ignoreCancelArgs )
            {
                cancelArgs = cancelArgs ?? new CancelEventArgs();
                // A caller can pre-cancel; the container's Closing handlers may also cancel.
                if ( cancelArgs.Cancel ) return false;

                // The Closing that OnClosing raises comes back up the containers; the handler is
                // off meanwhile so that it does not start this close again.
                m_context.Control.Closing -= clientControl_Closing;
                m_context.Control.OnClosing( cancelArgs );
                m_context.Control.Closing += clientControl_Closing;
                if ( cancelArgs.Cancel ) return false;
            }


            if ( IsAnimationActive )
            {
                // Closing while any animation runs is postponed; startAnimation_Finished resumes
                // it without asking handlers again.
                m_suspendedClose = true;
                return true;
            }

            // Handlers come off before the close animation so its moves and resizes are not
            // treated as user changes.
            m_parentControl.Resize -= parentControl_Resize;
            m_context.Control.Control.Resize -= clientControl_Resize;
            m_context.Control.Control.LocationChanged -= clientControl_LocationChanged;
            m_context.Control.Closing -= clientControl_Closing;

            m_context.SaveCloseState();

            if ( Config.RealAnimationClose.ShowAnimation == DefaultBoolean.True )
            {
                AnimationConfig config = Config.RealAnimationClose;
                Point startPosition = getStartPoint( config.Point, m_context.CloseState.ClosePoint );
                m_currentAnimation = m_animationCloseController.GetAnimation( m_context.Control.Control, 
                    new AnimationState( m_context.CloseState.ClosePoint, m_context.CloseState.CloseSize ),
                    new AnimationState( startPosition, new Size( 0, 0 ) ) );
                m_currentAnimation.Finished += closeAnimation_Finished;
                // The shadow goes first so it does not linger while the window shrinks.
                hideShadow();
                m_currentAnimation.Start();
            }
            else
            {
                hideShadow();
                finishClose();
            }

            return true;
        }

        /// <summary>
        /// Finishes the close.
        /// </summary>
        private void finishClose()
        {
            m_context.Control.Visible = false;
            m_parentControl.Controls.Remove( m_context.Control.Control );
            // The parent is re-enabled only after the sticker is removed.
            m_disableParentController.Enable();

            if ( m_context.Control is AnimationContainer )
            {
                AnimationContainer animation = (AnimationContainer)m_context.Control;
                // Containers are unwrapped outer first; each ReleaseControl returns the next inner
                // control.
                m_context.Control = animation.ReleaseControl();
                animation.Dispose();
            }

            if ( m_context.Control is BorderContainer )
            {
                BorderContainer border = (BorderContainer)m_context.Control;
                m_context.Control = border.ReleaseControl();
                border.Dispose();
            }

            if ( m_context.Control is CaptionContainer )
            {
                CaptionContainer caption = (CaptionContainer)m_context.Control;
                caption.ReleaseControl();
                caption.Dispose();
            }

            ShowContext context = m_context;
            // Context is cleared before AfterClose so IsActive is false when callbacks run.
            m_context = null;
            OnActiveChanged();
            context.AfterClose();
		}

        /// <summary>
        /// Change configuration.
        /// </summary>
        private void changeConfig()
        {
            fillAnimation( m_animationOpenController, m_config.RealAnimationOpen );
            fillAnimation( m_animationCloseController, m_config.RealAnimationClose );
            m_locationController.ApplyConfig( Config );

            // While shown, disable and shadow follow the new config at once; while hidden, only
            // the start location is reset.
            if ( IsActive )
            {
                if ( Config.RealDisableParent ) m_disableParentController.Disable();
                else m_disableParentController.Enable();

                if ( Config.RealShowShadow )
                    showShadow();
                else
                    hideShadow();
            }
            else if ( Config.UseStartPoint )
                m_currentLocation = Config.StartPoint;
            else
                m_currentLocation = Point.Empty;
        }

        /// <summary>
        /// Fills the animation controller.
        /// </summary>
        /// <param name="controller">Filled controller.</param>
        /// <param name="config">Animation configuration.</param>
        private static void fillAnimation( AnimationController controller, AnimationConfig config )
        {
            controller.SetLocationController( config.LocationEffect );
            controller.SetSizeController( config.SizeEffect );
            controller.StepFactor = config.StepFactor;
            controller.StepPeriod = config.StepPeriod;
        }

        /// <summary>
        /// Applies the changes to client control.
        /// </summary>
        private void applyChangesToClientControl()
        {
            m_clientControlSizeUpdating = true;
            // The flag stops clientControl_Resize from treating this programmatic resize as a user
            // resize.
            m_context.Control.Size = calcClientSize();
            m_clientControlSizeUpdating = false;

            // Location is left alone during an animation, which owns the position until it
            // finishes.
            if ( !IsAnimationActive )
            {
                m_clientControlLocationUpdating = true;
                m_context.Control.Location = calcClientLocation();
                m_clientControlLocationUpdating = false;
            }
        }

        /// <summary>
        /// Calculates the client location.
        /// </summary>
        /// <returns>Calculated client location.</returns>
        private Point calcClientLocation()
        {
            return m_locationController.Calculate( m_currentLocation, m_context.Control.Size, m_parentControl.Size );
        }

        /// <summary>
        /// Calculates the client size.
        /// </summary>
        /// <returns>Calculated client size.</returns>
        private Size calcClientSize()
        {
            // The stored size is clamped per axis to the parent. Example: stored 400x300 in a
            // 350x500 parent gives 350x300; m_currentSize keeps 400x300 for when the parent grows.
            if ( m_parentControl.Size.Width >= m_currentSize.Width && m_parentControl.Size.Height >= m_currentSize.Height ) return m_currentSize;
            int width = m_parentControl.Size.Width >= m_currentSize.Width ? m_currentSize.Width : m_parentControl.Size.Width;
            int heigth = m_parentControl.Size.Height >= m_currentSize.Height ? m_currentSize.Height : m_parentControl.Size.Height;
            return new Size( width, heigth );
        }

        /// <summary>
        /// Gets start point for beginning animation.
        /// </summary>
        /// <param name="point">Source point.</param>
        /// <param name="calculatedPoint">The calculated point.</param>
        /// <returns>Prepared point.</returns>
        private Point getStartPoint( AnimationPoint point, Point calculatedPoint )
        {
            switch ( point )
            {
                case AnimationPoint.None:
                    return calculatedPoint;
                case AnimationPoint.MouseLocation:
                    // Cursor.Position is in screen coordinates, so it is converted into the
                    // parent's client space.
                    return m_parentControl.PointToClient( Cursor.Position );
                case AnimationPoint.ParentTopLeftCorner:
                    return new Point( 0, 0 );
                case AnimationPoint.ParentTopRightCorner:
                    return new Point( m_parentControl.Width, 0 );
                case AnimationPoint.ParentBottomLeftCorner:
                    return new Point( 0, m_parentControl.Height );
                case AnimationPoint.ParentBottomRightCorner:
                    return new Point( m_parentControl.Width, m_parentControl.Height );
                default:
                    // Reached only for an enum value not listed above.
                    throw new ApplicationException( "Wrong logical branch." );
            }
        }

        /// <summary>
        /// Handles the Resize event of the parent control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void parentControl_Resize( object sender, EventArgs e )
        {
            applyChangesToClientControl();
        }

        /// <summary>
        /// Handles the Resize event of the client control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void clientControl_Resize( object sender, EventArgs e )
        {
            // Only user resizes update the remembered size; the clamped sizes set by this
            // controller are skipped.
            if ( m_clientControlSizeUpdating ) return;

            m_currentSize = m_context.Control.Size;
            Point position = m_context.Control.Location;

            // The window is re-fitted only when the new size would overflow the parent.
            if ( position.X + m_currentSize.Width > m_parentControl.Width || m_context.Control.Location.Y + m_currentSize.Height > m_parentControl.Height )
                applyChangesToClientControl();
        }

        /// <summary>
        /// Handles the LocationChanged event of the client control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void clientControl_LocationChanged( object sender, EventArgs e )
        {
            if ( m_clientControlLocationUpdating )
                return;
        
            Point position = m_context.Control.Location;
            Size size = m_context.Control.Size;
            bool move = false;

            if ( position.X < 0 )
            {
                position = new Point( 0, position.Y );
                move = true;
            }
            // The right and bottom checks run after the left and top ones, so a window larger than
            // the parent ends up with a negative coordinate.
            if ( position.X + size.Width > m_parentControl.Width )
            {
                position = new Point( m_parentControl.Width - size.Width, position.Y );
                move = true;
            }
            if ( position.Y < 0 )
            {
                position = new Point( position.X, 0 );
                move = true;
            }
            if ( position.Y + size.Height > m_parentControl.Height )
            {
                position = new Point( position.X, m_parentControl.Height - size.Height );
                move = true;
            }

            if ( move )
            {
                m_clientControlLocationUpdating = true;
                m_context.Control.Location = position;
                m_clientControlLocationUpdating = false;
            }

            if ( !IsAnimationActive )
            {
                // A user move becomes the new anchor, and alignment is cleared so the location
                // controller stops re-aligning it.
                m_currentLocation = position;
                StickerWindowConfig config = Config;
                config.HAlign = HAlignment.Point;
                config.VAlign = VAlignment.Point;
                // Assigning Config back runs changeConfig and reapplies placement with the new
                // anchor.
                Config = config;
            }
        }

        /// <summary>
        /// Handles the Closing event of the clientControl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
        private void clientControl_Closing( object sender, CancelEventArgs e )
        {
            close( false, e );
        }

        /// <summary>
        /// Handles the Finished event of the startAnimation.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void startAnimation_Finished( object sender, EventArgs e )
        {
            // Guards against a late Finished after the animation was already cleared.
            if ( ReferenceEquals( m_currentAnimation, null ) ) return;

            m_currentAnimation.Finished -= startAnimation_Finished;
            m_currentAnimation = null;

            if ( m_suspendedClose )
            {
                m_suspendedClose = false;
                // The cancel handlers already ran when the close was requested, so they are
                // skipped here.
                close( true, null );
            }
            else
            {
                showShadow();
                m_context.AfterShow();
            }
        }

        /// <summary>
        /// Handles the Finished event of the closeAnimation.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void closeAnimation_Finished( object sender, EventArgs e )
        {
            if ( ReferenceEquals( m_currentAnimation, null ) ) return;

            m_currentAnimation.Finished -= closeAnimation_Finished;
            m_currentAnimation = null;
            finishClose();
        }
    }
}
