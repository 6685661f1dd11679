/*
 * IUnknown-based COM interface that native callers use to paint a prediction interval band onto a
 * device context passed as a 64-bit handle. Confidences arrive as probabilities, the band as
 * parallel x and y arrays, both rectangles as edge coordinates, and colors as packed ARGB
 * integers.
 */
using System;
using System.Runtime.InteropServices;

namespace LorleFen.Ppcm.WinHelper
{
    [ComVisible(true)]
    [Guid("A0534CF6-61E9-4f96-83A8-8A08A22CB081")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPpcmWinHelper
    {
        // Draw gaussian blended fuzzy band lines.
        void DrawFuzzyPredictionIntervalBand(
            Int64 hDc,
            Double predictionIntervalDisplayConfidence,
            Double predictionIntervalCalculationConfidence,
            Double[] xValues, Double[] yValuesMax, Double[] yValuesMid, Double[] yValuesMin,
            Double clientLeftX, Double clientTopY, Double clientRightX, Double clientBottomY,
            Double dataLeftX, Double dataTopY, Double dataRightX, Double dataBottomY,
            Boolean clientCoordinateBoundaryAlreadyClipped,
            Int32 backColorARGB, Int32 foreColorARGB);
    }
}
