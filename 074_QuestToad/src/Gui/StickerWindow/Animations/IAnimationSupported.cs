using System;
using System.Drawing;

namespace Quest.Toad.Gui.StickerWindow.Animations
{
	/// <summary>
	/// Represents animation supported control.
	/// </summary>
	public interface IAnimationSupported
	{
		/// <summary>
		/// Prepares this instance to animation.
		/// </summary>
		/// <param name="locationEffect">Location effect.</param>
		/// <param name="sizeEffect">Size effect.</param>
		/// <param name="startSize">Start size.</param>
		/// <param name="finishSize">Finish size.</param>
		void Prepare(AnimationLocationEffect locationEffect, AnimationSizeEffect sizeEffect,
			Size startSize, Size finishSize);

		/// <summary>
		/// Finish animation.
		/// </summary>
		/// <param name="finishSize">Finish size.</param>
		void Finish(Size finishSize);

		/// <summary>
		/// Gets or sets the size.
		/// </summary>
		/// <value>The size.</value>
		Size Size { get; set; }

		/// <summary>
		/// Gets or sets the location.
		/// </summary>
		/// <value>The location.</value>
		Point Location { get; set; }

		/// <summary>
		/// Mirrors Control so timer-thread steps can be marshaled to the owning thread.
		/// </summary>
		bool InvokeRequired { get; }
		IAsyncResult BeginInvoke(Delegate method);

		/// <summary>
		/// Brackets each step's location and size change.
		/// </summary>
		void StartStep();
		void FinishStep();
	}
}
