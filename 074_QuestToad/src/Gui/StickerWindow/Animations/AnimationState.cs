/*
 * Value type that pairs a window location with a size for the sticker window animations. The
 * properties only wrap the two fields, and ToString prints both. Equality ignores both fields, as
 * the members below show.
 */
using System;
using System.Diagnostics;
using System.Drawing;


namespace Quest.Toad.Gui.StickerWindow.Animations
{
    public struct AnimationState : IEquatable<AnimationState>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Point m_location;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Size m_size;

        public AnimationState(Point location, Size size)
        {
            m_location = location;
            m_size = size;
        }

        public Point Location
        {
            [DebuggerStepThrough]
            get { return m_location; }
            [DebuggerStepThrough]
            set { m_location = value; }
        }

        public Size Size
        {
            [DebuggerStepThrough]
            get { return m_size; }
            [DebuggerStepThrough]
            set { m_size = value; }
        }

        #region [Equals for me - always equals]

        /// <summary>
        /// Every pair of values compares equal whatever their location and size.
        /// </summary>
        public bool Equals(AnimationState other)
        {
            return true;
        }

        /// <summary>
        /// Gives false only for null or an object of another type; any boxed AnimationState is
        /// equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            return obj.GetType() == typeof(AnimationState) && Equals((AnimationState)obj);
        }

        /// <summary>
        /// Returns a constant 0, which agrees with Equals treating every instance as equal.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        /// <summary>
        /// The operators forward to Equals, so == always yields true and != always yields false.
        /// </summary>
        public static bool operator ==(AnimationState left, AnimationState right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(AnimationState left, AnimationState right)
        {
            return !left.Equals(right);
        }

        #endregion

        public override string ToString()
        {
            return string.Format("Location: {0}, Size: {1}", m_location, m_size);
        }
    }
}
