/*
 * Paints a 4-pixel shadow frame inside a control: four corner squares and four edge strips, each
 * filled with a black linear gradient of changing alpha. Without useImage, gradients go straight
 * onto the given Graphics. With useImage, each area's current screen pixels are copied into a
 * bitmap and the gradient is painted over that copy. Listed pixels are then put back to their
 * captured colours and the bitmap is drawn in place.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace Quest.Toad.Gui.StickerWindow.Containers
{
    internal static class ShadowHelper
    {
        public const int Width = 4;

        /// <summary>
        /// Corners are drawn when either side exceeds 8 pixels, and edge strips only when their own
        /// dimension does, since a strip is that dimension minus 8 long. For example, a 100×6
        /// control gets corners and 92-pixel top and bottom strips, but no side strips.
        /// </summary>
        public static void FillShadow(Control shadowControl, Boolean useImage, Graphics graphics)
        {
            // left top - right top - right bottom - left bottom
            if (shadowControl.Size.Width > 2 * Width || shadowControl.Size.Height > 2 * Width)
            {
                fillCorners(shadowControl, useImage, graphics);
            }
            if (shadowControl.Size.Width > 2 * Width)
            {
                // top
                fillTopShade(shadowControl, useImage, graphics);
                // bottom
                fillBottomShade(shadowControl, useImage, graphics);
            }
            if (shadowControl.Size.Height > 2 * Width)
            {
                // left
                fillLeftShade(shadowControl, useImage, graphics);
                // right
                fillRightShade(shadowControl, useImage, graphics);
            }
        }

        /// <summary>
        /// Corner gradients run between alpha 0 and 40, with the direction set per corner. The
        /// ignored-pixel lists only take effect on the useImage path, where those pixels keep the
        /// captured screen colour.
        /// </summary>
        private static void fillCorners(Control shadowControl, Boolean useImage, Graphics g)
        {
            Size size = new Size(Width, Width);

            paintShadeArea(shadowControl
                , useImage
                , new Point(0, 0)
                , size
                , 0
                , 40
                , g
                , System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal
                , new[] // set transparent for additional pixels
                      {
                          new Point(3, 0),
                          new Point(2, 0),
                          new Point(1, 0),
                          new Point(0, 0),
                          new Point(0, 1),
                          new Point(0, 2),
                          new Point(0, 3),
                          new Point(1, 1)
                      });

            paintShadeArea(shadowControl
                , useImage
                , new Point(0, shadowControl.Height - Width)
                , size
                , 40
                , 0
                , g
                , System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal);

            paintShadeArea(shadowControl
                , useImage
                , new Point(shadowControl.Width - Width, 0)
                , size
                , 0
                , 40
                , g
                , System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal
                , new[] // set transparent for additional pixels
                      {
                          new Point(3, 3), 
                          new Point(3, 2),
                          new Point(3, 1),
                          new Point(3, 0),
                          new Point(2, 0),
                          new Point(1, 0),
                          new Point(0, 0),
                          new Point(2, 1),
                      });

            Point point = new Point(shadowControl.Width - Width, shadowControl.Height - Width);
            paintShadeArea(shadowControl, useImage, point, size, 40, 0, g, System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal);
        }

        /// <summary>
        /// Side strips fade between alpha 10 and 50 across their 4-pixel width: left from 10 to 50,
        /// right from 50 to 10.
        /// </summary>
        private static void fillLeftShade(Control shadowControl, Boolean useImage, Graphics g)
        {
            Point point = new Point(0, Width);
            Size size = new Size(Width, shadowControl.Size.Height - Width*2);
            Color color1 = Color.FromArgb(10, Color.Black);
            Color color2 = Color.FromArgb(50, Color.Black);
            paintShadeArea(shadowControl, useImage, point, size, color1, color2, g, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
        }

        private static void fillRightShade(Control shadowControl, Boolean useImage, Graphics g)
        {
            Point point = new Point(shadowControl.Size.Width - Width, Width);
            Size size = new Size(Width, shadowControl.Size.Height - Width*2);
            Color color1 = Color.FromArgb(50, Color.Black);
            Color color2 = Color.FromArgb(10, Color.Black);
            paintShadeArea(shadowControl, useImage, point, size, color1, color2, g, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
        }

        /// <summary>
        /// Top and bottom strips fade between alpha 0 and 50 down their 4-pixel height, in opposite
        /// directions.
        /// </summary>
        private static void fillTopShade(Control shadowControl, Boolean useImage, Graphics g)
        {
            Point point = new Point(Width, 0);
            Size size = new Size(shadowControl.Size.Width - Width*2, Width);
            Color color1 = Color.FromArgb(0, Color.Black);
            Color color2 = Color.FromArgb(50, Color.Black);
            paintShadeArea(shadowControl, useImage, point, size, color1, color2, g, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
        }

        private static void fillBottomShade(Control shadowControl, Boolean useImage, Graphics g)
        {
            Point point = new Point(Width, shadowControl.Size.Height - Width);
            Size size = new Size(shadowControl.Size.Width - Width*2, Width);
            Color color1 = Color.FromArgb(50, Color.Black);
            Color color2 = Color.FromArgb(0, Color.Black);
            paintShadeArea(shadowControl, useImage, point, size, color1, color2, g, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
        }

        /// <summary>
        /// Turns the two alpha values into black colours and forwards to the Color overload.
        /// </summary>
        private static void paintShadeArea(Control shadowControl, Boolean useImage, Point point, Size size, int alphaColor1, int alphaColor2, Graphics g, System.Drawing.Drawing2D.LinearGradientMode mode, params Point[] ignoredPixels)
        {
            Color color1 = Color.FromArgb(alphaColor1, Color.Black);
            Color color2 = Color.FromArgb(alphaColor2, Color.Black);
            paintShadeArea(shadowControl, useImage, point, size, color1, color2, g, mode, ignoredPixels);
        }

        /// <summary>
        /// Ignored pixels are relative to the area and must lie inside size, or GetPixel throws.
        /// Their colours are saved before the fill and written back after it. The finally block
        /// disposes the bitmap and its Graphics even if painting fails.
        /// </summary>
        private static void paintShadeArea(Control shadowControl, Boolean useImage, Point point, Size size, Color c1, Color c2, Graphics g, System.Drawing.Drawing2D.LinearGradientMode mode, params Point[] ignoredPixels)
        {
            Bitmap bitmap = null;
            Graphics gBmp = null;
            try
            {
                if (useImage)
                {
                    gBmp = captureParent(shadowControl, point, size, out bitmap);
                    var savePix = new System.Collections.Generic.List<Color>(ignoredPixels.Length);
                    foreach (Point pixel in ignoredPixels)
                    {
                        savePix.Add(bitmap.GetPixel(pixel.X, pixel.Y));
                    }
                    var rc = new Rectangle(0, 0, size.Width, size.Height);
                    var brush = new System.Drawing.Drawing2D.LinearGradientBrush(rc, c1, c2, mode);
                    gBmp.FillRectangle(brush, rc);
                    for (int i = 0; i < ignoredPixels.Length; i++)
                    {
                        Point pixel = ignoredPixels[i];
                        bitmap.SetPixel(pixel.X, pixel.Y, savePix[i]);
                    }

                    // Drawn at the same control point it was captured from, so the shaded copy
                    // lands exactly over the area.
                    g.DrawImage(bitmap, point);
                }
                else
                {
                    var rc = new Rectangle(point, size);
                    Brush brush = new System.Drawing.Drawing2D.LinearGradientBrush(rc, c1, c2, mode);
                    g.FillRectangle(brush, rc);
                } 
            }
            finally
            {
                if (!ReferenceEquals(bitmap, null))
                {
                    bitmap.Dispose();
                }
                if (!ReferenceEquals(gBmp, null))
                {
                    gBmp.Dispose();
                }
            }
        }

        
        /// <summary>
        /// Converts the area's top-left from client to screen coordinates and copies that many
        /// screen pixels. Whatever is on screen at that moment is captured. It returns a Graphics
        /// on the new bitmap, and the caller disposes both.
        /// </summary>
        private static Graphics captureParent(Control shadowControl, Point from, Size size, out Bitmap shadeArea)
        {
            shadeArea = new Bitmap(size.Width, size.Height);
            Graphics graphics = Graphics.FromImage(shadeArea);
            Point toPoint = shadowControl.PointToScreen(from);
            graphics.CopyFromScreen(toPoint, new Point(0, 0), size);
            return graphics;
        }
    }
}
