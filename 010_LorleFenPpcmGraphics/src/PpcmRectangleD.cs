/*
 * Holds a rectangle as four double edges and derives width and height from them instead of storing
 * them.
 */
namespace LorleFen.Ppcm.Graphics
{
    using System.Drawing;

    /// <summary>Much like the .NET Framework's Rectangle class, except that every value here is a double.</summary>
    public class PpcmRectangleD
    {
        private double left;
        private double right;
        private double top;
        private double bottom;

        /// <summary>
        /// Right and bottom are computed once here. The setters below move one edge only, so
        /// setting Left changes Width rather than shifting the rectangle.
        /// </summary>
        public PpcmRectangleD(double left, double top, double width, double height)
        {
            this.left = left;
            this.top = top;
            this.right = left + width;
            this.bottom = top + height;
        }

        public double Left
        {
            get
            {
                return this.left;
            }

            set
            {
                this.left = value;
            }
        }

        public double Top
        {
            get
            {
                return this.top;
            }

            set
            {
                this.top = value;
            }
        }

        public double Right
        {
            get
            {
                return this.right;
            }

            set
            {
                this.right = value;
            }
        }
        public double Bottom
        {
            get
            {
                return this.bottom;
            }

            set
            {
                this.bottom = value;
            }
        }

        /// <summary>
        /// Edge order is not enforced, so a Right smaller than Left gives a negative width, and
        /// likewise for Height.
        /// </summary>
        public double Width
        {
            get
            {
                return this.Right - this.Left;
            }
        }

        public double Height
        {
            get
            {
                return this.Bottom - this.Top;
            }
        }

        /// <summary>
        /// X and Y are read-only aliases of Left and Top.
        /// </summary>
        public double X
        {
            get
            {
                return this.Left;
            }
        }

        public double Y
        {
            get
            {
                return this.Top;
            }
        }

        /// <summary>
        /// Narrows each edge and size to float, so values lose the precision that float cannot
        /// hold.
        /// </summary>
        public static explicit operator RectangleF(PpcmRectangleD value)
        {
            return new RectangleF((float)value.Left, (float)value.Top, (float)value.Width, (float)value.Height);
        }
    }
}
