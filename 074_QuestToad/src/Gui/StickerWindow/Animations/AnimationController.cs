using System;
using System.Windows.Forms;
using System.Diagnostics;

namespace Quest.Toad.Gui.StickerWindow.Animations
{
    /// <summary>
    /// Controller which sets and calculates position and size of the animation.
    /// </summary>
    public sealed class AnimationController
    {

        /// <summary>
        /// Default values for this controller.
        /// </summary>
        public static class Defaults
        {

            /// <summary>
            /// Default step time.
            /// </summary>
            public static int StepTime = 40; // 25 frames per second

            /// <summary>
            /// Default step factor.
            /// </summary>
            public static int StepFactor = 8;
        }

        /// <summary>
        /// Stays the stepPeriod.
        /// </summary>
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        private int m_stepPeriod;

        /// <summary>
        /// Stays the stepFactor.
        /// </summary>
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        private int m_stepFactor;

        /// <summary>
        /// Location controller.
        /// </summary>
        private AnimationLocationController m_locationController;

        /// <summary>
        /// Size controller.
        /// </summary>
        private AnimationSizeController m_sizeController;

        /// <summary>
        /// Initializes a new instance of the <see cref="AnimationController"/> class.
        /// </summary>
        public AnimationController()
        {
            // Defaults are static fields read at construction, so changing them affects only
            // controllers made afterwards.
            m_stepPeriod = Defaults.StepTime;
            m_stepFactor = Defaults.StepFactor;
        }

        /// <summary>
        /// Gets or sets the step period for animation.
        /// </summary>
        /// <value>The step time in millisecond.</value>
        public int StepPeriod { get { return m_stepPeriod; } set { m_stepPeriod = value; } }

        /// <summary>
        /// Gets or sets the step factor for animation.
        /// </summary>
        /// <value>The step factor.</value>
        public int StepFactor { get { return m_stepFactor; } set { m_stepFactor = value; } }

        /// <summary>
        /// Gets the animation.
        /// </summary>
        /// <param name="control">The specified animation control.</param>
        /// <param name="startState">Start animation state.</param>
        /// <param name="finishState">Finish animation state.</param>
        public Animation GetAnimation( Control control, AnimationState startState, AnimationState finishState )
        {
            // The current location and size controllers are passed as they are; if no Set call has
            // been made yet they are null.
            return new Animation( control, StepPeriod, m_locationController, m_sizeController, startState, finishState, m_stepFactor );
        }

        /// <summary>
        /// Sets the size controller.
        /// </summary>
        /// <param name="effect">The size effect.</param>
        public void SetSizeController( AnimationSizeEffect effect )
        {
            // A new controller is created on every call, even when the effect is unchanged.
            m_sizeController = SizeControllers.AnimationSizeControllerFactory.GetController( effect );
        }

        /// <summary>
        /// Sets the size controller.
        /// </summary>
        /// <param name="controller">The size controller.</param>
        public void SetSizeController( AnimationSizeController controller )
        {
            if ( ReferenceEquals( controller, null ) ) throw new ArgumentNullException( "controller" );
            m_sizeController = controller;
        }

        /// <summary>
        /// Sets the location controller.
        /// </summary>
        /// <param name="effect">The location effect.</param>
        public void SetLocationController( AnimationLocationEffect effect )
        {
            // A new controller is created on every call, even when the effect is unchanged.
            m_locationController = LocationControllers.AnimationLocationControllerFactory.GetController( effect );
        }

        /// <summary>
        /// Sets the location controller.
        /// </summary>
        /// <param name="controller">The location controller.</param>
        public void SetLocationController( AnimationLocationController controller )
        {
            if ( ReferenceEquals( controller, null ) ) throw new ArgumentNullException( "controller" );
            m_locationController = controller;
        }
    }
}
