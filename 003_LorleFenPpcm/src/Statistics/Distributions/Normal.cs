using System;

namespace LorleFen.Ppcm.Statistics.Distributions
{
    /// <summary>
    /// The standard normal distribution.
    /// </summary>
    public class Normal
    {
        public static double Pdf(double x)
        {
            return MathNet.Numerics.Distributions.Normal.PDF(0.0, 1.0, x);
        }

        /// <summary>
        /// Half-width in standard deviations of the two-sided interval that holds the given
        /// probability (0.95 gives 1.96).
        /// </summary>
        public static double ProbabilityToStandardDeviations(double probability)
        {
            return MathNet.Numerics.Distributions.Normal.InvCDF(0.0, 1.0, (1.0 + probability) / 2.0);
        }
    }
}
