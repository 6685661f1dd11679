/*
 * Maps data coordinates to client pixels with a linear scale and offset per axis, fixed at
 * construction. The Y scale is negative, so the data rectangle's Y maps to the client top and Y −
 * Height to the client bottom. Example: data Y 10, Height 10 and client Top 0, Height 200 send y
 * 10 to 0, 5 to 100 and 0 to 200.
 */
namespace LorleFen.Ppcm.Graphics
{
    using System.Drawing;

    internal class PpcmGraphicsLinearCoordinateTransformer
    {
        private double xOffset;
        private double xScaleFactor;
        private double yOffset;
        private double yScaleFactor;

        public PpcmGraphicsLinearCoordinateTransformer(PpcmRectangleD dataBoundary, PpcmRectangleD coordinateBoundary)
        {
            this.xScaleFactor = coordinateBoundary.Width / dataBoundary.Width;
            this.yScaleFactor = -(coordinateBoundary.Height / dataBoundary.Height);
            this.xOffset = coordinateBoundary.Left - ((coordinateBoundary.Width / dataBoundary.Width) * dataBoundary.X);
            this.yOffset = coordinateBoundary.Bottom + ((coordinateBoundary.Height / dataBoundary.Height) * (dataBoundary.Y - dataBoundary.Height));
        }

        public PointF DataPointToClientCoordinate(double x, double y)
        {
            return new PointF { X = (float)((this.xOffset + (x * this.xScaleFactor))), Y = (float)((this.yOffset + (y * this.yScaleFactor))) };
        }

        /// <summary>
        /// Maps two corners and subtracts them, so with Y flipped a positive input height yields a
        /// negative client height.
        /// </summary>
        public RectangleF DataPointToClientCoordinate(RectangleF rectangle)
        {
            PointF locationTopLeft = this.DataPointToClientCoordinate((double)rectangle.Left, (double)rectangle.Top);
            PointF locationBottomRight = this.DataPointToClientCoordinate((double)rectangle.Right, (double)rectangle.Bottom);
            return new RectangleF(locationTopLeft, new SizeF(locationBottomRight.X - locationTopLeft.X, locationBottomRight.Y - locationTopLeft.Y));
        }
    }
}
