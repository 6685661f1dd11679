using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

using Quest.Toad.Gui.StickerWindow.Animations.LocationControllers;
using Quest.Toad.Gui.StickerWindow.Animations.SizeControllers;

namespace Quest.Toad.Gui.StickerWindow.Animations
{
	/// <summary>
	/// Steps a control from one location and size to another on a thread-pool timer, marshaling
	/// each step to the UI thread.
	/// </summary>
	public sealed class Animation
	{
		#region Events

		#region Started
		public event EventHandler Started;
		private void OnStarted()
		{
			if (!ReferenceEquals(Started, null))
				Started(this, EventArgs.Empty);
		}
		#endregion

		#region Finished
		public event EventHandler Finished;
		private void OnFinished()
		{
			if (!ReferenceEquals(Finished, null))
				Finished(this, EventArgs.Empty);
		}
		#endregion

		#endregion

		#region Fields

		private readonly System.Threading.Timer m_timer;
		private readonly IAnimationSupported m_control;
		private readonly Int32 m_period;

		private AnimationState m_startState;
		private AnimationState m_finishState;

		private readonly AnimationLocationController m_locationController;
		private readonly AnimationSizeController m_sizeController;

		private Int32 m_currentStep;
		private readonly Int32 m_stepCount;

		#endregion

		#region Costructor

		/// <summary>
		/// Initializes a new instance of the <see cref="Animation"/> class.
		/// </summary>
		/// <param name="control">The control.</param>
		/// <param name="period">The period.</param>
		/// <param name="locationEffect">The location effect.</param>
		/// <param name="sizeEffect">The size effect.</param>
		/// <param name="startState">State of the start.</param>
		/// <param name="finishState">State of the finish.</param>
		/// <param name="stepFactor">The step factor. It control the smooth of the animation.
		/// Suitable value should be from 4 to 64.</param>
		public Animation(Control control, Int32 period,
			AnimationLocationEffect locationEffect, AnimationSizeEffect sizeEffect,
			AnimationState startState, AnimationState finishState,
			Int32 stepFactor) : this(control, period,
			AnimationLocationControllerFactory.GetController(locationEffect),
			AnimationSizeControllerFactory.GetController(sizeEffect),
			startState, finishState, stepFactor) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="Animation"/> class.
		/// </summary>
		/// <param name="control">The control.</param>
		/// <param name="period">The period.</param>
		/// <param name="locationController">The location controller.</param>
		/// <param name="sizeController">The size controller.</param>
		/// <param name="startState">State of the start.</param>
		/// <param name="finishState">State of the finish.</param>
		/// <param name="stepFactor">The step factor. It control the smooth of the animation.
		/// Suitable value should be from 4 to 64.</param>
		public Animation(Control control, Int32 period,
			AnimationLocationController locationController,
			AnimationSizeController sizeController,
			AnimationState startState, AnimationState finishState,
			Int32 stepFactor)
		{
			if (ReferenceEquals(control, null))
				throw new ArgumentNullException("control");
			if (ReferenceEquals(locationController, null))
				throw new ArgumentNullException("locationController");
			if (ReferenceEquals(sizeController, null))
				throw new ArgumentNullException("sizeController");

			if (control is IAnimationSupported)
				m_control = (IAnimationSupported)control;
			else
				m_control = new AnimationSupportedControlDecorator(control);
			m_finishState = finishState;
			m_startState = startState;
			m_period = period;
			m_locationController = locationController;
			m_sizeController = sizeController;
			// The longer of the two effects sets the step count so both end together.
			m_stepCount = Math.Max(
				m_locationController.CalcStepCount(startState.Location, finishState.Location, stepFactor),
				m_sizeController.CalcStepCount(startState.Size, finishState.Size, stepFactor));
			// Created stopped; Start arms it.
			m_timer = new System.Threading.Timer(timer_Callback, null, Timeout.Infinite, period);
		}

		#endregion

		#region Public

		/// <summary>
		/// Starts animation.
		/// </summary>
		public void Start()
		{
			// Nothing to animate, yet both events still fire so listeners see a complete cycle.
			if (m_stepCount == 0)
			{
				OnStarted();
				OnFinished();
				return;
			}

			m_control.Prepare(m_locationController.Effect, m_sizeController.Effect, m_startState.Size, m_finishState.Size);
			m_currentStep = 1;
			// The first step is drawn at once, so the user does not wait one period.
			animateStep(m_currentStep++);
			m_timer.Change(0, m_period);

			OnStarted();
		}

		/// <summary>
		/// Stops animation and restores original
		/// size and position of the control.
		/// </summary>
		public void Finish()
		{
			// Stops the timer before forcing the last step so a pending tick cannot draw past the
			// end.
			m_timer.Change(Timeout.Infinite, m_period);
			if (m_currentStep < m_stepCount)
			{
				m_currentStep = m_stepCount;
				animateStep(m_stepCount);
			}

			if (!m_control.InvokeRequired)
			{
				m_control.Finish(m_finishState.Size);
				OnFinished();
			}
			else
			{
				// Finish may be called from a timer thread, so control work is posted to the UI
				// thread.
				m_control.BeginInvoke(new Action(
					delegate
					{
						m_control.Finish(m_finishState.Size);
						OnFinished();
					}));
			}
		}

		#endregion

		#region Private

		/// <summary>
		/// It is invoked on the every step of the animation.
		/// </summary>
		/// <param name="state">The state.</param>
		private void timer_Callback(Object state)
		{
			// Steps run 1 through the step count inclusive; the tick after the last one finishes.
			if (m_currentStep >= m_stepCount + 1)
			{
				Finish();
				return;
			}

			animateStep(m_currentStep++);
		}

		private void animateStep(Int32 step)
		{
			Point location = m_locationController.CalcStep(step, m_stepCount, m_startState.Location, m_finishState.Location);
			Size size = m_sizeController.CalcStep(m_control, step, m_stepCount, m_startState.Size, m_finishState.Size, ref location);

			if (!m_control.InvokeRequired)
			{
				m_control.StartStep();
				m_control.Location = location;
				m_control.Size = size;
				m_control.FinishStep();
			}
			else
			{
				// Posted asynchronously; location and size are captured per step, so queued steps
				// keep their own values.
				m_control.BeginInvoke(new Action(
					delegate
					{
						m_control.StartStep();
						m_control.Location = location;
						m_control.Size = size;
						m_control.FinishStep();
					}));
			}
		}

		#endregion
	}
}
