/*
 * Builds a 13-stop Blend whose factors follow Normal.Pdf from position 3.0 inward to 0.0, scaled
 * so the last factor is 1. PpcmWinHelper caches the result and passes it to the band drawing code
 * as its fuzzy-line blend.
 */
using System;

using System.Drawing;
using System.Drawing.Drawing2D;

namespace LorleFen.Ppcm.Graphics
{
    /// <summary>
    /// Create a gaussian blend.
    /// </summary>
    class FuzzyLineBlendFactory
    {
        public static Blend CreateGaussianBlend()
        {
            Blend blend = new Blend(13);

            // Positions are evenly spaced twelfths of the gradient, and the trailing values map
            // each stop onto 0 to 3 along the Pdf's axis.
            blend.Positions[0] = 0.000F;    // 0.000
            blend.Positions[1] = 0.083F;    // 0.250
            blend.Positions[2] = 0.167F;    // 0.500
            blend.Positions[3] = 0.250F;    // 0.750
            blend.Positions[4] = 0.333F;    // 1.000
            blend.Positions[5] = 0.417F;    // 1.250
            blend.Positions[6] = 0.500F;    // 1.500
            blend.Positions[7] = 0.583F;    // 1.750
            blend.Positions[8] = 0.667F;    // 2.000
            blend.Positions[9] = 0.750F;    // 2.250
            blend.Positions[10] = 0.833F;   // 2.500
            blend.Positions[11] = 0.917F;   // 2.750
            blend.Positions[12] = 1.000F;   // 3.000

            // Starts at 3.0 and drops 0.25 per stop, so stop 4 gets Pdf(2.0) and stop 12 gets
            // Pdf(0.0), matching the position comments in reverse.
            double pdfPosition = 3.000F;
            for (int colorIndex = 0; colorIndex <= 12; ++colorIndex)
            {
                blend.Factors[colorIndex] = (Single)Statistics.Distributions.Normal.Pdf(pdfPosition);
                pdfPosition = pdfPosition - 0.25F;
            }

            // Dividing by the stop 12 value, Pdf(0.0), makes that factor exactly 1.
            Single max = blend.Factors[12];
            for (int colorIndex = 0; colorIndex <= 12; ++colorIndex)
            {
                blend.Factors[colorIndex] = blend.Factors[colorIndex] / max;
            }

            return blend;
        }
    }
}
