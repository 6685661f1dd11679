using System;

namespace LorleFen.Shared.Common
{
	/// <summary>
	/// Provides coordinate calculation functionality, such as working out distances between points, etc.
	/// </summary>
	public class QCoordinate
	{
		#region " QPoint "
        public struct QPoint
        {
            public Double X;
            public Double Y;

            /// <summary>
            /// Constructs a new instance of a point.
            /// </summary>
            /// <param name="x">The X value of this point.</param>
            /// <param name="y">The Y value of this point.</param>
            public QPoint(double x, double y)
            {
                X = x;
                Y = y;
            }
        }
		#endregion

		#region " QLine "
		/// <summary>
		/// Defines a line segment.
		/// </summary>
		public class QLine
		{
			/// <summary>
			/// QPoint is a struct, so Start and Finish return copies; setting Start.X through the
			/// property does not compile, and a whole point has to be assigned.
			/// </summary>
			QPoint start;
			QPoint finish;

			public QLine(QPoint start, QPoint finish)
			{
				this.start = start;
				this.finish = finish;
			}

			public QPoint Start
			{
				get
				{
					return (start);
				}

				set
				{
					start = value;
				}
			}

			public QPoint Finish
			{
				get
				{
					return (finish);
				}

				set
				{
					finish = value;
				}
			}

            /// <summary>
            /// Gets the distance along the line between the start and finish.
            /// </summary>
            public Double Length
            {
                get
                {
                    // Use the Pythagorean Theorem to compute the distance.
                    Double x = Math.Pow(Math.Abs(Start.X - Finish.X), 2);
                    Double y = Math.Pow(Math.Abs(Start.Y - Finish.Y), 2);
                    Double length = Math.Sqrt(x + y);
                    return (length);
                }
            }
		}
		#endregion

		#region " Instance Methods "
		/// <summary>
		/// Determines whether or not the two parallel lines overlap (along the line that they are both parallel to).
		/// </summary>
		/// <param name="orientation">Whether or not the specified lines are horisontal or vertical.</param>
		/// <param name="startOfOverlap">The X or Y value along the line at which the lines start overlapping.</param>
		/// <param name="finishOfOverlap">The X or Y value along the line at which the lines stop overlapping.</param>
		public static bool DoParallelLinesOverlapInPlane(QLine line1, QLine line2, QLineOrientation orientation, out double startOfOverlap, out double finishOfOverlap)
		{
			if (orientation == QLineOrientation.Unknown)
				throw (new ArgumentException("The orientation parameter must be specified."));

			// This orientation is ushed to determin which (X or Y) coordinates are to be compared.
			if (orientation == QLineOrientation.Horizontal)
			{
				
				// This is the easy bit:
				if (line1.Start.X <= line2.Start.X && line1.Finish.X >= line2.Start.X)
				{
					startOfOverlap = (double)line2.Start.X;
					finishOfOverlap = (double)Math.Min(line1.Finish.X, line2.Finish.X);
					return (true);
				}

				// line2 ends inside line1, e.g. 5..20 and 0..10 overlap on 5..10.
				if (line1.Finish.X >= line2.Finish.X && line1.Start.X <= line2.Finish.X)
				{
					startOfOverlap = (double)Math.Max(line1.Start.X, line2.Start.X);
					finishOfOverlap = (double)line2.Finish.X;
					return (true);
				}

				// Not so easy bit:
				if (line1.Start.X >= line2.Start.X && line1.Finish.X <= line2.Finish.X)
				{
					// Line 1 is entirely within line 2:
					startOfOverlap = (double)line1.Start.X;
					finishOfOverlap = (double)line1.Finish.X;
					return (true);
				}

				if (line1.Start.X <= line2.Start.X && line1.Finish.X >= line2.Finish.X)
				{
					// Line 2 is entirely within line 1:
					startOfOverlap = (double)line2.Start.X;
					finishOfOverlap = (double)line2.Finish.X;
					return (true);
				}
			}
			else
			{
				// This is the easy bit:
				if (line1.Start.Y <= line2.Start.Y && line1.Finish.Y >= line2.Start.Y)
				{
					startOfOverlap = (double)line2.Start.Y;
					finishOfOverlap = (double)Math.Min(line1.Finish.Y, line2.Finish.Y);
					return (true);
				}

				if (line1.Finish.Y >= line2.Finish.Y && line1.Start.Y <= line2.Finish.Y)
				{
					startOfOverlap = (double)Math.Max(line1.Start.Y, line2.Start.Y);
					finishOfOverlap = (double)line2.Finish.Y;
					return (true);
				}

				// Line 1 is entirely within line 2:
				if (line1.Start.Y >= line2.Start.Y && line1.Finish.Y <= line2.Finish.Y)
				{
					startOfOverlap = (double)line1.Start.Y;
					finishOfOverlap = (double)line1.Finish.Y;
					return (true);
				}

				// Line 2 is entirely within line 1:
				if (line1.Start.Y <= line2.Start.Y && line1.Finish.Y >= line2.Finish.Y)
				{
					startOfOverlap = (double)line2.Start.Y;
					finishOfOverlap = (double)line2.Finish.Y;
					return (true);
				}
			}


			// Out values are zero when there is no overlap and must not be read as a range.
			startOfOverlap = 0;
			finishOfOverlap = 0;
			return (false);
		}
		#endregion

        #region " QLineOrientation "
        public enum QLineOrientation
        {
            Unknown = 0,
            Horizontal = 1,
            Vertical = 2
        }
        #endregion
	}
}
