using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Stats {
    /// <summary>
    /// <para>A collection of statistical functions.</para>
    /// </summary>

    public partial class StatsFunctions : NMathFunctions {

        /// <summary>
        /// <para>Returns the decile, <c>d</c>, of the values in <c>data</c>.</para>
        /// </summary>
        /// <param name="data">
        /// <para>The <see cref="IDFColumn"/> base class of the <see cref="DFNumericColumn"/> or <see cref="DFIntColumn"/> supplying the data.</para>
        /// </param>
        /// <param name="decile">
        /// <para>The decile.</para>
        /// </param>
        /// <preliminary/>
        public static double Decile(IDFColumn data, int decile) {
            // Deciles run from 0 to 10 inclusive, so 0 and 10 are the ends of the range and 5 is
            // the median.
            if((decile < 0)||(decile > 10))
                throw new InvalidArgumentException("Decile must be between zero and ten.");
            // The two end deciles are read straight from the minimum and maximum, which avoids
            // sorting the column.
            if(decile==0)
                return MinValue(data);
            else if(decile==10)
                return MaxValue(data);
            else if(data is DFNumericColumn) {
                // Interpolation needs ascending order, so the work is done on a sorted copy of the
                // column.
                DFNumericColumn dataSorted = (DFNumericColumn)Sort(data);
                // The position is measured on a 0..Count-1 scale. For example, decile 3 of 6
                // values gives offset 0.3*5 = 1.5, which lies halfway between sorted[1] and
                // sorted[2].
                double offset = ((double)decile/10.0)*(dataSorted.Count - 1);
                int lowerIndex = (int)System.Math.Floor(offset);
                int upperIndex = (int)System.Math.Ceiling(offset);
                // When the offset lands exactly on an element, that element is returned and no
                // interpolation is done.
                if(lowerIndex==upperIndex)
                    return dataSorted[lowerIndex];
                // Linear interpolation between the two neighbouring sorted values, weighted by the
                // fractional part of the offset.
                return dataSorted[lowerIndex] + (offset-lowerIndex)*(dataSorted[upperIndex] - dataSorted[lowerIndex]);
            } else if(data is DFIntColumn) {
                // The integer column uses the same interpolation as the numeric branch, but the
                // result is a double.
                DFIntColumn dataSorted = (DFIntColumn)Sort(data);
                double offset = ((double)decile/10.0)*(dataSorted.Count - 1);
                int lowerIndex = (int)System.Math.Floor(offset);
                int upperIndex = (int)System.Math.Ceiling(offset);
                if(lowerIndex==upperIndex)
                    return dataSorted[lowerIndex];
                // Both ends are cast to int before subtracting, and the difference is then scaled
                // by the fractional offset.
                return dataSorted[lowerIndex] + (offset-lowerIndex)*((int)dataSorted[upperIndex] - (int)dataSorted[lowerIndex]);
            } else {
                // Any other column type is copied into a double array element by element, then
                // passed to the array overload.
                double[] dataSorted = new double[data.Count];
                try {
                    for(int i=0; i<dataSorted.Length; ++i)
                        dataSorted[i] = NMathFunctions.ConvertToDouble(data[i]);
                } catch(System.FormatException formatException) {
                    // A conversion failure is rethrown with the method name and the target type,
                    // so the caller knows which statistic failed.
                    throw new StatsFunctions.NMathFormatConvertException("Decile", DOUBLE, formatException);
                }
                // The array overload does the sorting and the interpolation.
                return Decile(dataSorted, decile);
            }
        }

        /// <summary>
        /// <para>Returns the Durbin-Watson Statistic for <c>data</c>.</para>
        /// </summary>
        /// <param name="data">
        /// <para>The data.</para>
        /// </param>
		/// <remarks>
		/// <para>The Durbin-Watson statistic is defined as:</para>
		/// <para>d = sum[t=2 to T] (e[t]-e[t-1])^2 / e[t]^2</para>
		///	<para>where:</para>
		/// <para>e[t] = meantrend[i=1 to T](Y[i]) - Y[t]</para>
		/// </remarks>

        public static double DurbinWatson (DoubleVector data) {
            // A successive difference needs at least two values.
            if(data.Length < 2)
                throw new InvalidArgumentException("Data must have at least two elements.");
            // The numerator is the sum of squared differences between neighbours. The same loop
            // also accumulates the sum for the mean, so the data is read once for both.
            double statistic = 0.0;
            // The mean starts from element 0 because the loop below begins at index 1.
            double mean = data[0];
            double diff;
            for(int i = 1; i < data.Length; i++) {
                diff = data[i] - data[i-1];
                statistic += diff * diff;
                mean += data[i];
            }
            
            // The mean is needed before the second pass, which sums squared deviations from it.
            mean = mean / data.Length;

            double d2 = 0;
            for(int i = 0; i < data.Length; i++) {
                diff = data[i] - mean;
                d2 += diff * diff;
            }
            // Constant data makes both sums zero, so 0/0 yields NaN. For example, [1,2,3] gives
            // 2/2 = 1.
            return statistic / d2;
        }

        /// <summary>
        /// <para>Returns the Durbin-Watson Statistic.</para>
        /// </summary>
        /// <param name="data">
        /// <para>The data.</para>
        /// </param>
        /// <remarks>
        /// <para>The Durbin-Watson statistic is defined as:</para>
        /// <para>d = sum[t=2 to T] (e[t]-e[t-1])^2 / e[t]^2</para>
        ///	<para>where:</para>
        /// <para>e[t] = meantrend[i=1 to T](Y[i]) - Y[t]</para>
        /// </remarks>

        public static double DurbinWatson (double[] data) {
            // A successive difference needs at least two values.
            if(data.Length < 2)
                throw new InvalidArgumentException("Data must have at least two elements.");
            double numerator = 0.0;
            // The mean starts from element 0 because the difference loop begins at index 1.
            double mean = data[0];
            double diff;
            for(int i = 1; i < data.Length; i++) {
                diff = data[i] - data[i-1];
                numerator += diff * diff;
                mean += data[i];
            }
            
            // The mean must be complete before the deviation pass below.
            mean = mean / data.Length;

            double denominator = 0;
            for(int i = 0; i < data.Length; i++) {
                diff = data[i] - mean;
                denominator += diff * diff;
            }
            // For example, [1,2,3] gives numerator 2 and denominator 2, so the result is 1.
            // Constant data gives NaN.
            return numerator / denominator;
        }

        /// <summary>
        /// <para>Returns the Durbin-Watson Statistic for <c>data</c>.</para>
        /// </summary>
        /// <param name="data">
        /// <para>The data.</para>
        /// </param>
        /// <remarks>
        /// <para>The Durbin-Watson statistic is defined as:</para>
        /// <para>d = sum[t=2 to T] (e[t]-e[t-1])^2 / e[t]^2</para>
        ///	<para>where:</para>
        /// <para>e[t] = meantrend[i=1 to T](Y[i]) - Y[t]</para>
        /// </remarks>

        public static double DurbinWatson (int[] data) {
            // A successive difference needs at least two values.
            if(data.Length < 2)
                throw new InvalidArgumentException("Data must have at least two elements.");
            double statistic = 0.0;
            // The int is widened to double here, so the sums below are done in floating point.
            double mean = data[0];
            double diff;
            for(int i=1; i<data.Length; ++i) {
                // The difference is taken in int and then widened to double.
                diff = data[i] - data[i-1];
                statistic += diff * diff;
                mean += data[i];
            }
            
            // The mean must be complete before the deviation pass below.
            mean = mean / data.Length;
            double d2 = 0;
            for(int i=0; i<data.Length; ++i) {
                diff = data[i] - mean;
                d2 += diff * diff;
            }
            // Constant data makes both sums zero, so the result is NaN.
            return statistic / d2;
        }

        /// <summary>
        /// <para>Returns the Durbin-Watson Statistic for <c>data</c>.</para>
        /// </summary>
        /// <param name="data">
        /// <para>The data.</para>
        /// </param>
		/// <remarks>
		/// <para>The Durbin-Watson statistic is defined as:</para>
		/// <para>d = sum[t=2 to T] (e[t]-e[t-1])^2 / e[t]^2</para>
		///	<para>where:</para>
		/// <para>e[t] = meantrend[i=1 to T](Y[i]) - Y[t]</para>
		/// </remarks>

        public static double DurbinWatson (IDFColumn data) {
            // A successive difference needs at least two values.
            if(data.Count < 2)
                throw new InvalidArgumentException("Data must have at least two elements.");
            double numerator = 0.0;
            double denominator = 0.0;
            // Typed columns are indexed directly. Other column types fall through to per-element
            // conversion.
            if(data is DFNumericColumn) {
                DFNumericColumn tData = (DFNumericColumn)data;
                double mean = tData[0];
                double diff;
                for(int i = 1; i < tData.Count; i++) {
                    diff = tData[i] - tData[i-1];
                    numerator += diff * diff;
                    mean += tData[i];
                }
                // The mean must be complete before the deviation pass below.
                mean = mean / tData.Count;
                for(int i = 0; i < tData.Count; i++) {
                    diff = tData[i] - mean;
                    denominator += diff * diff;
                }
            } else if(data is DFIntColumn) {
                DFIntColumn tData = (DFIntColumn)data;
                double mean = tData[0];
                double diff;
                for(int i = 1; i < tData.Count; i++) {
                    diff = tData[i] - tData[i-1];
                    numerator += diff * diff;
                    mean += tData[i];
                }
                // The mean must be complete before the deviation pass below.
                mean = mean / tData.Count;
                for(int i = 0; i < tData.Count; i++) {
                    diff = tData[i] - mean;
                    denominator += diff * diff;
                }
            } else {
                // Each element is converted every time it is read, so most values are converted
                // more than once.
                try {
                    double a = NMathFunctions.ConvertToDouble(data[0]);
                    double b;
                    double mean = a;
                    double diff;
                    for(int i = 1; i < data.Count; i++) {
                        a = NMathFunctions.ConvertToDouble(data[i]);
                        b = NMathFunctions.ConvertToDouble(data[i-1]);
                        diff = a - b;
                        numerator += diff * diff;
                        mean += a;
                    }
                    mean = mean / data.Count;
                    for(int i = 0; i < data.Count; i++) {
                        a = NMathFunctions.ConvertToDouble(data[i]);
                        diff = a - mean;
                        denominator += diff * diff;
                    }
                } catch(System.FormatException formatException) {
                    // A conversion failure from either pass is reported as a DurbinWatson failure.
                    throw new StatsFunctions.NMathFormatConvertException("DurbinWatson", DOUBLE, formatException);
                }
            }
            // Constant data makes both sums zero, so the result is NaN.
            return numerator / denominator;
        }

		/// <summary>
		/// <para>Returns the Durbin-Watson Statistic for <c>data</c>.</para>
		/// </summary>
		/// <param name="data">
		/// <para>The data.</para>
		/// </param>
		/// <remarks>
		/// <para>The Durbin-Watson statistic is defined as:</para>
		/// <para>d = sum[t=2 to T] (e[t]-e[t-1])^2 / e[t]^2</para>
		///	<para>where:</para>
		/// <para>e[t] = meantrend[i=1 to T](Y[i]) - Y[t]</para>
		/// </remarks>

		public static double NaNDurbinWatson(DoubleVector data) {
			// Indices of the non-NaN values are collected first, so the count check can run before
			// any value is read.
			System.Collections.ArrayList nonNaNIndices = new System.Collections.ArrayList();
			for(int i=0; i<data.Length; ++i) {
				if(!Double.IsNaN(data[i]))
					nonNaNIndices.Add(i);
			}
			// At least two usable values are needed for one difference.
			if(nonNaNIndices.Count < 2)
                throw new InvalidArgumentException("Data in NaNDurbinWatson must have at least two non-NaN values.");
			double numerator = 0.0;
            double mean = data[(int)nonNaNIndices[0]];
            double diff;
			for(int i = 1; i < nonNaNIndices.Count; i++) {
				// Differences are taken between consecutive kept values, so a NaN gap is bridged
				// rather than treated as a break. For example, [1,NaN,3] gives a difference of 2.
				diff = data[(int)nonNaNIndices[i]] - data[(int)nonNaNIndices[i-1]];
				numerator += diff * diff;
				mean += data[(int)nonNaNIndices[i]];
			}
            
			// The mean divides by the number of kept values, not by the full length.
			mean = mean / nonNaNIndices.Count;

			double denominator = 0.0;
            double d;
			for(int i=0; i<nonNaNIndices.Count; ++i) {
                d = data[(int)nonNaNIndices[i]];
                diff = d - mean;
                denominator += diff * diff;
            }
			// Kept values that are all equal give NaN.
			return numerator / denominator;
		}

        /// <summary>
		/// <para>Returns the Durbin-Watson Statistic for <c>data</c>.</para>
        /// </summary>
        /// <param name="data">
        /// <para>The data.</para>
        /// </param>
        /// <remarks>
        /// <para>The Durbin-Watson statistic is defined as:</para>
        /// <para>d = sum[t=2 to T] (e[t]-e[t-1])^2 / e[t]^2</para>
        ///	<para>where:</para>
        /// <para>e[t] = meantrend[i=1 to T](Y[i]) - Y[t]</para>
        /// </remarks>

        public static double NaNDurbinWatson (double[] data) {
			// Indices of the non-NaN values are collected first, so the count check can run before
			// any value is read.
			System.Collections.ArrayList nonNaNIndices = new System.Collections.ArrayList();
			for(int i=0; i<data.Length; ++i) {
				if(!Double.IsNaN(data[i]))
					nonNaNIndices.Add(i);
			}
			// At least two usable values are needed for one difference.
			if(nonNaNIndices.Count < 2)
                throw new InvalidArgumentException("Data in NaNDurbinWatson must have at least two non-NaN values.");
			double numerator = 0.0;
            double mean = data[(int)nonNaNIndices[0]];
            double diff;
			for(int i = 1; i < nonNaNIndices.Count; i++) {
				// Neighbours here are neighbouring kept values, so NaN entries are skipped over.
				diff = data[(int)nonNaNIndices[i]] - data[(int)nonNaNIndices[i-1]];
				numerator += diff * diff;
				mean += data[(int)nonNaNIndices[i]];
			}
            
			// The mean divides by the number of kept values, not by the full length.
			mean = mean / nonNaNIndices.Count;

			double denominator = 0.0;
            double d;
			for(int i=0; i<nonNaNIndices.Count; ++i) {
                d = data[(int)nonNaNIndices[i]];
                diff = d - mean;
                denominator += diff * diff;
            }
			// Kept values that are all equal give NaN.
			return numerator / denominator;
        }


        /// <summary>
		/// <para>Returns the Durbin-Watson Statistic for <c>data</c>.</para>
        /// </summary>
        /// <param name="data">
        /// <para>The data.</para>
        /// </param>

        public static double NaNDurbinWatson (IDFColumn data) {
            double numerator = 0.0;
            double denominator = 0.0;

			// Values are kept or dropped by the column's own missing flag, not by testing for NaN,
			// so this works for every column type.
			System.Collections.ArrayList nonNaNIndices = new System.Collections.ArrayList();
			for(int i=0; i<data.Count; ++i)
				if(!data.IsMissing(i))
					nonNaNIndices.Add(i);
            // At least two values that are not missing are needed for one difference.
            if(nonNaNIndices.Count < 2)
                throw new InvalidArgumentException("Data in NaNDurbinWatson must have at least two non-NaN values.");
            if(data is DFNumericColumn) {
                DFNumericColumn tData = (DFNumericColumn)data;
                double mean = tData[(int)nonNaNIndices[0]];
                double diff;
                for(int i = 1; i < nonNaNIndices.Count; i++) {
                    // Neighbours here are neighbouring present values, so missing rows are skipped
                    // over.
                    diff = tData[(int)nonNaNIndices[i]] - tData[(int)nonNaNIndices[i-1]];
                    numerator += diff * diff;
                    mean += tData[(int)nonNaNIndices[i]];
                }
                mean = mean / nonNaNIndices.Count;
                for(int i=0; i<nonNaNIndices.Count; ++i) {
                    diff = tData[(int)nonNaNIndices[i]] - mean;
                    denominator += diff * diff;
                }
            } else if(data is DFIntColumn) {
                DFIntColumn tData = (DFIntColumn)data;
                double mean = tData[(int)nonNaNIndices[0]];
                double diff;
                for(int i = 1; i < nonNaNIndices.Count; i++) {
                    diff = tData[(int)nonNaNIndices[i]] - tData[(int)nonNaNIndices[i-1]];
                    numerator += diff * diff;
                    mean += tData[(int)nonNaNIndices[i]];
                }
                mean = mean / nonNaNIndices.Count;
                for(int i=0; i<nonNaNIndices.Count; ++i) {
                    diff = tData[(int)nonNaNIndices[i]] - mean;
                    denominator += diff * diff;
                }
            } else {
                double a;
                try {
                    // Each conversion is wrapped on its own, so a failure at any point reports
                    // this method's name.
                    a = NMathFunctions.ConvertToDouble(data[(int)nonNaNIndices[0]]);
                } catch(System.FormatException formatException) {
                    throw new StatsFunctions.NMathFormatConvertException("NaNDurbinWatson", DOUBLE, formatException);
                }
                double b;
                double mean = a;
                double diff;
                for(int i = 1; i < nonNaNIndices.Count; i++) {
                    try {
                        a = NMathFunctions.ConvertToDouble(data[(int)nonNaNIndices[i]]);
                        b = NMathFunctions.ConvertToDouble(data[(int)nonNaNIndices[i-1]]);
                    } catch(System.FormatException formatException) {
                        throw new StatsFunctions.NMathFormatConvertException("NaNDurbinWatson", DOUBLE, formatException);
                    }
                    diff = a - b;
                    numerator += diff * diff;
                    mean += a;
                }
                mean = mean / nonNaNIndices.Count;
                for(int i=0; i<nonNaNIndices.Count; ++i) {
                    try {
                        a = NMathFunctions.ConvertToDouble(data[(int)nonNaNIndices[i]]);
                    } catch(System.FormatException formatException) {
                        throw new StatsFunctions.NMathFormatConvertException("NaNDurbinWatson", DOUBLE, formatException);
                    }
                    diff = a - mean;
                    denominator += diff * diff;
                }
            }
            // Present values that are all equal give NaN.
            return numerator / denominator;
        }


        /// <summary>
        /// <para>Returns the Fisher transformation of <c>x</c>. Valid inputs must adhere to -1 &lt; <c>x</c> &lt; 1.</para>
        /// </summary>
        /// <param name="x">
        /// <para>The value to transform.</para>
        /// </param>
        /// <returns>
        /// <para>The transformed value.</para>
        /// </returns>
        /// <remarks>
        /// <para>For any valid input <c>x</c>, the Fisher transformation is defined as atan(d) or 0.5*ln((1+d)/(1-d)), 
        /// where d adheres to -1 &lt; d &lt; 1.</para>
        /// </remarks>
        public static double Fisher(double x) {
            // The bounds are exclusive. At ±1 the ratio inside the logarithm is 0 or infinite. For
            // example, x = 0.5 gives 0.5*ln(3), about 0.549.
            if(x <= -1.0 || x >= 1.0)
                throw new InvalidArgumentException("Fisher transformation value (d) must adhere to: -1 < x < 1");
            // This expression equals the inverse hyperbolic tangent of x.
            return 0.5*System.Math.Log((1.0+x)/(1.0-x));
        }

        /// <summary>
        /// <para>Returns the inverse Fisher transformation of the <c>y</c>.</para>
        /// </summary>
        /// <param name="y">
        /// <para>The value to transform.</para>
        /// </param>
        /// <returns>
        /// <para>The transformed value.</para>
        /// </returns>
        /// <remarks>
        /// <para>The inverse Fisher transformation is defined as (e^2y - 1)/(e^2y + 1).</para>
        /// </remarks>
        public static double FisherInv(double y) {
            // This is the hyperbolic tangent of y, so any finite result lies between -1 and 1. For
            // example, y = 0 gives 0.
            double e2y = System.Math.Exp(2.0*y);
            return (e2y-1.0)/(e2y+1.0);
        }

        /// <summary>
        /// <para>Returns the interquartile range of the values in <c>data</c>.</para>
        /// </summary>
        /// <param name="data">
        /// <para>The vector of values.</para>
        /// </param>
        public static double InterquartileRange(DoubleVector data) {
            // The quartile helpers index by position, so they must be given the sorted copy.
            DoubleVector sorted = NMathFunctions.Sort(data);
            // An odd count takes the quartiles at fractions 0.25 and 0.75 of the sorted range. For
            // example, with n = 5 these are sorted[1] and sorted[3].
            if(data.Length%2!=0)
                return InterquartileAlreadySorted(sorted, 0.75) - InterquartileAlreadySorted(sorted, 0.25);
            
            // An even count picks a fraction q so that each quartile is the median of its half.
            // For n = 4, q = (2-1)/3*0.5 = 1/6, which puts the lower quartile at position 0.5,
            // between sorted[0] and sorted[1], and the upper quartile at 2.5. For n = 6, q = 0.2,
            // which puts the lower quartile at position 1.
            double k = (double)data.Length;
            double a = (k/2.0 - 1.0)/(k - 1.0);
            double b = 0.50;
            double q = a*b;
            // The upper quartile is taken at 1-q so that it mirrors the lower one.
            return InterquartileAlreadySorted(sorted, 1-q) - InterquartileAlreadySorted(sorted, q);
        }

        /// <summary>
        /// Returns the interpolated value at fraction <c>n</c> of a sorted sample
        /// </summary>
        /// <param name="sorted">a sorted sample</param>
        /// <param name="n">Value to calculate. Must be 0 &lt; n &lt; 1</param>
        private static double InterquartileAlreadySorted(DoubleVector sorted, double n) {
            // The position is measured on a 0..Length-1 scale. A whole-number position returns
            // that element; otherwise the two neighbouring elements are interpolated.
            double loci = n*(sorted.Length - 1);
            int a = (int)System.Math.Floor(loci);
            int b = (int)System.Math.Ceiling(loci);
            if(a == b)
                return sorted[a];

            return sorted[a] + (loci-a)*(sorted[b] - sorted[a]);
        }


        /// <summary>
        /// <para>Returns the interquartile range of the values in <c>data</c>.</para>
        /// </summary>
        /// <param name="data">
        /// <para>The vector of values.</para>
        /// </param>
        public static double InterquartileRange(double[] data) {
            // The quartile helpers index by position, so they must be given the sorted copy.
            double[] sorted = Sort(data);
            if(data.Length%2!=0)
                return InterquartileAlreadySorted(sorted, 0.75) - InterquartileAlreadySorted(sorted, 0.25);

            // The even-count fraction is the same as in the vector overload. For example, n = 4
            // gives q = 1/6.
            double k = (double)data.Length;
            double a = (k/2.0 - 1.0)/(k - 1.0);
            double b = 0.50;
            double q = a*b;
            return InterquartileAlreadySorted(sorted, 1-q) - InterquartileAlreadySorted(sorted, q);
        }

        /// <summary>
        /// Returns the interpolated value at fraction <c>n</c> of a sorted sample
        /// </summary>
        /// <param name="sorted">a sorted sample</param>
        /// <param name="n">Value to calculate. Must be 0 &lt; n &lt; 1</param>
        private static double InterquartileAlreadySorted(double[] sorted, double n) {
            // The position is measured on a 0..Length-1 scale. The fractional part weights the
            // interpolation between neighbours.
            double loci = n*(sorted.Length - 1);
            int a = (int)System.Math.Floor(loci);
            int b = (int)System.Math.Ceiling(loci);
            if(a == b)
                return sorted[a];

            return sorted[a] + (loci-a)*(sorted[b] - sorted[a]);
        }


        /// <summary>
        /// <para>Returns the interquartile range of the values in <c>data</c>.</para>
        /// </summary>
        /// <param name="data">
        /// <para>The vector of values.</para>
        /// </param>
        public static double InterquartileRange(int[] data) {
            // The quartile helpers index by position, so they must be given the sorted copy.
            int[] sorted = Sort(data);
            if(data.Length%2!=0)
                return InterquartileAlreadySorted(sorted, 0.75) - InterquartileAlreadySorted(sorted, 0.25);

            // The even-count fraction is the same as in the vector overload. For example, n = 6
            // gives q = 0.2.
            double k = (double)data.Length;
            double a = (k/2.0 - 1.0)/(k - 1.0);
            double b = 0.50;
            double q = a*b;
            return InterquartileAlreadySorted(sorted, 1-q) - InterquartileAlreadySorted(sorted, q);
        }

        /// <summary>
        /// Returns the interpolated value at fraction <c>n</c> of a sorted sample
        /// </summary>
        /// <param name="sorted">a sorted sample</param>
        /// <param name="n">Value to calculate. Must be 0 &lt; n &lt; 1</param>
        private static double InterquartileAlreadySorted(int[] sorted, double n) {
            // The position is measured on a 0..Length-1 scale. The result is a double even though
            // the data is int.
            double loci = n*(sorted.Length - 1);
            int a = (int)System.Math.Floor(loci);
            int b = (int)System.Math.Ceiling(loci);
            if(a == b)
                return (double)sorted[a];

            // The difference between neighbours is taken in int before it is scaled.
            return (double)sorted[a] + (loci-a)*(sorted[b] - sorted[a]);
        }


        /// <summary>
        /// <para>Returns the interquartile range of the values in <c>data</c>.</para>
        /// </summary>
        /// <param name="data">
        /// <para>The vector of values.</para>
        /// </param>
        public static double InterquartileRange(IDFColumn data) {
            // Only typed columns can be sorted and indexed directly here. Other column types are
            // first converted into a DoubleVector.
            if(data is DFNumericColumn || data is DFIntColumn) {
                IDFColumn sorted = Sort(data);
                if(data.Count%2!=0)
                    return InterquartileAlreadySorted(sorted, 0.75) - InterquartileAlreadySorted(sorted, 0.25);
                
                // The even-count fraction is the same as in the vector overload.
                double k = (double)data.Count;
                double a = (k/2.0 - 1.0)/(k - 1.0);
                double b = 0.50;
                double q = a*b;
                return InterquartileAlreadySorted(sorted, 1-q) - InterquartileAlreadySorted(sorted, q);
            } else {
                // The converted copy is handed to the vector overload, which does the sorting
                // itself.
                DoubleVector tData = new DoubleVector(data.Count);
                try {
                    for(int i=0; i<data.Count; ++i)
                        tData[i] = NMathFunctions.ConvertToDouble(data[i]);
                } catch(System.FormatException formatException) {
                    throw new StatsFunctions.NMathFormatConvertException("InterquartileRange", DOUBLE, formatException);
                }
                return InterquartileRange(tData);
            }
        }

        /// <summary>
        /// Returns the interpolated value at fraction <c>n</c> of a sorted sample
        /// </summary>
        /// <param name="sorted">a sorted sample</param>
        /// <param name="n">Value to calculate. Must be 0 &lt; n &lt; 1</param>
        private static double InterquartileAlreadySorted(IDFColumn sorted, double n) {
            // Numeric columns are read as double and int columns as int. The value is unboxed with
            // the matching cast.
            double loci = n*(sorted.Count - 1);
            int a = (int)System.Math.Floor(loci);
            int b = (int)System.Math.Ceiling(loci);
            double d1, d2;
            if(sorted is DFNumericColumn) {
                if(a == b)
                    return (double)sorted[a];
                d1 = (double)sorted[a];
                d2 = (double)sorted[b];
            } else {
                if(a == b)
                    return (int)sorted[a];
                d1 = (int)sorted[a];
                d2 = (int)sorted[b];
            }

            return d1 + (loci-a)*(d2 - d1);
        }


        //-------------------- Kurtosis -------------------

        /// <summary>
        /// <para>Returns the sample kurtosis of the values in <c>data</c>.</para>
        /// </summary>
        /// <param name="data">
        /// <para>A vector of double precision values supplying the data.</para>
        /// </param>
        public static double Kurtosis (DoubleVector data) {
            // The default bias comes from StatsSettings.Bias, a shared setting, so the result can
            // change if that setting is changed.
            return Kurtosis(data, StatsSettings.Bias);
        }

        /// <summary>
        /// <para>Returns the sample kurtosis of the values in <c>data</c>.</para>
        /// </summary>
        /// <param name="data">
        /// <para>An array of double precision values supplying the data.</para>
        /// </param>
        public static double Kurtosis (double[] data) {
            // Uses the shared default bias from StatsSettings.Bias.
            return Kurtosis(data, StatsSettings.Bias);
        }

        /// <summary>
        /// <para>Returns the sample kurtosis of the values in <c>data</c>.</para>
        /// </summary>
        /// <param name="data">
        /// <para>An array of integer values supplying the data.</para>
        /// </param>
        public static double Kurtosis (int[] data) {
            // Uses the shared default bias from StatsSettings.Bias.
            return Kurtosis(data, StatsSettings.Bias);
        }

        /// <summary>
        /// <para>Returns the sample kurtosis of the values in <c>data</c>.</para>
        /// </summary>
        /// <param name="data">
        /// <para>The <see cref="IDFColumn"/> base class of the <see cref="DFNumericColumn"/> or <see cref="DFIntColumn"/> supplying the data.</para>
        /// </param>
        public static double Kurtosis(IDFColumn data) {
            // Uses the shared default bias from StatsSettings.Bias.
            return Kurtosis(data, StatsSettings.Bias);
        }

        // public versions of NaN methods
        /// <summary>
        /// <para>Returns the sample kurtosis of the values in <c>data</c>, ignoring missing values.</para>
        /// </summary>
        /// <param name="data">
        /// <para>A vector of double precision values supplying the data.</para>
        /// </param>
        public static double NaNKurtosis (DoubleVector data) {
            // Uses the shared default bias from StatsSettings.Bias.
            return NaNKurtosis(data, StatsSettings.Bias);
        }

        /// <summary>
        /// <para>Returns the sample kurtosis of the values in <c>data</c>, ignoring missing values.</para>
        /// </summary>
        /// <param name="data">
        /// <para>An array of double precision values supplying the data.</para>
        /// </param>
        public static double NaNKurtosis (double[] data) {
            // Uses the shared default bias from StatsSettings.Bias.
            return NaNKurtosis(data, StatsSettings.Bias);
        }

        /// <summary>
        /// <para>Returns the sample kurtosis of the values in <c>data</c>, ignoring missing values.</para>
        /// </summary>
        /// <param name="data">
        /// <para>The <see cref="IDFColumn"/> base class of the <see cref="DFNumericColumn"/> or <see cref="DFIntColumn"/> supplying the data.</para>
        /// </param>
        public static double NaNKurtosis(IDFColumn data) {
            // Uses the shared default bias from StatsSettings.Bias.
            return NaNKurtosis(data, StatsSettings.Bias);
        }

        /// <summary>
        /// <para>Returns the sample kurtosis with the specified bias for the values in <c>data</c>.</para>
        /// </summary>
        /// <param name="data">
        /// <para>A vector of double precision values supplying the data.</para>
        /// </param>
        /// <param name="type">
        /// <para>Either <see cref="BiasType.Unbiased">Unbiased</see> (default) or <see cref="BiasType.Biased">Biased</see>.</para>
        /// </param>
        public static double Kurtosis(DoubleVector data, BiasType type) {
            // The unbiased correction divides by (n-2)(n-3), so fewer than four values is
            // rejected.
            if(data.Length < 4)
                throw new InvalidArgumentException("Kurtosis requires at least four elements.");
        
            // The mean is computed in a first pass because the deviations below depend on it.
            double m = 0.0;
            for(int i = 0; i < data.Length; i++)
                m += data[i];
            m = m / data.Length;
            
            // The second pass sums both the squared and the fourth-power deviations.
            double v = 0.0;
            double c4 = 0.0;
            double dev;
            for(int i = 0; i < data.Length; i++) {
                dev = data[i] - m;
                v += dev * dev;
                c4 += System.Math.Pow(dev, 4.0);
            }
            // The bias type chooses the variance divisor: n for Biased and n-1 for Unbiased.
            double var;
            if(type==BiasType.Biased)
                var = v / data.Length;
            else
                var = v / (data.Length - 1);
            
            // Constant data gives a variance of 0, so beta and the result are not finite.
            double beta = c4 / (var*var);
            double n = data.Length;
            double statistic;
            // For [1,2,3,4]: v = 5 and c4 = 10.25. With the Biased divisor, var = 1.25, beta =
            // 6.56, and the result is 6.56/4 - 3 = -1.36.
            if(type == BiasType.Unbiased) {
                double t1 = n*(n + 1.0);
                double t2 = (n - 1.0)*(n - 2.0)*(n - 3.0);
                double t3 = 3.0*(n - 1.0)*(n - 1.0)/((n - 2.0)*(n - 3.0));
                statistic = (t1/t2)*beta - t3;
            } else {
                // Subtracting 3 gives excess kurtosis, which is relative to the normal
                // distribution.
                statistic = beta/n - 3;
            }
            return statistic;
        }

    	/// <summary>
    	/// <para>Returns the sample kurtosis of the values in <c>data</c> with the specified bias.</para>
    	/// </summary>
    	/// <param name="data">
    	/// <para>An array of double precision values supplying the data.</para>
    	/// </param>
        /// <param name="type">
        /// <para>Either <see cref="BiasType.Unbiased">Unbiased</see> (default) or <see cref="BiasType.Biased">Biased</see>.</para>
        /// </param>
        public static double Kurtosis(double[] data, BiasType type) {
            // The unbiased correction divides by (n-2)(n-3), so at least four values are required.
            if(data.Length < 4)
                throw new InvalidArgumentException("Kurtosis requires at least four elements.");
        
            double m = 0.0;
            for(int i = 0; i < data.Length; i++)
                m += data[i];
            m = m / data.Length;
            
            double v = 0.0;
            double c4 = 0.0;
            double dev;
            for(int i = 0; i < data.Length; i++) {
                dev = data[i] - m;
                v += dev * dev;
                c4 += System.Math.Pow(dev, 4.0);
            }
            // The bias type chooses the variance divisor: n for Biased and n-1 for Unbiased.
            double var;
            if(type==BiasType.Biased)
                var = v / data.Length;
            else
                var = v / (data.Length - 1);

            // Constant data gives a variance of 0, so the result is not finite.
            double beta = c4 / (var*var);
            double n = data.Length;
            double statistic;
            if(type == BiasType.Unbiased) {
                double t1 = n*(n + 1.0);
                double t2 = (n - 1.0)*(n - 2.0)*(n - 3.0);
                double t3 = 3.0*(n - 1.0)*(n - 1.0)/((n - 2.0)*(n - 3.0));
                statistic = (t1/t2)*beta - t3;
            } else {
                statistic = beta/n - 3;
            }
            return statistic;
        }

        /// <summary>
        /// <para>Returns the sample kurtosis with the specified bias for the values in <c>data</c>.</para>
        /// </summary>
        /// <param name="data">
        /// <para>An array of integer values supplying the data.</para>
        /// </param>
        /// <param name="type">
        /// <para>Either <see cref="BiasType.Unbiased">Unbiased</see> (default) or <see cref="BiasType.Biased">Biased</see>.</para>
        /// </param>
        public static double Kurtosis(int[] data, BiasType type) {
            // The unbiased correction divides by (n-2)(n-3), so at least four values are required.
            if(data.Length < 4)
                throw new InvalidArgumentException("Kurtosis requires at least four elements.");
        
            // The int values are summed in double.
            double m = 0.0;
            for(int i = 0; i < data.Length; i++)
                m += data[i];
            m = m / data.Length;
            
            double v = 0.0;
            double c4 = 0.0;
            double dev;
            for(int i = 0; i < data.Length; i++) {
                dev = data[i] - m;
                v += dev * dev;
                c4 += System.Math.Pow(dev, 4.0);
            }
            // The bias type chooses the variance divisor: n for Biased and n-1 for Unbiased.
            double var;
            if(type==BiasType.Biased)
                var = v / data.Length;
            else
                var = v / (data.Length - 1);

            double beta = c4 / (var*var);
            double n = data.Length;
            double statistic;
            if(type == BiasType.Unbiased) {
                double t1 = n*(n + 1.0);
                double t2 = (n - 1.0)*(n - 2.0)*(n - 3.0);
                double t3 = 3.0*(n - 1.0)*(n - 1.0)/((n - 2.0)*(n - 3.0));
                statistic = (t1/t2)*beta - t3;
            } else {
                statistic = beta/n - 3;
            }
            return statistic;
        }

        /// <summary>
        /// <para>Returns the sample kurtosis with the specified bias for the values in <c>data</c>.</para>
        /// </summary>
        /// <param name="data">
        /// <para>The <see cref="IDFColumn"/> base class of the <see cref="DFNumericColumn"/> or <see cref="DFIntColumn"/> supplying the data.</para>
        /// </param>
        /// <param name="type">
        /// <para>Either <see cref="BiasType.Unbiased">Unbiased</see> (default) or <see cref="BiasType.Biased">Biased</see>.</para>
        /// </param>
        public static double Kurtosis(IDFColumn data, BiasType type) {
            // The check uses the full count, and at least four values are required for the (n-3)
            // divisor.
            if(data.Count < 4)
                throw new InvalidArgumentException("Kurtosis requires at least four elements.");
        
            // Each branch fills v and c4, and the shared code below turns them into the statistic.
            double v = 0.0;
            double c4 = 0.0;
            if(data is DFNumericColumn) {
                DFNumericColumn tData = (DFNumericColumn)data;
                double m = 0.0;
                for(int i=0; i<tData.Count; ++i)
                    m += tData[i];
                m = m / tData.Count;
                double dev;
                for(int i=0; i<tData.Count; ++i) {
                    dev = tData[i] - m;
                    v += dev * dev;
                    c4 += System.Math.Pow(dev, 4.0);
                }
            } else if(data is DFIntColumn) {
                DFIntColumn tData = (DFIntColumn)data;
                double m = 0.0;
                for(int i=0; i<tData.Count; ++i)
                    m += tData[i];
                m = m / tData.Count;
                double dev;
                for(int i=0; i<tData.Count; ++i) {
                    dev = tData[i] - m;
                    v += dev * dev;
                    c4 += System.Math.Pow(dev, 4.0);
                }
            } else {
                // Every element is converted twice, once for the mean and once for its deviation.
                // Either conversion can fail.
                double m = 0.0;
                try {
                    for(int i=0; i<data.Count; ++i)
                        m += NMathFunctions.ConvertToDouble(data[i]);
                    m = m / data.Count;
                } catch(System.FormatException formatException) {
                    throw new StatsFunctions.NMathFormatConvertException("Kurtosis", DOUBLE, formatException);
                }
                double dev;
                for(int i=0; i<data.Count; ++i) {
                    try {
                        dev = NMathFunctions.ConvertToDouble(data[i]) - m;
                    } catch(System.FormatException formatException) {
                        throw new StatsFunctions.NMathFormatConvertException("Kurtosis", DOUBLE, formatException);
                    }
                    v += dev * dev;
                    c4 += System.Math.Pow(dev, 4.0);
                }
            }
            // The bias type chooses the variance divisor: n for Biased and n-1 for Unbiased.
            double var;
            if(type==BiasType.Biased)
                var = v / data.Count;
            else
                var = v / (data.Count - 1);

            double beta = c4 / (var*var);
            double n = data.Count;
            double statistic;
            if(type == BiasType.Unbiased) {
                double t1 = n*(n + 1.0);
                double t2 = (n - 1.0)*(n - 2.0)*(n - 3.0);
                double t3 = 3.0*(n - 1.0)*(n - 1.0)/((n - 2.0)*(n - 3.0));
                statistic = (t1/t2)*beta - t3;
            } else {
                statistic = beta/n - 3;
            }
            return statistic;
        }

        /// <summary>
        /// <para>Returns the sample kurtosis with the specified bias for the values in <c>data</c>, ignoring missing values.</para>
        /// </summary>
        /// <param name="data">
        /// <para>A vector of double precision values supplying the data.</para>
        /// </param>
        /// <param name="type">
        /// <para>Either <see cref="BiasType.Unbiased">Unbiased</see> (default) or <see cref="BiasType.Biased">Biased</see>.</para>
        /// </param>
        public static double NaNKurtosis(DoubleVector data, BiasType type) {
			// Indices of the non-NaN values are collected first, and n below is their count, not
			// the full length.
			System.Collections.ArrayList nonNaNIndices = new System.Collections.ArrayList();
			for(int i=0; i<data.Length; ++i) {
				if(!Double.IsNaN(data[i]))
					nonNaNIndices.Add(i);
			}
			// At least four usable values are needed for the (n-3) divisor.
			if(nonNaNIndices.Count < 4)
                throw new InvalidArgumentException("NaNKurtosis requires at least four non-NaN elements.");
        
            double m = 0.0;
            for(int i = 0; i < nonNaNIndices.Count; i++)
				m += data[(int)nonNaNIndices[i]];
            m = m / nonNaNIndices.Count;
            
            double v = 0.0;
            double c4 = 0.0;
            double dev;
            for(int i = 0; i < nonNaNIndices.Count; i++) {
                dev = data[(int)nonNaNIndices[i]] - m;
                v += dev * dev;
                c4 += System.Math.Pow(dev, 4.0);
            }
            // The divisors use the count of kept values.
            double var;
            if(type==BiasType.Biased)
                var = v / nonNaNIndices.Count;
            else
                var = v / (nonNaNIndices.Count - 1);

            double beta = c4 / (var*var);
            double n = nonNaNIndices.Count;
            double statistic;
            if(type == BiasType.Unbiased) {
                double t1 = n*(n + 1.0);
                double t2 = (n - 1.0)*(n - 2.0)*(n - 3.0);
                double t3 = 3.0*(n - 1.0)*(n - 1.0)/((n - 2.0)*(n - 3.0));
                statistic = (t1/t2)*beta - t3;
            } else {
                statistic = beta/n - 3;
            }
            return statistic;
		}

        /// <summary>
        /// <para>Returns the sample kurtosis with the specified bias for the values in <c>data</c>, ignoring missing values.</para>
        /// </summary>
        /// <param name="data">
        /// <para>An array of double precision values supplying the data.</para>
        /// </param>
        /// <param name="type">
        /// <para>Either <see cref="BiasType.Unbiased">Unbiased</see> (default) or <see cref="BiasType.Biased">Biased</see>.</para>
        /// </param>
        public static double NaNKurtosis(double[] data, BiasType type) {
			// Indices of the non-NaN values are collected first, and n below is their count, not
			// the full length.
			System.Collections.ArrayList nonNaNIndices = new System.Collections.ArrayList();
			for(int i=0; i<data.Length; ++i) {
				if(!Double.IsNaN(data[i]))
					nonNaNIndices.Add(i);
			}
			// At least four usable values are needed for the (n-3) divisor.
			if(nonNaNIndices.Count < 4)
                throw new InvalidArgumentException("NaNKurtosis requires at least four non-NaN elements.");
        
            double m = 0.0;
            for(int i = 0; i < nonNaNIndices.Count; i++)
				m += data[(int)nonNaNIndices[i]];
            m = m / nonNaNIndices.Count;
            
            double v = 0.0;
            double c4 = 0.0;
            double dev;
            for(int i = 0; i < nonNaNIndices.Count; i++) {
                dev = data[(int)nonNaNIndices[i]] - m;
                v += dev * dev;
                c4 += System.Math.Pow(dev, 4.0);
            }
            // The divisors use the count of kept values.
            double var;
            if(type==BiasType.Biased)
                var = v / nonNaNIndices.Count;
            else
                var = v / (nonNaNIndices.Count - 1);

            double beta = c4 / (var*var);
            double n = nonNaNIndices.Count;
            double statistic;
            if(type == BiasType.Unbiased) {
                double t1 = n*(n + 1.0);
                double t2 = (n - 1.0)*(n - 2.0)*(n - 3.0);
                double t3 = 3.0*(n - 1.0)*(n - 1.0)/((n - 2.0)*(n - 3.0));
                statistic = (t1/t2)*beta - t3;
            } else {
                statistic = beta/n - 3;
            }
            return statistic;
        }

        /// <summary>
        /// <para>Returns the sample kurtosis with the specified bias for the values in <c>data</c>, ignoring missing values.</para>
        /// </summary>
        /// <param name="data">
        /// <para>The <see cref="IDFColumn"/> base class of the <see cref="DFNumericColumn"/> or <see cref="DFIntColumn"/> supplying the data.</para>
        /// </param>
        /// <param name="type">
        /// <para>Either <see cref="BiasType.Unbiased">Unbiased</see> (default) or <see cref="BiasType.Biased">Biased</see>.</para>
        /// </param>
        public static double NaNKurtosis(IDFColumn data, BiasType type) {
            double v = 0.0;
            double c4 = 0.0;

			// Rows are dropped by the column's missing flag, so this works for every column type.
			System.Collections.ArrayList nonNaNIndices = new System.Collections.ArrayList();
			for(int i=0; i<data.Count; ++i)
				if(!data.IsMissing(i))
					nonNaNIndices.Add(i);
			// At least four present values are needed for the (n-3) divisor.
			if(nonNaNIndices.Count < 4)
                throw new InvalidArgumentException("NaNKurtosis requires at least four non-NaN elements.");
            if(data is DFNumericColumn) {
                DFNumericColumn tData = (DFNumericColumn)data;
                double m = 0.0;
                for(int i=0; i<nonNaNIndices.Count; ++i)
                    m += tData[(int)nonNaNIndices[i]];
                m = m / nonNaNIndices.Count;
                double dev;
                for(int i=0; i<nonNaNIndices.Count; ++i) {
                    dev = tData[(int)nonNaNIndices[i]] - m;
                    v += dev * dev;
                    c4 += System.Math.Pow(dev, 4.0);
                }
            } else if(data is DFIntColumn) {
                DFIntColumn tData = (DFIntColumn)data;
                double m = 0.0;
                for(int i=0; i<nonNaNIndices.Count; ++i)
                    m += tData[(int)nonNaNIndices[i]];
                m = m / nonNaNIndices.Count;
                double dev;
                for(int i=0; i<nonNaNIndices.Count; ++i) {
                    dev = tData[(int)nonNaNIndices[i]] - m;
                    v += dev * dev;
                    c4 += System.Math.Pow(dev, 4.0);
                }
            } else {
                double m = 0.0;
                try {
                    for(int i=0; i<nonNaNIndices.Count; ++i)
                        m += NMathFunctions.ConvertToDouble(data[(int)nonNaNIndices[i]]);
                    m = m / nonNaNIndices.Count;
                } catch(System.FormatException formatException) {
                    throw new StatsFunctions.NMathFormatConvertException("NaNKurtosis", DOUBLE, formatException);
                }
                double dev;
                for(int i=0; i<nonNaNIndices.Count; ++i) {
                    try {
                        dev = NMathFunctions.ConvertToDouble(data[(int)nonNaNIndices[i]]) - m;
                    } catch(System.FormatException formatException) {
                        throw new StatsFunctions.NMathFormatConvertException("NaNKurtosis", DOUBLE, formatException);
                    }
                    v += dev * dev;
                    c4 += System.Math.Pow(dev, 4.0);
                }
            }
            // The divisors use the count of present values.
            double var;
            if(type==BiasType.Biased)
                var = v / nonNaNIndices.Count;
            else
                var = v / (nonNaNIndices.Count - 1);

            double beta = c4 / (var*var);
            double n = nonNaNIndices.Count;
            double statistic;
            if(type == BiasType.Unbiased) {
                double t1 = n*(n + 1.0);
                double t2 = (n - 1.0)*(n - 2.0)*(n - 3.0);
                double t3 = 3.0*(n - 1.0)*(n - 1.0)/((n - 2.0)*(n - 3.0));
                statistic = (t1/t2)*beta - t3;
            } else {
                statistic = beta/n - 3;
            }
            return statistic;
        }


        //-------------------- MaxAbsIndex --------------------

        /// <summary>
        /// <para>Returns the index of the element of <c>data</c> having the maximum absolute value.</para>
        /// </summary>
        /// <param name="data">
        /// <para>An array of double precision values supplying the data.</para>
        /// </param>
        /// <preliminary/>
        public static int MaxAbsIndex(double[] data) {
            // Starting below any absolute value means the first element is always taken. An empty
            // array returns -1.
            double runningMax = double.MinValue;
            int runningMaxIndex = -1;
            double x;
            for(int i=0; i<data.Length; ++i) {
                x = System.Math.Abs(data[i]);
                // The strict comparison keeps the earliest index when values tie. A NaN never
                // compares greater, so it is never chosen.
                if(x > runningMax) {
                    runningMaxIndex = i;
                    runningMax = x;
                }
            }
            return runningMaxIndex;
        }

        /// <summary>
        /// <para>Returns the index of the element of <c>data</c> having the maximum absolute value.</para>
        /// </summary>
        /// <param name="data">
        /// <para>An array of integer values supplying the data.</para>
        /// </param>
        /// <preliminary/>
        public static int MaxAbsIndex(int[] data) {
            // Starting at int.MinValue means the first element is always taken. Math.Abs throws
            // OverflowException for int.MinValue.
            int runningMax = int.MinValue;
            int runningMaxIndex = -1;
            int x;
            for(int i=0; i<data.Length; ++i) {
                x = System.Math.Abs(data[i]);
                // The strict comparison keeps the earliest index when values tie.
                if(x > runningMax) {
                    runningMaxIndex = i;
                    runningMax = x;
                }
            }
            return runningMaxIndex;
        }

        /// <summary>
        /// <para>Returns the index of the element of <c>data</c> having the maximum absolute value.</para>
        /// </summary>
        /// <param name="data">
        /// <para>The <see cref="IDFColumn"/> base class of the <see cref="DFNumericColumn"/> or <see cref="DFIntColumn"/> supplying the data.</para>
        /// </param>
        /// <preliminary/>
        public static int MaxAbsIndex(IDFColumn data) {
            // The result stays -1 when the column is empty.
            int runningMaxIndex = -1;
            if(data is DFNumericColumn) {
                DFNumericColumn tData = (DFNumericColumn)data;
                double runningMax = double.MinValue;
                double x;
                for(int i=0; i<tData.Count; ++i) {
                    x = System.Math.Abs(tData[i]);
                    if(x > runningMax) {
                        runningMaxIndex = i;
                        runningMax = x;
                    }
                }
            } else if(data is DFIntColumn) {
                DFIntColumn tData = (DFIntColumn)data;
                int runningMax = int.MinValue;
                int x;
                for(int i=0; i<tData.Count; ++i) {
                    x = System.Math.Abs(tData[i]);
                    if(x > runningMax) {
                        runningMaxIndex = i;
                        runningMax = x;
                    }
                }
            } else {
                double runningMax = double.MinValue;
                double x;
                try {
                    for(int i=0; i<data.Count; ++i) {
                        // Each element is converted before its absolute value is taken. A failure
                        // aborts the whole search.
                        x = NMathFunctions.ConvertToDouble(data[i]);
                        x = System.Math.Abs(x);
                        if(x > runningMax) {
                            runningMaxIndex = i;
                            runningMax = x;
                        }
                    }
                } catch(System.FormatException formatException) {
                    throw new StatsFunctions.NMathFormatConvertException("MaxAbsIndex", DOUBLE, formatException);
                }
            }
            return runningMaxIndex;
        }

        //-------------------- NaNMaxAbsIndex --------------------

        /// <summary>
        /// <para>Returns the index of the element of <c>data</c> having the maximum absolute value.</para>
        /// </summary>
        /// <param name="data">
        /// <para>A vector of double precision values supplying the data.</para>
        /// </param>
        /// <preliminary/>
        public static int NaNMaxAbsIndex(DoubleVector data) {
            // NaN entries are skipped. If every entry is NaN, or the vector is empty, the result
            // is -1.
            double runningMax = double.MinValue;
            int runningMaxIndex = -1;
            double x;
            for(int i=0; i<data.Length; ++i) {
                if(!Double.IsNaN(data[i])) {
                    x = System.Math.Abs(data[i]);
                    // The strict comparison keeps the earliest index when values tie.
                    if(x > runningMax) {
                        runningMaxIndex = i;
                        runningMax = x;
                    }
                }
            }
            return runningMaxIndex;
        }

        /// <summary>
        /// <para>Returns the index of the element of <c>data</c> having the maximum absolute value.</para>
        /// </summary>
        /// <param name="data">
        /// <para>An array of double precision values supplying the data.</para>
        /// </param>
        /// <preliminary/>
        public static int NaNMaxAbsIndex(double[] data) {
            // NaN entries are skipped. If every entry is NaN, or the array is empty, the result is
            // -1.
            double runningMax = double.MinValue;
            int runningMaxIndex = -1;
            double x;
            for(int i=0; i<data.Length; ++i) {
                if(!Double.IsNaN(data[i])) {
                    x = System.Math.Abs(data[i]);
                    if(x > runningMax) {
                        runningMaxIndex = i;
                        runningMax = x;
                    }
                }
            }
            return runningMaxIndex;
        }

        /// <summary>
        /// <para>Returns the index of the element of <c>data</c> having the maximum absolute value.</para>
        /// </summary>
        /// <param name="data">
        /// <para>The <see cref="IDFColumn"/> base class of the <see cref="DFNumericColumn"/> or <see cref="DFIntColumn"/> supplying the data.</para>
        /// </param>
        /// <preliminary/>
        public static int NaNMaxAbsIndex(IDFColumn data) {
            // Missing rows are skipped. If every row is missing, the result is -1.
            int runningMaxIndex = -1;
            if(data is DFNumericColumn) {
                DFNumericColumn tData = (DFNumericColumn)data;
                double runningMax = double.MinValue;
                double x;
                for(int i=0; i<tData.Count; ++i) {
                    if(!tData.IsMissing(i)) {
                        x = System.Math.Abs(tData[i]);
                        if(x > runningMax) {
                            runningMaxIndex = i;
                            runningMax = x;
                        }
                    }
                }
            } else if(data is DFIntColumn) {
                DFIntColumn tData = (DFIntColumn)data;
                int runningMax = int.MinValue;
                int x;
                for(int i=0; i<tData.Count; ++i) {
                    if(!tData.IsMissing(i)) {
                        x = System.Math.Abs(tData[i]);
                        if(x > runningMax) {
                            runningMaxIndex = i;
                            runningMax = x;
                        }
                    }
                }
            } else {
                double runningMax = double.MinValue;
                double x;
                try {
                    for(int i=0; i<data.Count; ++i) {
                        if(!data.IsMissing(i)) {
                            x = NMathFunctions.ConvertToDouble(data[i]);
                            x = System.Math.Abs(x);
                            if(x > runningMax) {
                                runningMaxIndex = i;
                                runningMax = x;
                            }
                        }
                    }
                } catch(System.FormatException formatException) {
                    throw new StatsFunctions.NMathFormatConvertException("NaNMaxAbsIndex", DOUBLE, formatException);
                }
            }
            return runningMaxIndex;
        }

        //-------------------- MaxAbsValue --------------------

        /// <summary>
        /// <para>Returns the absolute value of the maximum element of <c>data</c>.</para>
        /// </summary>
        /// <param name="data">
        /// <para>An array of double precision values supplying the data.</para>
        /// </param>
        /// <preliminary/>
        public static double MaxAbsValue(double[] data) {
            if(data.Length < 1)
                throw new InvalidArgumentException("Data must have at least one element.");
            // The search is seeded with element 0, so the loop starts at 1.
            double runningMax = System.Math.Abs(data[0]);
            double x;
            for(int i = 1; i < data.Length; i++) {
                x = System.Math.Abs(data[i]);
                // A NaN never compares greater, so later NaNs are ignored, but a NaN in element 0
                // is returned as is.
                if(x > runningMax)
                    runningMax = x;
            }
            return runningMax;
        }

        /// <summary>
        /// <para>Returns the absolute value of the maximum element of <c>data</c>.</para>
        /// </summary>
        /// <param name="data">
        /// <para>An array of integer values supplying the data.</para>
        /// </param>
        /// <preliminary/>
        public static double MaxAbsValue(int[] data) {
            if(data.Length < 1)
                throw new InvalidArgumentException("Data must have at least one element.");
            // Math.Abs throws OverflowException for int.MinValue.
            int runningMax = System.Math.Abs(data[0]);
            int x;
            for(int i = 1; i < data.Length; i++) {
                x = System.Math.Abs(data[i]);
                if(x > runningMax)
                    runningMax = x;
            }
            return runningMax;
        }

        /// <summary>
        /// <para>Returns the absolute value of the maximum element of <c>data</c>.</para>
        /// </summary>
        /// <param name="data">
        /// <para>The <see cref="IDFColumn"/> base class of the <see cref="DFNumericColumn"/> or <see cref="DFIntColumn"/> supplying the data.</para>
        /// </param>
        /// <preliminary/>
        public static double MaxAbsValue(IDFColumn data) {
            if(data.Count < 1)
                throw new InvalidArgumentException("Data must have at least one element.");
            // Each branch seeds the maximum with element 0 and scans the rest.
            double runningMax;
            if(data is DFNumericColumn) {
                DFNumericColumn tData = (DFNumericColumn)data;
                runningMax = System.Math.Abs(tData[0]);
                double x;
                for(int i=1; i < tData.Count; ++i) {
                    x = System.Math.Abs(tData[i]);
                    if(x > runningMax)
                        runningMax = x;
                }
            } else if(data is DFIntColumn) {
                DFIntColumn tData = (DFIntColumn)data;
                // The int branch tracks its maximum as an int and widens it to double only at the
                // end.
                int runningMaxInt = System.Math.Abs(tData[0]);
                int x;
                for(int i=1; i < tData.Count; i++) {
                    x = System.Math.Abs(tData[i]);
                    if(x > runningMaxInt)
                        runningMaxInt = x;
                }
                runningMax = runningMaxInt;
            } else {
                try {
                    // A conversion failure in the seed or in the loop is reported as a MaxAbsValue
                    // failure.
                    runningMax = System.Math.Abs(NMathFunctions.ConvertToDouble(data[0]));
                    double x;
                    for(int i = 1; i < data.Count; ++i) {
                        x = System.Math.Abs(NMathFunctions.ConvertToDouble(data[i]));
                        if(x > runningMax)
                            runningMax = x;
                    }
                } catch(System.FormatException formatException) {
                    throw new StatsFunctions.NMathFormatConvertException("MaxAbsValue", DOUBLE, formatException);
                }
            }
            return runningMax;
        }

        //-------------------- NaNMaxAbsValue --------------------

        /// <summary>
        /// <para>Returns the absolute value of the maximum element of <c>data</c>.</para>
        /// </summary>
        /// <param name="data">
        /// <para>A vector of double precision values supplying the data.</para>
        /// </param>
        /// <preliminary/>
        public static double NaNMaxAbsValue(DoubleVector data) {
            if(data.Length < 1)
                throw new InvalidArgumentException("Data must have at least one element.");
            // The seed may be NaN when element 0 is NaN.
            double runningMax = System.Math.Abs(data[0]);
            double x;
            for(int i = 1; i < data.Length; i++) {
                x = System.Math.Abs(data[i]);
                if(!Double.IsNaN(x)) {
                    // A NaN seed is replaced by the first non-NaN value. If every value is NaN,
                    // the result is NaN.
                    if(Double.IsNaN(runningMax) || x > runningMax) {
                        runningMax = x;
                    }
                }
            }
            return runningMax;
        }
    }
}
