    /*
     * Computes the frames of a slide-style resize animation. The constructor maps each
     * AnimationSizeEffect to which of width and height animate, and to 0/1 factors for shifting
     * the location. CalcStepCount turns the size change into a number of frames, and CalcStep
     * returns each frame's size while adding the location shift to the caller's correction point.
     * Any other effect value throws ApplicationException.
     */
    using System;
    using System.Drawing;

    namespace Quest.Toad.Gui.StickerWindow.Animations.SizeControllers
    {
      internal sealed class AnimationSizeSlideController : AnimationSizeController
      {
        #region fields

        /// <summary>
        /// Each factor is 0 unless the constructor sets it to 1; at 1, CalcStep shifts the
        /// correction point on that axis by the gap between the frame and the larger of the two
        /// sizes.
        /// </summary>
        private readonly int m_factorX;
        private readonly int m_factorY;
        /// <summary>
        /// A false flag holds that dimension at the larger of the start and finish values on every
        /// frame.
        /// </summary>
        private readonly bool m_changeW;
        private readonly bool m_changeH;
        private readonly AnimationSizeEffect m_effect;

        #endregion

        #region methods

        public AnimationSizeSlideController(AnimationSizeEffect effect)
        {
          m_effect = effect;

          m_changeW = true;
          m_changeH = true;

          switch (m_effect)
            {
            case AnimationSizeEffect.LeftBottomToRightTop:
              m_changeW = false;
              break;
            case AnimationSizeEffect.RightBottomToLeftTop:
              m_changeH = false;
              break;
            case AnimationSizeEffect.RightTopToLeftBottom:
              m_changeW = false;
              m_factorY = 1;
              break;
            case AnimationSizeEffect.LeftTopToRightBottom:
              m_factorY = 1;
              break;
            case AnimationSizeEffect.BottomToTop:
              m_factorX = 1;
              m_changeH = false;
              break;
            case AnimationSizeEffect.TopToBottom:
              m_factorX = 1;
              break;
            case AnimationSizeEffect.RightToLeft:
              m_factorX = 1;
              m_factorY = 1;
              break;
            case AnimationSizeEffect.LeftToRight:
              break;
            default:
              throw new ApplicationException("Wrong logical branch.");
            }
        }

        public override AnimationSizeEffect Effect
        {
          get { return m_effect; }
        }

        public override int CalcStepCount(Size startState, Size finishState, int stepFactor)
        {
          // The count is the Euclidean distance between the sizes divided by stepFactor, rounded
          // up: 100x100 to 130x140 gives distance 50, and with stepFactor 20 that is 2 plus one
          // for the remainder, so 3. The int cast applies before the division, and stepFactor must
          // not be zero once the sizes differ.
          double distance = Math.Sqrt(Math.Pow(startState.Width - finishState.Width, 2) + Math.Pow(startState.Height - finishState.Height, 2));
          if (distance == 0)
            {
            return 0;
            }
          int stepCount = (int) distance / stepFactor;
          if (distance % stepFactor == 0)
            {
            return stepCount;
            }
          return stepCount + 1;
        }

        public override Size CalcStep(IAnimationSupported clientControl, int step, int stepCount, Size startState, Size finishState, ref Point correctionPoint)
        {
          // This also covers a stepCount of 0, so the divisions below never divide by zero.
          if (step >= stepCount)
            return finishState;

          // Multiplying before dividing truncates only once: width 100 to 200 over 4 steps gives
          // 125 at step 1.
          int w = m_changeW ? startState.Width + (finishState.Width - startState.Width) * step / stepCount : Math.Max(finishState.Width, startState.Width);
          int h = m_changeH ? startState.Height + (finishState.Height - startState.Height) * step / stepCount : Math.Max(finishState.Height, startState.Height);

          // The offset is added to the value passed in; with factor 1 and the 100-to-200 width
          // example, X grows by 200 - 125 = 75.
          correctionPoint = new Point(
            correctionPoint.X + m_factorX * (finishState.Width > startState.Width ? finishState.Width - w : startState.Width - w),
            correctionPoint.Y + m_factorY * (finishState.Height > startState.Height ? finishState.Height - h : startState.Height - h));

          return new Size(w,h);
        }
        #endregion
      }
    }
