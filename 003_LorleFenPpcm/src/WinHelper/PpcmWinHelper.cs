/*
 * Implements the COM drawing call by turning its plain arguments into managed types and handing
 * them to PpcmGraphics.DrawFuzzyPredictionIntervalBand. The device context handle becomes a
 * Graphics, edge coordinates become rectangles, and confidences become standard-deviation counts
 * via Normal. ARGB integers become Colors, and a Gaussian blend is built on first use and reused
 * on later calls.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using LorleFen.Shared.Common;
using LorleFen.Ppcm.Graphics;
using LorleFen.Ppcm.Statistics.Distributions;

namespace LorleFen.Ppcm.WinHelper
{
    internal class PpcmWinHelper : IPpcmWinHelper
    {
        /// <summary>
        /// Stays null until the FuzzyLineBlend property first runs, so a helper that never draws
        /// never builds the blend.
        /// </summary>
        private Blend fuzzyLineBlend = null;
        private Blend FuzzyLineBlend
        {
            get
            {
                if (fuzzyLineBlend == null)
                {
                    fuzzyLineBlend = FuzzyLineBlendFactory.CreateGaussianBlend();
                }

                return fuzzyLineBlend;
            }
        }

        public void DrawFuzzyPredictionIntervalBand(
            Int64 hDc, 
            Double predictionIntervalDisplayConfidence, 
            Double predictionIntervalCalculationConfidence,
            Double[] xValues, Double[] yValuesMax, Double[] yValuesMid, Double[] yValuesMin, 
            Double clientLeftX, Double clientTopY, Double clientRightX, Double clientBottomY, 
            Double dataLeftX, Double dataTopY, Double dataRightX, Double dataBottomY, 
            Boolean clientCoordinateBoundaryAlreadyClipped,
            Int32 backColorARGB, Int32 foreColorARGB)
        {
            // The Graphics exists only for this call, and the using block disposes it before the
            // method returns.
            using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromHdc(QPointer.CreateIntPtr(hDc)))
            {
                // Width is right minus left and height is bottom minus top, so left 10 and right
                // 110 give a width of 100.
                PpcmRectangleD clientBoundary = new PpcmRectangleD(
                    clientLeftX,
                    clientTopY,
                    clientRightX - clientLeftX,
                    clientBottomY - clientTopY);

                // Height here is top minus bottom, so a data range with top 50 and bottom 0 gives
                // a height of 50.
                PpcmRectangleD dataBoundary = new PpcmRectangleD(
                    dataLeftX,
                    dataTopY,
                    dataRightX - dataLeftX,
                    dataTopY - dataBottomY);

                // Both confidences are converted to standard-deviation counts before the drawing
                // code sees them.
                PpcmGraphics.DrawFuzzyPredictionIntervalBand(
                    graphics, 
                    Normal.ProbabilityToStandardDeviations(predictionIntervalDisplayConfidence),
                    Normal.ProbabilityToStandardDeviations(predictionIntervalCalculationConfidence),
                    xValues, yValuesMax, yValuesMid, yValuesMin, 
                    clientBoundary, dataBoundary, 
                    clientCoordinateBoundaryAlreadyClipped,
                    Color.FromArgb(backColorARGB), Color.FromArgb(foreColorARGB),
                    FuzzyLineBlend);
            }
        }
    }
}
