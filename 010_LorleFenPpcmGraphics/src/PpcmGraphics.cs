/*
 * Draws a prediction-interval band as a soft, fuzzy stroke along a series of data points. The
 * public band method can first clip the Graphics to the client rectangle. The private worker then
 * maps points to pixels with the linear transformer and narrows the clip to the band's outline. It
 * walks consecutive point pairs in short pieces and fills each piece with a gradient box from
 * GetBoxAroundLine and DrawFuzzyLine. Every clip change sits between Save and a Restore in a
 * finally block, so the caller's clip returns afterwards.
 */
namespace LorleFen.Ppcm.Graphics
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    public class PpcmGraphics
    {
        private enum FuzzyLineOrientation
        {
            Horizontal = 0,
            Parallel = 1,
        }

        /// <summary>
        /// Vertical puts a box end's corners straight above and below its endpoint; Orthogonal puts
        /// them perpendicular to the line's direction.
        /// </summary>
        private enum SideOrientation
        {
            Vertical = 0,
            Orthogonal = 1,
        }

        /// <summary>
        /// Multiplies by the degrees-per-radian factor, the inverse of DegToRad's pi/180, so pi/4
        /// gives 45.
        /// </summary>
        public static double RadToDeg(double radians)
        {
            return radians * 57.29577951308232;
        }

        public static double DegToRad(double degrees)
        {
            return degrees * Math.PI / 180d;
        }

        /// <summary>
        /// Returns the direction from start to finish in degrees within [0, 360), counter-clockwise
        /// from the positive X axis. A smaller screen Y counts as up, so (0,0) to (1,-1) gives 45.
        /// Axis-aligned lines return exactly 0, 90, 180 or 270. Identical points return 90, because
        /// deltaX is zero and goesUp holds.
        /// </summary>
        public static double GetLineAngle(PointF start, PointF finish)
        {
            bool goesRight = start.X <= finish.X;
            bool goesUp = start.Y >= finish.Y;
            double deltaX = Math.Abs(finish.X - start.X);
            double deltaY = Math.Abs(start.Y - finish.Y);

            if (deltaX == 0d)
            {
                if (goesUp)
                {
                    return 90d;
                }

                return 270d;
            }

            if (deltaY == 0d)
            {
                if (goesRight)
                {
                    return 0d;
                }

                return 180d;
            }

            double angle = 0d;
            double ratioXToY = deltaX / deltaY;
            double ratioYToX = deltaY / deltaX;

            // Each quadrant takes the arctangent of whichever ratio is at most 1 and adds or
            // subtracts it from the nearest axis angle. Example: (0,0) to (-2,1) goes left and
            // down with deltaX 2 >= deltaY 1, giving 180 + atan(0.5) ≈ 206.57.
            if (goesRight && goesUp)
            {
                if (deltaX >= deltaY)
                {
                    angle = RadToDeg(Math.Atan(ratioYToX));
                }
                else
                {
                    angle = 90d - RadToDeg(Math.Atan(ratioXToY));
                }
            }

            if (!goesRight && goesUp)
            {
                if (deltaX >= deltaY)
                {
                    angle = 180d - RadToDeg(Math.Atan(ratioYToX));
                }
                else
                {
                    angle = 90d + RadToDeg(Math.Atan(ratioXToY));
                }
            }

            if (!goesRight && !goesUp)
            {
                if (deltaX >= deltaY)
                {
                    angle = 180d + RadToDeg(Math.Atan(ratioYToX));
                }
                else
                {
                    angle = 270d - RadToDeg(Math.Atan(ratioXToY));
                }
            }

            if (goesRight && !goesUp)
            {
                if (deltaX >= deltaY)
                {
                    angle = 360d - RadToDeg(Math.Atan(ratioYToX));
                }
                else
                {
                    angle = 270d + RadToDeg(Math.Atan(ratioXToY));
                }
            }

            return angle % 360d;
        }

        public static double GetLineLength(PointF start, PointF finish)
        {
            double deltaX = finish.X - start.X;
            double deltaY = finish.Y - start.Y;
            return Math.Sqrt(Math.Pow(deltaX, 2d) + Math.Pow(deltaY, 2d));
        }

        /// <summary>
        /// Public entry point. When clientCoordinateBoundaryAlreadyClipped is false, it saves the
        /// state and clips to the client rectangle, cast to float, before drawing. When it is true,
        /// the existing clip stands and nothing is saved here. Every y array is read at each index
        /// of xValues, so each must be at least as long as xValues.
        /// </summary>
        public static void DrawFuzzyPredictionIntervalBand(Graphics graphics, double probabilityIntervalDisplayStandardDeviations, double probabilityIntervalStandardDeviations, double[] xValues, double[] yValuesMax, double[] yValuesMid, double[] yValuesMin, PpcmRectangleD clientCoordinateBoundary, PpcmRectangleD dataCoordinateBoundary, bool clientCoordinateBoundaryAlreadyClipped, Color backColor, Color foreColor, Blend blend)
        {
            GraphicsState state = null;
            if (!clientCoordinateBoundaryAlreadyClipped)
            {
                state = graphics.Save();
            }

            try
            {
                if (!clientCoordinateBoundaryAlreadyClipped)
                {
                    graphics.SetClip((RectangleF)clientCoordinateBoundary);
                }

                _DrawFuzzyPredictionIntervalBand(graphics, probabilityIntervalDisplayStandardDeviations, probabilityIntervalStandardDeviations, xValues, yValuesMax, yValuesMid, yValuesMin, clientCoordinateBoundary, dataCoordinateBoundary, backColor, foreColor, blend);
            }
            finally
            {
                if (state != null)
                {
                    graphics.Restore(state);
                    state = null;
                }
            }
        }

        /// <summary>
        /// Returns four corners around the segment, with leftWidth spanning the start end and
        /// rightWidth the finish end. When both sides share an orientation, the corners run
        /// start-top, finish-top, finish-bottom, start-bottom, ready for a closed figure. The
        /// Orthogonal offset (w/2·sin a, w/2·cos a) is perpendicular to the line; at a = 0 it is
        /// (0, w/2), the same corners Vertical gives.
        /// </summary>
        private static PointF[] GetBoxAroundLine(PointF start, PointF finish, double leftWidth, double rightWidth, SideOrientation leftSideOrientation, SideOrientation rightSideOrientation)
        {
            PointF[] box = new PointF[4];
            double angle = 0d;
            if (leftSideOrientation == SideOrientation.Orthogonal || rightSideOrientation == SideOrientation.Orthogonal)
            {
                angle = GetLineAngle(start, finish);
            }

            switch (leftSideOrientation)
            {
                case SideOrientation.Vertical:
                    {
                        float halfWidth = (float)(leftWidth / 2d);
                        box[0].X = start.X;
                        box[0].Y = start.Y - halfWidth;
                        box[3].X = start.X;
                        box[3].Y = start.Y + halfWidth;
                        break;
                    }

                case SideOrientation.Orthogonal:
                    {
                        double leftOffsetX = leftWidth / 2d * Math.Cos(DegToRad(90d - angle));
                        double leftOffsetY = leftWidth / 2d * Math.Sin(DegToRad(90d - angle));
                        double rightOffsetX = rightWidth / 2d * Math.Cos(DegToRad(90d - angle));
                        double rightOffsetY = rightWidth / 2d * Math.Sin(DegToRad(90d - angle));
                        box[0] = new PointF((float)(start.X - leftOffsetX), (float)(start.Y - leftOffsetY));
                        box[2] = new PointF((float)(finish.X + rightOffsetX), (float)(finish.Y + rightOffsetY));
                        break;
                    }

                default:
                    throw new NotSupportedException("Unsupported value for leftSideOrientation : " + leftSideOrientation.ToString());
            }

            switch (rightSideOrientation)
            {
                case SideOrientation.Vertical:
                    {
                        float halfWidth = (float)(rightWidth / 2d);
                        box[1].X = finish.X;
                        box[1].Y = finish.Y - halfWidth;
                        box[2].X = finish.X;
                        box[2].Y = finish.Y + halfWidth;
                        break;
                    }

                case SideOrientation.Orthogonal:
                    {
                        double leftOffsetX = leftWidth / 2d * Math.Cos(DegToRad(90d - angle));
                        double leftOffsetY = leftWidth / 2d * Math.Sin(DegToRad(90d - angle));
                        double rightOffsetX = rightWidth / 2d * Math.Cos(DegToRad(90d - angle));
                        double rightOffsetY = rightWidth / 2d * Math.Sin(DegToRad(90d - angle));
                        box[1] = new PointF((float)(finish.X - rightOffsetX), (float)(finish.Y - rightOffsetY));
                        box[3] = new PointF((float)(start.X + leftOffsetX), (float)(start.Y + leftOffsetY));
                        break;
                    }

                default:
                    throw new NotSupportedException("Unsupported value for leftSideOrientation : " + leftSideOrientation.ToString());
            }

            return box;
        }

        /// <summary>
        /// Fills the box with a gradient that is foreColor on the line and backColor at the edges.
        /// The gradient runs from gradientStart, half the left width from start, to start itself.
        /// TileFlipX mirrors it past start, so the far side fades out the same way. Only the left
        /// end sets the gradient's axis and length.
        /// </summary>
        private static void DrawFuzzyLine(Graphics graphics, PointF start, PointF finish, double leftWidth, double rightWidth, Color backColor, Color foreColor, SideOrientation leftSide, SideOrientation rightSide, Blend blend)
        {
            PointF[] box;
            PointF gradientStart;
            if (leftSide == SideOrientation.Vertical)
            {
                gradientStart = new PointF(start.X, start.Y - (float)(leftWidth / 2d));
            }
            else
            {
                box = GetBoxAroundLine(start, finish, leftWidth, rightWidth, SideOrientation.Orthogonal, rightSide);
                gradientStart = box[0];
            }

            box = GetBoxAroundLine(start, finish, leftWidth, rightWidth, leftSide, rightSide);

            // GDI+ point type 0 starts the figure and 1 draws a line to each following corner,
            // giving one four-sided figure.
            byte[] pointTypes = new byte[4];
            pointTypes[0] = 0;
            pointTypes[1] = 1;
            pointTypes[2] = 1;
            pointTypes[3] = 1;
            GraphicsPath path = new GraphicsPath(box, pointTypes);

            // A zero left width puts gradientStart on start, and a linear gradient brush cannot
            // span two identical points, so nothing is drawn.
            if (gradientStart.X == start.X && gradientStart.Y == start.Y)
            {
                return;
            }

            using (LinearGradientBrush brush = new LinearGradientBrush(gradientStart, start, backColor, foreColor))
            {
                if (blend != null)
                {
                    brush.Blend = blend;
                }

                brush.WrapMode = WrapMode.TileFlipX;
                graphics.FillPath(brush, path);
            }
        }

        /// <summary>
        /// Intersects the current clip with a closed outline of the displayed band, traced forward
        /// along the upper edge and then backward along the lower one. Each half-height is (max −
        /// mid) times display SDs over interval SDs, applied above and below mid. Example: max −
        /// mid = 2 with 3 display and 2 interval SDs gives 3, so mid 10 spans 7 to 13.
        /// </summary>
        private static void CreateFuzzyBandClippingRegion(Graphics graphics, PpcmGraphicsLinearCoordinateTransformer transformer, double probabilityIntervalDisplayStandardDeviations, double probabilityIntervalStandardDeviations, double[] xValues, double[] yValuesMax, double[] yValuesMid, double[] yValuesMin)
        {
            double displayRatio = probabilityIntervalDisplayStandardDeviations / probabilityIntervalStandardDeviations;
            double halfBand;
            PointF[] points = new PointF[xValues.Length * 2];

            for (int index = 0; index < xValues.Length; index++)
            {
                halfBand = (yValuesMax[index] - yValuesMid[index]) * displayRatio;
                points[index] = transformer.DataPointToClientCoordinate(xValues[index], yValuesMid[index] + halfBand);
            }

            int pointIndex = xValues.Length;
            for (int index = xValues.Length - 1; index >= 0; index--)
            {
                halfBand = (yValuesMax[index] - yValuesMid[index]) * displayRatio;
                points[pointIndex] = transformer.DataPointToClientCoordinate(xValues[index], yValuesMid[index] - halfBand);
                pointIndex++;
            }

            GraphicsPath path = new GraphicsPath();
            path.StartFigure();
            path.AddLines(points);
            path.CloseFigure();
            // Intersect keeps any earlier clip, such as the client rectangle, in force.
            graphics.SetClip(path, CombineMode.Intersect);
        }

        /// <summary>
        /// Joins each pair of consecutive mid points with short pieces, each filled by
        /// DrawFuzzyLine with vertical ends. The band clip trims these fuzzy boxes to the displayed
        /// interval. A pair whose mid X does not increase draws nothing, because the inner loop
        /// never starts.
        /// </summary>
        private static void _DrawFuzzyPredictionIntervalBand(Graphics graphics, double probabilityIntervalDisplayStandardDeviations, double probabilityIntervalStandardDeviations, double[] xValues, double[] yValuesMax, double[] yValuesMid, double[] yValuesMin, PpcmRectangleD clientCoordinateBoundary, PpcmRectangleD dataCoordinateBoundary, Color backColor, Color foreColor, Blend blend)
        {
            double x, yMax, yMid, yMin, leftWidth, rightWidth, deltaX, deltaY, slope, segmentEnd;
            double previousX = 0d;
            double previousMax = 0d;
            double previousMid = 0d;
            double previousMin = 0d;
            double standardDeviations = probabilityIntervalStandardDeviations;
            PpcmGraphicsLinearCoordinateTransformer transformer = new PpcmGraphicsLinearCoordinateTransformer(dataCoordinateBoundary, clientCoordinateBoundary);
            GraphicsState state = graphics.Save();
            try
            {
                CreateFuzzyBandClippingRegion(graphics, transformer, probabilityIntervalDisplayStandardDeviations, probabilityIntervalStandardDeviations, xValues, yValuesMax, yValuesMid, yValuesMin);

                PointF previousMaxPoint, previousMidPoint, previousMinPoint, maxPoint, midPoint, minPoint;
                for (int index = 0; index < xValues.Length; index++)
                {
                    x = xValues[index];
                    yMid = yValuesMid[index];
                    yMax = yValuesMax[index];
                    yMin = yValuesMin[index];
                    // The first point only seeds the previous values; drawing begins at the second
                    // point.
                    if (index == 0)
                    {
                        previousX = x;
                        previousMax = yMax;
                        previousMid = yMid;
                        previousMin = yMin;
                    }
                    else
                    {
                        previousMaxPoint = transformer.DataPointToClientCoordinate(previousX, previousMax);
                        previousMidPoint = transformer.DataPointToClientCoordinate(previousX, previousMid);
                        previousMinPoint = transformer.DataPointToClientCoordinate(previousX, previousMin);
                        maxPoint = transformer.DataPointToClientCoordinate(x, yMax);
                        midPoint = transformer.DataPointToClientCoordinate(x, yMid);
                        minPoint = transformer.DataPointToClientCoordinate(x, yMin);

                        // Width is the pixel span from max to min scaled by 3 / interval SDs; with
                        // 2 SDs and a 40-pixel span it is 60. Client Y is flipped, so the width is
                        // positive when min lies below max in data.
                        double widthScale = 3d / standardDeviations;
                        leftWidth = (previousMinPoint.Y - previousMaxPoint.Y) * widthScale;
                        rightWidth = (minPoint.Y - maxPoint.Y) * widthScale;
                        deltaX = midPoint.X - previousMidPoint.X;
                        deltaY = previousMidPoint.Y - midPoint.Y;
                        slope = deltaY / deltaX;

                        int step = 0;
                        // Pieces start 4 pixels apart but span up to 5, overlapping so no gap
                        // shows, and the last one ends one pixel past midPoint.X. Example: mids
                        // (10,100) to (18,92) give slope 1 and pieces x 10–15, y 100–96, then x
                        // 14–19, y 96–92.
                        for (float segmentStart = previousMidPoint.X; segmentStart < midPoint.X; segmentStart += 4f)
                        {
                            segmentEnd = Math.Ceiling((double)(segmentStart + 5f));
                            if (segmentEnd > midPoint.X)
                            {
                                segmentEnd = midPoint.X + 1f;
                            }

                            float startX = (float)Math.Floor((double)segmentStart);
                            // Y values are computed from step times 4·slope off the previous mid,
                            // not from the last piece's end, so rounding does not accumulate.
                            float startY = (float)Math.Ceiling(previousMidPoint.Y - step * (4d * slope));
                            float endX = (float)segmentEnd;
                            float endY = (float)Math.Floor(previousMidPoint.Y - (step + 1) * (4d * slope));
                            // Every piece uses the pair's two end widths, not widths interpolated
                            // at the piece.
                            DrawFuzzyLine(graphics, new PointF(startX, startY), new PointF(endX, endY), leftWidth, rightWidth, backColor, foreColor, SideOrientation.Vertical, SideOrientation.Vertical, blend);
                            step++;
                        }

                        previousX = x;
                        previousMax = yMax;
                        previousMid = yMid;
                        previousMin = yMin;
                    }
                }
            }
            finally
            {
                graphics.Restore(state);
                state = null;
            }
        }
    }
}
