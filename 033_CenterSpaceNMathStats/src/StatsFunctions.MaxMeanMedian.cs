using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Stats
{
    /// <summary>
    /// <para>
    ///   <see cref="CenterSpace.NMath.Stats.StatsFunctions"/> contains static methods
    ///   performing vector statistical operations.  
    /// </para>
    /// <para>
    ///   For complete documentation of all methods in this class, use pdf documentation.
    /// </para>
    /// </summary>
    public partial class StatsFunctions : NMathFunctions
    {

        #region MaxAbsValue

        /// <summary>
        /// Returns the maximum absolute element value of the argument array, ignoring all NaN elements.
        /// </summary>
        /// <param name="data">An array of double-precision floating-point numbers.</param>
        /// <exception cref="CenterSpace.NMath.Core.InvalidArgumentException">
        ///   <paramref name="data"/> must have at least one element.
        /// </exception>
        /// <remarks>Ignores elements with the value <see cref="CenterSpace.NMath.Core.NMathConstants.NaN">NaN</see>.
        ///    Returns <see cref="CenterSpace.NMath.Core.NMathConstants.NaN">NaN</see> if
        ///    all elements are <see cref="CenterSpace.NMath.Core.NMathConstants.NaN"/>.
        /// </remarks>
        public static double NaNMaxAbsValue( double [] data )
        {
            if ( data.Length < 1 )
            {
                throw new InvalidArgumentException( "Data must have at least one element." );
            }

            // The seed may be NaN when data[0] is NaN. The first non-NaN element later replaces it
            // through the IsNaN(maxValue) test, so a leading NaN does not stick. If every element
            // is NaN, the result is NaN.
            double maxValue = Math.Abs( data[0] );

            // The loop starts at 1 because element 0 is already the seed.
            for ( int i = 1 ; i < data.Length ; i++ )
            {
                double val = Math.Abs( data[i] );
                if ( !Double.IsNaN( val ) )
                {
                    // The IsNaN(maxValue) test lets the first real value displace a NaN seed. NaN
                    // compares false with everything, so "val > maxValue" alone would never
                    // succeed against it.
                    if ( Double.IsNaN( maxValue ) || val > maxValue )
                    {
                        maxValue = val;
                    }
                }
            }

            return maxValue;
        }

        /// <summary>
        /// Returns the maximum absolute element value of the argument data frame column, ignoring all missing values.
        /// </summary>
        /// <param name="data">An <see cref="CenterSpace.NMath.Stats.IDFColumn"/>.</param>
        /// <exception cref="CenterSpace.NMath.Core.InvalidArgumentException">
        ///   <paramref name="data"/> must have at least one element.
        /// </exception>
        /// <remarks>The data frame column is cast to <see cref="CenterSpace.NMath.Stats.DFNumericColumn"/> or
        ///   <see cref="CenterSpace.NMath.Stats.DFIntColumn"/>, if it not of type <see cref="CenterSpace.NMath.Stats.DFNumericColumn"/>
        ///   or <see cref="CenterSpace.NMath.Stats.DFIntColumn"/>
        ///   all of the column values are converted to <c>double</c> data using <c>System.Convert.ToDouble()</c>.
        ///    Returns <see cref="CenterSpace.NMath.Core.NMathConstants.NaN">NaN</see> if
        ///    all elements are missing.
        /// </remarks>
        public static double NaNMaxAbsValue( IDFColumn data)
        {
            double t;
            if ( data.Count < 1 )
            {
                throw new InvalidArgumentException( "Data must have at least one element." );
            }

            // Starting at NaN means that a column with every entry missing returns NaN rather than
            // a number.
            double maxValue = Double.NaN;

            if (data is DFNumericColumn)
            {
                DFNumericColumn temp = (DFNumericColumn)data;
                for ( int i = 0; i < temp.Count; i++ )
                {
                    if (!temp.IsMissing(i))
                    {
                        t = Math.Abs(temp[i]);
                        // The first non-missing value always replaces the NaN seed. After that,
                        // only strictly larger values replace it.
                        if (Double.IsNaN(maxValue) || t > maxValue)
                        {
                            maxValue = t;
                        }
                    }
                }
            }
            else if (data is DFIntColumn)
            {
                DFIntColumn temp = (DFIntColumn)data;
                for ( int i = 0; i < temp.Count; i++ )
                {
                    if (!temp.IsMissing(i))
                    {
                        // The int is widened to double before Math.Abs, so the result is compared
                        // on the same scale as the numeric branch.
                        t = Math.Abs(temp[i]);
                        if (Double.IsNaN(maxValue) || t > maxValue)
                        {
                            maxValue = t;
                        }
                    }
                }
            }
            else
            {
                // We do not have the specific data frame column type, so use the user specified
                // conversion function to convert the data to double precision floats.

                try
                {
                    for (int i = 0; i < data.Count; i++)
                    {
                        if (!data.IsMissing(i))
                        {
                            // ConvertToDouble can throw FormatException, which the catch below
                            // turns into an NMathFormatConvertException naming this method.
                            t = Math.Abs(ConvertToDouble(data[i]));
                            if (Double.IsNaN(maxValue) || t > maxValue)
                            {
                                maxValue = t;
                            }
                        }
                    }
                }
                catch (System.FormatException fe)
                {
                    throw new NMathFormatConvertException("NaNMaxAbsValue", DOUBLE, fe);
                }
            }

            return maxValue;
        }

        #endregion

        #region MaxAbsIndex

        /// <summary>
        /// Returns the index of the element of <paramref name="data"/> with the maximum value. Returns -1 if all elements of <paramref name="data"/> are NaNs.
        /// </summary>
        /// <param name="data">An array of double-precision floating-point numbers.</param>
        /// <remarks>If more than one element has the maximum value, the index of the first is returned.
        /// </remarks>
        /// <seealso cref="M:CenterSpace.NMath.Stats.StatsFunctions.NaNMaxIndex(System.Double[])"/>
        public static int MaxIndex( double [] data )
        {
            // Double.MinValue is the seed, and an element must be strictly greater to be taken.
            // Ties therefore keep the first index, and a NaN element is never selected because NaN
            // > x is false. An empty array returns -1.
            double maxValue = Double.MinValue;
            int maxIndex = -1;
            for (int i = 0; i < data.Length; i++ )
            {
                double val = data[i];
                // Strict ">" keeps the earliest index among equal maxima. For example, {3, 7, 7}
                // returns 1.
                if ( val > maxValue )
                {
                    maxIndex = i;
                    maxValue = val;
                }
            }
            return maxIndex;
        }

        /// <summary>
        /// Returns the index of the element of <paramref name="data"/> with the maximum value.
        /// </summary>
        /// <param name="data">An array of integers.</param>
        /// <returns>The index of the largest value. If more than one element has the maximum value, 
        ///  the index of the first is returned. Returns -1 if <paramref name="data"/> is empty.
        /// </returns>
        public static int MaxIndex( int [] data )
        {
            // Int32.MinValue is the seed, and ">" is strict. An empty array returns -1.
            int maxValue = Int32.MinValue;
            int maxIndex = -1;

            for (int i = 0; i < data.Length; i++ )   
            {
                int val = data[i];
                if ( val > maxValue )
                {
                    maxIndex = i;
                    maxValue = val;
                }
            }
            return maxIndex;
        }

        /// <summary>
        /// Returns the index of the maximum element value of the argument data frame
        /// column.
        /// </summary>
        /// <param name="data">An <see cref="CenterSpace.NMath.Stats.IDFColumn"/>.</param>
        /// <remarks>The data frame column is cast to <see cref="CenterSpace.NMath.Stats.DFNumericColumn"/> or
        ///   <see cref="CenterSpace.NMath.Stats.DFIntColumn"/>, if it not of type <see cref="CenterSpace.NMath.Stats.DFNumericColumn"/>
        ///   or <see cref="CenterSpace.NMath.Stats.DFIntColumn"/>
        ///   all of the column values are converted to <c>double</c> data using <c>System.Convert.ToDouble()</c>.
        /// </remarks>
        public static int MaxIndex(IDFColumn data)
        {
            // -1 remains the result when the column is empty.
            int maxIndex = -1;
            if (data is DFNumericColumn)
            {
                DFNumericColumn temp = (DFNumericColumn)data;
                // Each branch keeps its own seed typed to match the column, so int columns are
                // compared as ints.
                double maxValue = Double.MinValue;
                for (int i = 0; i < temp.Count; i++)
                {
                    double val = temp[i];
                    if (val > maxValue)
                    {
                        maxIndex = i;
                        maxValue = val;
                    }
                }
            }
            else if (data is DFIntColumn)
            {
                DFIntColumn temp = (DFIntColumn)data;
                int maxValue = Int32.MinValue;
                for (int i = 0; i < temp.Count; i++)
                {
                    int val = temp[i];
                    if (val > maxValue)
                    {
                        maxIndex = i;
                        maxValue = val;
                    }
                }
            }
            else
            {

                // We do not have the specific data frame column type, so use the user specified
                // conversion function to convert the data to double precision floats.

                double maxValue = Double.MinValue;
                double val;
                for (int i = 0; i < data.Count; i++)
                {
                    try
                    {
                        // The conversion is wrapped per element, so the FormatException is
                        // rethrown before any comparison with the failed value.
                        val = ConvertToDouble(data[i]);
                    }
                    catch (System.FormatException fe)
                    {
                        // The rethrown exception carries the label "MaxAbsIndex" rather than the
                        // method name.
                        throw new NMathFormatConvertException("MaxAbsIndex", DOUBLE, fe);
                    }
                    if (val > maxValue)
                    {
                        maxIndex = i;
                        maxValue = val;
                    }
                }
            }
            return maxIndex;
        }

        #endregion

        /// <summary>
        /// Returns the index of the element of <paramref name="data"/> with the maximum value.
        /// </summary>
        /// <param name="data">An array of double-precision floating-point numbers.</param>
        /// <remarks>
        /// Ignores elements with the value <see cref="CenterSpace.NMath.Core.NMathConstants.NaN">NaN</see>.
        /// Returns -1 if all elements of
        /// <paramref name="data"/> are <see cref="CenterSpace.NMath.Core.NMathConstants.NaN">NaN</see>s.
        /// </remarks>
        /// <seealso cref="M:CenterSpace.NMath.Stats.StatsFunctions.MaxIndex(System.Double[])"/>
        public static int NaNMaxIndex( double [] data )
        {
            double maxValue = Double.MinValue;
            int maxIndex = -1;
            for (int i = 0; i < data.Length; i++ )
            {
                // NaN entries are skipped outright. The index returned is into the original array,
                // so positions are not shifted by the skipped entries.
                if (!Double.IsNaN( data[i] ))
                {
                    double val = data[i];
                    if ( val > maxValue )
                    {
                        maxIndex = i;
                        maxValue = val;
                    }
                }
            }
            return maxIndex;
        }

        /// <summary>
        /// Returns the index of the maximum value in the argument data frame column, ignoring all missing values.
        /// </summary>
        /// <param name="data">An <see cref="CenterSpace.NMath.Stats.IDFColumn"/>.</param>
        /// <remarks>The data frame column is cast to <see cref="CenterSpace.NMath.Stats.DFNumericColumn"/> or
        ///   <see cref="CenterSpace.NMath.Stats.DFIntColumn"/>, if it not of type <see cref="CenterSpace.NMath.Stats.DFNumericColumn"/>
        ///   or <see cref="CenterSpace.NMath.Stats.DFIntColumn"/>
        ///   all of the column values are converted to <c>double</c> data using <c>System.Convert.ToDouble()</c>.
        /// </remarks>
        public static int NaNMaxIndex(IDFColumn data)
        {
            int maxIndex = -1;
            // One double seed is shared by all branches, so int entries are compared after
            // widening to double.
            double maxValue = Double.MinValue;
            double t;

            if (data is DFNumericColumn)
            {
                DFNumericColumn temp = (DFNumericColumn)data;
                for (int i = 0; i < temp.Count; i++)
                {
                    if (!temp.IsMissing(i))
                    {
                        // Missing entries are skipped. Ties keep the first non-missing index, and
                        // if every entry is missing the result is -1.
                        if (temp[i] > maxValue)
                        {
                            maxIndex = i;
                            maxValue = temp[i];
                        }
                    }
                }
            }
            else if (data is DFIntColumn)
            {
                DFIntColumn temp = (DFIntColumn)data;
                for (int i = 0; i < temp.Count; i++)
                {
                    if (!temp.IsMissing(i))
                    {
                        if (temp[i] > maxValue)
                        {
                            maxIndex = i;
                            maxValue = temp[i];
                        }
                    }
                }
            }
            else
            {
                // We do not have the specific data frame column type, so use the user specified
                // conversion function to convert the data to double precision floats.

                try
                {
                    for (int i = 0; i < data.Count; i++)
                    {
                        if (!data.IsMissing(i))
                        {
                            // Only non-missing entries are converted, so a missing entry never
                            // reaches ConvertToDouble.
                            t = ConvertToDouble(data[i]);
                            if (t > maxValue)
                            {
                                maxIndex = i;
                                maxValue = t;
                            }
                        }
                    }
                }
                catch (System.FormatException fe)
                {
                    throw new NMathFormatConvertException("NaNMaxIndex", DOUBLE, fe);
                }
            }
            return maxIndex;
        }

        #region MaxValue

        /// <summary>
        /// Returns the maximum element value of the argument array.
        /// </summary>
        /// <param name="data">An array of double-precision floating-point numbers.</param>
        /// <exception cref="CenterSpace.NMath.Core.InvalidArgumentException">
        ///   <paramref name="data"/> must have at least one element.
        /// </exception>
        public static double MaxValue( double [] data )
        {
            // An empty array is rejected before data[0] is read as the seed.
            if ( data.Length < 1 )   
            {
                throw new InvalidArgumentException( "Data must have at least one element." );
            }

            // The seed is element 0, and only strictly greater values replace it. Any NaN elements
            // are passed over by ">", but a NaN at index 0 stays as the result.
            double maxValue = data[0];
            for (int i = 1; i < data.Length; i++ )
            {
                double val = data[i];
                if ( val > maxValue )
                {
                    maxValue = val;
                }
            }

            return maxValue;
        }

        /// <summary>
        /// Returns the maximum element value of the argument array.
        /// </summary>
        /// <param name="data">An array of integers.</param>
        /// <exception cref="CenterSpace.NMath.Core.InvalidArgumentException">
        ///   <paramref name="data"/> must have at least one element.
        /// </exception>
        public static double MaxValue( int [] data )
        {
            if ( data.Length < 1 )   
            {
                throw new InvalidArgumentException( "Data must have at least one element." );
            }

            // The comparison runs in int, and the result is widened to double on return.
            int maxValue = data[0];
            for (int i = 1; i < data.Length; i++ )
            {
                int val = data[i];
                if ( val > maxValue )
                {
                    maxValue = val;
                }
            }

            return maxValue;
        }

        /// <summary>
        /// Returns the maximum element value of the argument data frame column.
        /// </summary>
        /// <param name="data">An <see cref="CenterSpace.NMath.Stats.IDFColumn"/>.</param>
        /// <exception cref="CenterSpace.NMath.Core.InvalidArgumentException">
        ///   <paramref name="data"/> must have at least one element.
        /// </exception>
        /// <remarks>The data frame column is cast to <see cref="CenterSpace.NMath.Stats.DFNumericColumn"/> or
        ///   <see cref="CenterSpace.NMath.Stats.DFIntColumn"/>, if it not of type <see cref="CenterSpace.NMath.Stats.DFNumericColumn"/>
        ///   or <see cref="CenterSpace.NMath.Stats.DFIntColumn"/>
        ///   all of the column values are converted to <c>double</c> data using <c>System.Convert.ToDouble()</c>.
        /// </remarks>
        public static double MaxValue(IDFColumn data)
        {
            double maxValue;
            // The count check must come before temp[0] or data[0] is read as the seed in each
            // branch.
            if ( data.Count < 1 )
            {
                throw new InvalidArgumentException( "Data must have at least one element." );
            }

            if (data is DFNumericColumn)
            {
                DFNumericColumn temp = (DFNumericColumn)data;
                maxValue = temp[0];
                for (int i = 1; i < temp.Count; i++)
                {
                    if (temp[i] > maxValue)
                    {
                        maxValue = temp[i];
                    }
                }
            }
            else if (data is DFIntColumn)
            {
                DFIntColumn temp = (DFIntColumn)data;
                maxValue = temp[0];
                for (int i = 1; i < temp.Count; i++)
                {
                    if (temp[i] > maxValue)
                    {
                        maxValue = temp[i];

                    }
                }
            }
            else
            {
                // We do not have the specific data frame column type, so use the user specified
                // conversion function to convert the data to double precision floats.
                try 
                {
                    // Every entry, including missing ones, is converted here. The first failing
                    // conversion ends the whole method through the catch.
                    maxValue = ConvertToDouble(data[0]); 
                    for (int i = 1; i < data.Count; i++)
                    {
                        double val = ConvertToDouble(data[i]);
                        if (val > maxValue)
                        {
                            maxValue = val;
                        }
                    }
                }
                catch (System.FormatException fe)
                {
                    throw new NMathFormatConvertException("MaxValue", DOUBLE, fe);
                }
            }

            return maxValue;
        }
        #endregion

        #region NaNMaxValue

        /// <summary>
        /// Returns the maximum element value of the argument array, ignoring all NaN elements.
        /// </summary>
        /// <param name="data">An array of double-precision floating-point numbers.</param>
        /// <exception cref="CenterSpace.NMath.Core.InvalidArgumentException">
        ///   <paramref name="data"/> must have at least one element.
        /// </exception>
        /// <remarks>Ignores elements with the value <see cref="CenterSpace.NMath.Core.NMathConstants.NaN">NaN</see>.
        ///    Returns <see cref="CenterSpace.NMath.Core.NMathConstants.NaN">NaN</see> if
        ///    all elements are <see cref="CenterSpace.NMath.Core.NMathConstants.NaN"/>.
        /// </remarks>
        public static double NaNMaxValue( double [] data )
        {
            if ( data.Length < 1 )
            {
                throw new InvalidArgumentException( "Data must have at least one element." );
            }

            // As in NaNMaxAbsValue, a NaN seed at index 0 is replaced by the first non-NaN element
            // through the IsNaN(maxValue) test.
            double maxValue = data[0];
            for ( int i = 1; i < data.Length; i++ )
            {
                double val = data[i];
                if ( !Double.IsNaN( val ) )
                {
                    if ( Double.IsNaN( maxValue ) || val > maxValue )
                    {
                        maxValue = val;
                    }
                }
            }
            return maxValue;
        }

        /// <summary>
        /// Returns the maximum element value of the argument data frame column, ignoring all missing values.
        /// </summary>
        /// <param name="data">An <see cref="CenterSpace.NMath.Stats.IDFColumn"/>.</param>
        /// <exception cref="CenterSpace.NMath.Core.InvalidArgumentException">
        ///   <paramref name="data"/> must have at least one element.
        /// </exception>
        /// <remarks>The data frame column is cast to <see cref="CenterSpace.NMath.Stats.DFNumericColumn"/> or
        ///   <see cref="CenterSpace.NMath.Stats.DFIntColumn"/>, if it not of type <see cref="CenterSpace.NMath.Stats.DFNumericColumn"/>
        ///   or <see cref="CenterSpace.NMath.Stats.DFIntColumn"/>
        ///   all of the column values are converted to <c>double</c> data using <c>System.Convert.ToDouble()</c>.
        ///    Returns <see cref="CenterSpace.NMath.Core.NMathConstants.NaN">NaN</see> if
        ///    all elements are missing.
        /// </remarks>
        public static double NaNMaxValue(IDFColumn data)
        {
            double maxValue;
            if ( data.Count < 1 )
            {
                throw new InvalidArgumentException( "Data must have at least one element." );
            }

            if (data is DFNumericColumn)
            {
                DFNumericColumn temp = (DFNumericColumn)data;
                // A NaN seed makes an all-missing column return NaN. The emptiness check above
                // still applies first.
                maxValue = Double.NaN;
                for (int i = 0; i < temp.Count; i++)
                {
                    if (!temp.IsMissing(i))
                    {
                        if (Double.IsNaN(maxValue) || temp[i] > maxValue)
                        {
                            maxValue = temp[i];
                        }
                    }
                }
            }
            else if (data is DFIntColumn)
            {
                DFIntColumn temp = (DFIntColumn)data;
                maxValue = Double.NaN;
                for (int i = 0; i < temp.Count; i++)
                {
                    if (!temp.IsMissing(i))
                    {
                        // The int entry is widened to double for the comparison and the
                        // assignment.
                        if (Double.IsNaN(maxValue) || temp[i] > maxValue)
                        {
                            maxValue = temp[i];
                        }
                    }
                }
            }
            else
            {
                // We do not have the specific data frame column type, so use the user specified
                // conversion function to convert the data to double precision floats.
                maxValue = Double.NaN;
                try
                {
                    for (int i = 0; i < data.Count; i++)
                    {
                        if (!data.IsMissing(i))
                        {
                            double val = ConvertToDouble(data[i]);
                            if (Double.IsNaN(maxValue) || val > maxValue)
                            {
                                maxValue = val;
                            }
                        }
                    }
                }
                catch (System.FormatException fe)
                {
                    throw new NMathFormatConvertException("NaNMaxValue", DOUBLE, fe);
                }
            }
            return maxValue;
        }
        #endregion
        // END MAXVALUE

        #region Mean

        /// <summary>
        /// Calculates the arithmetic mean of the data.
        /// </summary>
        /// <param name="data">An array of double-precision floating-point numbers.</param>
        /// <remarks>No correction is performed for <see cref="CenterSpace.NMath.Core.NMathConstants.NaN">NaN</see> values.
        /// Therefore, unless <paramref name="data"/> contains no <see cref="CenterSpace.NMath.Core.NMathConstants.NaN">NaN</see>s, the result
        /// will be <see cref="CenterSpace.NMath.Core.NMathConstants.NaN">NaN</see>.</remarks>
        public static double Mean( double [] data )
        {
            double sum = 0;
            for ( int i = 0; i < data.Length; i++ )
            {
                sum += data[i];
            }
            // An empty array gives 0 / 0, which is NaN, because the division is done in double.
            return sum / data.Length;
        }

        /// <summary>
        /// Calculates the arithmetic mean of the data.
        /// </summary>
        /// <param name="data">An array of integers.</param>
        public static double Mean( int [] data )
        {
            double sum = 0;
            for ( int i = 0; i < data.Length; i++ )
            {
                // Summing into a double avoids int overflow in the accumulator for this overload.
                sum += data[i];
            }
            return sum / data.Length;
        }

        /// <summary>
        /// Calculates the arithmetic mean of the column data.
        /// </summary>
        /// <param name="data">An <see cref="CenterSpace.NMath.Stats.IDFColumn"/>.</param>
        /// <remarks>The data frame column is cast to <see cref="CenterSpace.NMath.Stats.DFNumericColumn"/> or
        ///   <see cref="CenterSpace.NMath.Stats.DFIntColumn"/>, if it not of type <see cref="CenterSpace.NMath.Stats.DFNumericColumn"/>
        ///   or <see cref="CenterSpace.NMath.Stats.DFIntColumn"/>
        ///   all of the column values are converted to <c>double</c> data using <c>System.Convert.ToDouble()</c>.
        ///   No correction is performed for missing values.
        /// </remarks>
        public static double Mean(IDFColumn data)
        {
            double sum = 0;
            if (data is DFNumericColumn)
            {
                DFNumericColumn temp = (DFNumericColumn)data;
                for (int i = 0; i < temp.Count; i++)
                {
                    sum += temp[i];
                }
            }
            else if (data is DFIntColumn)
            {
                DFIntColumn temp = (DFIntColumn)data;
                // Int entries are summed in a double accumulator here, so the total cannot wrap.
                double sum2 = 0;
                for (int i = 0; i < temp.Count; i++)
                {
                    sum2 += temp[i];
                }
                sum = sum2;
            }
            else
            {
                // We do not have the specific data frame column type, so use the user specified
                // conversion function to convert the data to double precision floats.
                try
                {
                    for (int i = 0; i < data.Count; i++)
                    {
                        sum += System.Convert.ToDouble(data[i]);                        
                    }
                }
                catch (System.FormatException fe)
                {
                    throw new NMathFormatConvertException("Mean", DOUBLE, fe);
                }
            }
            // The divisor is the full Count, missing entries included. An empty column gives NaN
            // through double division.
            return sum / data.Count;
        }
        #endregion

        #region NaNMean

        /// <summary>
        /// Calculates the arithmetic mean of the data, excluding the <see cref="CenterSpace.NMath.Core.NMathConstants.NaN">NaN</see> values.
        /// </summary>
        /// <param name="data">An array of double-precision floating-point numbers.</param>
        /// <remarks>Ignores elements with the value <see cref="CenterSpace.NMath.Core.NMathConstants.NaN">NaN</see> in summation and as
        /// the divisor in the result.</remarks>
        /// <exception cref="CenterSpace.NMath.Core.InvalidArgumentException">
        ///   <paramref name="data"/> must contain at least one non-NaN value.
        /// </exception>
        public static double NaNMean( double [] data )
        {
            double sum = 0;
            int n = 0;
            for ( int i = 0; i < data.Length; i++ )
            {
                if ( !Double.IsNaN( data[i] ) )
                {
                    n++;
                    sum += data[i];
                }
            }
            // The check comes after the loop because only the non-NaN count matters. An array of
            // only NaN values throws even though it is non-empty.
            if ( n == 0 )
            {
                throw new InvalidArgumentException(
                    "Must have at least one non-NaN in the data." );
            }
            // For example, {2, NaN, 4} gives n = 2 and sum = 6, so the result is 3.
            return sum / n;
        }

        /// <summary>
        /// Calculates the arithmetic mean of the column data, ignoring all missing values.
        /// </summary>
        /// <param name="data">An <see cref="CenterSpace.NMath.Stats.IDFColumn"/>.</param>
        /// <remarks>The data frame column is cast to <see cref="CenterSpace.NMath.Stats.DFNumericColumn"/> or
        ///   <see cref="CenterSpace.NMath.Stats.DFIntColumn"/>, if it not of type <see cref="CenterSpace.NMath.Stats.DFNumericColumn"/>
        ///   or <see cref="CenterSpace.NMath.Stats.DFIntColumn"/>
        ///   all of the column values are converted to <c>double</c> data using <c>System.Convert.ToDouble()</c>.
        ///    All missing values are ignored in summation and as
        /// the divisor in the result.
        /// </remarks>
        /// <exception cref="CenterSpace.NMath.Core.InvalidArgumentException">
        ///   <paramref name="data"/> must contain at least one value.
        /// </exception>
        public static double NaNMean(IDFColumn data)
        {
            double sum = 0;
            int n = 0;
            if (data is DFNumericColumn)
            {
                DFNumericColumn temp = (DFNumericColumn)data;
                for (int i = 0; i < temp.Count; i++)
                {
                    if (!temp.IsMissing(i))
                    {
                        n++;
                        sum += temp[i];
                    }
                }
            }
            else if (data is DFIntColumn)
            {
                DFIntColumn temp = (DFIntColumn)data;
                for (int i = 0; i < temp.Count; i++)
                {
                    if (!temp.IsMissing(i))
                    {
                        n++;
                        // The int entry is widened when it is added to the double sum.
                        sum += temp[i];
                    }
                }
            }
            else
            {
                // We do not have the specific data frame column type, so use the user specified
                // conversion function to convert the data to double precision floats.
                try
                {
                    for (int i = 0; i < data.Count; i++)
                    {
                        if (!data.IsMissing(i))
                        {
                            n++;
                            sum += ConvertToDouble(data[i]);
                        }
                    }
                }
                catch (System.FormatException fe)
                {
                    throw new NMathFormatConvertException("NaNMean", DOUBLE, fe);
                }
            }
            // The check is shared by all branches, so a column that is empty or entirely missing
            // throws the same exception.
            if (n == 0)
            {
                throw new InvalidArgumentException(
                    "Must have at least one value in the data.");
            }
            return sum / n;
        }
        #endregion //NaNMean

        #region GeometricMean

        /// <summary>
        /// Calculates the geometric mean of the data.
        /// </summary>
        /// <param name="data">An array of double-precision floating-point numbers.</param>
        /// <remarks>No correction is performed for <see cref="CenterSpace.NMath.Core.NMathConstants.NaN">NaN</see> values.
        /// Therefore, unless <paramref name="data"/> contains no <see cref="CenterSpace.NMath.Core.NMathConstants.NaN">NaN</see>s,
        /// the result will be <see cref="CenterSpace.NMath.Core.NMathConstants.NaN">NaN</see>.</remarks>
        /// <exception cref="CenterSpace.NMath.Core.InvalidArgumentException">
        ///   <paramref name="data"/> must have at least one element.
        /// </exception>
        public static double GeometricMean( DoubleVector data )
        {
            if ( data.Length == 0 )
            {
                throw new InvalidArgumentException(
                    "GeometricMean requires at least one value in the data.");
            }

            // This overload uses the NMath Pow and Product functions, while the array overloads
            // compute the product by hand.
            return Pow( Product( data ), 1.0 / data.Length );
        }

        /// <summary>
        /// Calculates the geometric mean of the data.
        /// </summary>
        /// <param name="data">An array of double-precision floating-point numbers.</param>
        /// <remarks>No correction is performed for <see cref="CenterSpace.NMath.Core.NMathConstants.NaN">NaN</see> values.
        /// Therefore, unless <paramref name="data"/> contains no <see cref="CenterSpace.NMath.Core.NMathConstants.NaN">NaN</see>s, the result
        /// will be <see cref="CenterSpace.NMath.Core.NMathConstants.NaN">NaN</see>.</remarks>
        /// <exception cref="CenterSpace.NMath.Core.InvalidArgumentException">
        ///   <paramref name="data"/> must have at least one element.
        /// </exception>
        public static double GeometricMean( double [] data )
        {
            if ( data.Length == 0 )
            {
                throw new InvalidArgumentException(
                    "GeometricMean requires at least one value in the data.");
            }

            // The product starts at 1 so that an element multiplies it unchanged. For {2, 8} the
            // product is 16, and 16^(1/2) gives 4.
            double product = 1;
            for ( int i = 0; i < data.Length; i++ )
            {
                product *= data[i];
            }

            // 1.0 / Length keeps the exponent fractional. Integer 1 / Length would give 0 for
            // Length > 1, so the result would be 1.
            return Math.Pow( product, 1.0 / data.Length );
        }

        /// <summary>
        /// Calculates the geometric mean of the data.
        /// </summary>
        /// <param name="data">An array of integers.</param>
        /// <exception cref="CenterSpace.NMath.Core.InvalidArgumentException">
        ///   <paramref name="data"/> must have at least one element.
        /// </exception>
        public static double GeometricMean( int [] data )
        {
            if ( data.Length == 0 )
            {
                throw new InvalidArgumentException(
                    "GeometricMean requires at least one value in the data.");
            }

            double product = 1;
            for ( int i = 0; i < data.Length; i++ )
            {
                // The product is accumulated in double, so large ints overflow to infinity rather
                // than wrapping.
                product *= data[i];
            }

            return Math.Pow( product, 1.0 / data.Length );
        }

        /// <summary>
        /// Calculates the geometric mean of the argument column.
        /// </summary>
        /// <param name="data">An <see cref="CenterSpace.NMath.Stats.IDFColumn"/>.></param>
        /// <exception cref="CenterSpace.NMath.Core.InvalidArgumentException">
        ///   <paramref name="data"/> must have at least one element.
        /// </exception>
        /// <remarks>The argument data frame column is cast to <see cref="CenterSpace.NMath.Stats.DFNumericColumn"/> or
        ///   <see cref="CenterSpace.NMath.Stats.DFIntColumn"/>, if it not of type <see cref="CenterSpace.NMath.Stats.DFNumericColumn"/>
        ///   or <see cref="CenterSpace.NMath.Stats.DFIntColumn"/>
        ///   all of the column values are converted to <c>double</c> data using <c>System.Convert.ToDouble()</c>.
        ///   Also, no correction is performed for missing values.
        ///  </remarks>
        public static double GeometricMean(IDFColumn data)
        {
            if (data.Count == 0)
            {
                throw new InvalidArgumentException(
                    "GeometricMean requires at least one value in the data.");
            }

            double product = 1;

            if (data is DFNumericColumn)
            {
                DFNumericColumn temp = (DFNumericColumn)data;
                for (int i = 0; i < temp.Count; i++)
                {
                    product *= temp[i];
                }
            }
            else if (data is DFIntColumn)
            {
                DFIntColumn temp = (DFIntColumn)data;
                for (int i = 0; i < temp.Count; i++)
                {
                    product *= temp[i];
                }
            }
            else
            {
                // We do not have the specific data frame column type, so use the user specified
                // conversion function to convert the data to double precision floats.
                try
                {
                    for (int i = 0; i < data.Count; i++)
                    {
                        product *= ConvertToDouble(data[i]);
                    }
                }
                catch (System.FormatException fe)
                {
                    throw new NMathFormatConvertException("GeometricMean", DOUBLE, fe);
                }
            }
            // The exponent uses the full Count, so missing entries count toward n here.
            return Math.Pow(product, 1.0 / data.Count);
        }

        /// <summary>
        /// Calculates the geometric mean of the data. Ignores NaN values.
        /// </summary>
        /// <remarks>Ignores elements with the value <see cref="CenterSpace.NMath.Core.NMathConstants.NaN">NaN</see> both in the product and
        /// as the divisor in the result.</remarks>
        /// <exception cref="CenterSpace.NMath.Core.InvalidArgumentException">
        ///   <paramref name="data"/> must contain at least one non-NaN element.
        /// </exception>
        public static double NaNGeometricMean( DoubleVector data )
        {
            int n = 0;
            double product = 1;
            for ( int i = 0; i < data.Length; i++ )
            {
                if ( !Double.IsNaN( data[i] ) )
                {
                    product *= data[i];
                    n += 1;
                }
            }
            // Only non-NaN entries contribute to both the product and n. For {4, NaN, 9}, the
            // product 36 is raised to 1/2, giving 6.
            if ( n == 0 )
            {
                throw new InvalidArgumentException(
                    "NaNGeometricMean requires at least one non-NaN in the data." );
            }

            return Math.Pow( product, 1.0 / n );
        }

        /// <summary>
        /// Calculates the geometric mean of the data. Ignores NaN values.
        /// </summary>
        /// <remarks>Ignores elements with the value <see cref="CenterSpace.NMath.Core.NMathConstants.NaN">NaN</see> both in the product and as the
        /// divisor in the result.</remarks>
        /// <exception cref="CenterSpace.NMath.Core.InvalidArgumentException">
        ///   <paramref name="data"/> must contain at least one non-NaN element.
        /// </exception>
        public static double NaNGeometricMean( double [] data )
        {
            int n = 0;
            double product = 1;
            for ( int i = 0; i < data.Length; i++ )
            {
                if ( !Double.IsNaN( data[i] ) )
                {
                    product *= data[i];
                    n += 1;
                }
            }
            if ( n == 0 )
            {
                throw new InvalidArgumentException(
                    "NaNGeometricMean requires at least one non-NaN in the data." );
            }

            return Math.Pow( product, 1.0 / n );
        }

        /// <summary>
        ///  Calculates the geometric mean of the data. Ignores missing values.
        /// </summary>
        /// <exception cref="CenterSpace.NMath.Core.InvalidArgumentException">
        ///   <paramref name="data"/> must contain at least one non-missing element.
        /// </exception>
        /// <remarks>The argument data frame column is cast to <see cref="CenterSpace.NMath.Stats.DFNumericColumn"/> or
        ///   <see cref="CenterSpace.NMath.Stats.DFIntColumn"/>, if it not of type <see cref="CenterSpace.NMath.Stats.DFNumericColumn"/>
        ///   or <see cref="CenterSpace.NMath.Stats.DFIntColumn"/>
        ///   all of the column values are converted to <c>double</c> data using <c>System.Convert.ToDouble()</c>.
        ///   All missing values are ignored in both the product and as the
        /// divisor in the result.</remarks>
        public static double  NaNGeometricMean(IDFColumn data)
        {
            int n = 0;
            double product = 1;

            if (data is DFNumericColumn)
            {
                DFNumericColumn temp = (DFNumericColumn)data;
                for (int i = 0; i < temp.Count; i++)
                {
                    if (!temp.IsMissing(i))
                    {
                        product *= temp[i];
                        n += 1;
                    }
                }
            }
            else if (data is DFIntColumn)
            {
                DFIntColumn temp = (DFIntColumn)data;
                for (int i = 0; i < temp.Count; i++)
                {
                    if (!temp.IsMissing(i))
                    {
                        product *= temp[i];
                        n += 1;
                    }
                }
            }
            else
            {
                // We do not have the specific data frame column type, so use the user specified
                // conversion function to convert the data to double precision floats.
                try
                {
                    for (int i = 0; i < data.Count; i++)
                    {
                        if (!data.IsMissing(i))
                        {
                            product *= ConvertToDouble(data[i]);
                            n += 1;
                        }
                    }
                }
                catch (System.FormatException fe)
                {
                    throw new NMathFormatConvertException("NaNGeometricMean", DOUBLE, fe);
                }
            }
            // The check follows the branches, so an all-missing column throws after the loops
            // finish.
            if (n == 0)
            {
                throw new InvalidArgumentException(
                    "NaNGeometricMean requires at least one value in the data.");
            }
            return Math.Pow(product, 1.0 / n);
        }
        #endregion //GeometricMean


        #region HarmonicMean

        /// <summary>
        /// Calculates the harmonic mean of the data.
        /// </summary>
        /// <param name="data">An array of double-precision floating-point numbers.</param>
        public static double HarmonicMean( DoubleVector data )
        {
            // 1.0 / data is element-wise reciprocal on the vector. For {1, 2, 4}, the reciprocals
            // sum to 1.75, so 3 / 1.75 ≈ 1.714.
            return data.Length / Sum( 1.0 / data );
        }

        /// <summary>
        /// Calculates the harmonic mean of the data.
        /// </summary>
        /// <param name="data">An array of double-precision floating-point numbers.</param>
        public static double HarmonicMean( double [] data )
        {
            double sum = 0;
            for ( int i = 0; i < data.Length; i++ )
            {
                // 1 / data[i] is double division because data[i] is double.
                sum += 1 / data[i];
            }
            return data.Length / sum;
        }

        /// <summary>
        /// Calculates the harmonic mean of the data.
        /// </summary>
        /// <param name="data">An array of integers.</param>
        public static double HarmonicMean( int [] data )
        {
            double sum = 0;
            for ( int i = 0; i < data.Length; i++ )
            {
                // 1.0 forces double division. Integer 1 / data[i] would truncate to 0 for every
                // value above 1.
                sum += 1.0 / data[i];
            }
            return data.Length / sum;
        }
        /// <summary>
        /// Calculates the harmonic mean of the column data.
        /// </summary>
        /// <param name="data">An <see cref="CenterSpace.NMath.Stats.IDFColumn"/>.></param>
        /// <remarks>The argument data frame column is cast to <see cref="CenterSpace.NMath.Stats.DFNumericColumn"/> or
        ///   <see cref="CenterSpace.NMath.Stats.DFIntColumn"/>, if it not of type <see cref="CenterSpace.NMath.Stats.DFNumericColumn"/>
        ///   or <see cref="CenterSpace.NMath.Stats.DFIntColumn"/>
        ///   all of the column values are converted to <c>double</c> data using <c>System.Convert.ToDouble()</c>.
        ///   Also, no correction is performed for missing values.
        ///  </remarks>
        public static double HarmonicMean(IDFColumn data)
        {
            double sum = 0;

            if (data is DFNumericColumn)
            {
                DFNumericColumn temp = (DFNumericColumn)data;
                for (int i = 0; i < temp.Count; i++)
                {
                    sum += 1 / temp[i];
                }
            }
            else if (data is DFIntColumn)
            {
                DFIntColumn temp = (DFIntColumn)data;
                for (int i = 0; i < temp.Count; i++)
                {
                    // The 1.0 keeps this division in double for int entries.
                    sum += 1.0 / temp[i];
                }
            }
            else
            {
                // We do not have the specific data frame column type, so use the user specified
                // conversion function to convert the data to double precision floats.
                try
                {
                    for (int i = 0; i < data.Count; i++)
                    {
                        sum += 1 / ConvertToDouble(data[i]);
                    }
                }
                catch (System.FormatException fe)
                {
                    throw new NMathFormatConvertException("HarmonicMean", DOUBLE, fe);
                }
            }

            // The divisor numerator is the full Count, so missing entries still count toward n.
            return data.Count / sum;
        }

        /// <summary>
        /// Calculates the harmonic mean of the data, ignoring NaN values.
        /// </summary>
        /// <remarks>Ignores elements with the value <see cref="CenterSpace.NMath.Core.NMathConstants.NaN">NaN</see> both in the sum and
        /// as the divisor in the result.</remarks>
        public static double NaNHarmonicMean( DoubleVector data )
        {
            double sum = 0;
            int n = 0;
            for ( int i = 0; i < data.Length; i++ )
            {
                if ( !Double.IsNaN( data[i] ) )
                {
                    sum += 1 / data[i];
                    n++;
                }
            }
            // Only non-NaN entries count toward n and the reciprocal sum. For {2, NaN, 2}, this
            // gives 2 / 1.0, which is 2.
            return n / sum;
        }

        /// <summary>
        /// Calculates the harmonic mean of the data, ignoring NaN values.
        /// </summary>
        /// <param name="data">An array of double-precision floating-point numbers.</param>
        /// <remarks>Ignores elements with the value <see cref="CenterSpace.NMath.Core.NMathConstants.NaN">NaN</see> both in the sum and
        /// as the divisor in the result.</remarks>
        public static double NaNHarmonicMean( double [] data )
        {
            double sum = 0;
            int n = 0;
            for ( int i = 0; i < data.Length; i++ )
            {
                if ( !Double.IsNaN( data[i] ) )
                {
                    sum += 1 / data[i];
                    n++;
                }
            }
            return n / sum;
        }

        /// <summary>
        /// Calculates the harmonic mean of the column data.
        /// </summary>
        /// <param name="data">An <see cref="CenterSpace.NMath.Stats.IDFColumn"/>.></param>
        /// <remarks>The argument data frame column is cast to <see cref="CenterSpace.NMath.Stats.DFNumericColumn"/> or
        ///   <see cref="CenterSpace.NMath.Stats.DFIntColumn"/>, if it not of type <see cref="CenterSpace.NMath.Stats.DFNumericColumn"/>
        ///   or <see cref="CenterSpace.NMath.Stats.DFIntColumn"/>
        ///   all of the column values are converted to <c>double</c> data using <c>System.Convert.ToDouble()</c>.
        ///   missing values are ignored in the sum and the result.
        /// </remarks>
        public static double NaNHarmonicMean(IDFColumn data)
        {
            double sum = 0;
            int n = 0;

            if (data is DFNumericColumn)
            {
                DFNumericColumn temp = (DFNumericColumn)data;
                for (int i = 0; i < temp.Count; i++)
                {
                    if (!temp.IsMissing(i))
                    {
                        sum += 1 / temp[i];
                        n++;
                    }
                }
            }
            else if (data is DFIntColumn)
            {
                DFIntColumn temp = (DFIntColumn)data;
                for (int i = 0; i < temp.Count; i++)
                {
                    if (!temp.IsMissing(i))
                    {
                        sum += 1.0 / temp[i];
                        n++;
                    }
                }
            }
            else
            {
                // We do not have the specific data frame column type, so use the user specified
                // conversion function to convert the data to double precision floats.
                try
                {
                    for (int i = 0; i < data.Count; i++)
                    {
                        if (!data.IsMissing(i))
                        {
                            sum += 1 / ConvertToDouble(data[i]);
                            n++;
                        }
                    }
                }
                catch (System.FormatException fe)
                {
                    throw new NMathFormatConvertException("NaNHarmonicMean", DOUBLE, fe);
                }
            }

            // n counts only non-missing entries and matches the terms added to sum.
            return n / sum;
        }
        #endregion //HarmonicMean

        #region WeightedMean

        /// <summary>
        /// Calculates the weighted arithmetic mean.
        /// </summary>
        /// <param name="data">An array of elements for which to compute the weighted mean.</param>
        /// <param name="weights">An array of element weights.</param>
        /// <exception cref="CenterSpace.NMath.Core.MismatchedSizeException">
        ///   <paramref name="data"/> and <paramref name="weights"/> must be of identical length.
        /// </exception>
        ///<remarks>This method computes the weighted arithmetic mean by multiplying each element of 
        /// <paramref name="data"/> by the corresponding weight in <paramref name="weights"/>. The
        /// sum of these products is divided by the sum of <paramref name="weights"/> to arrive
        /// at the weighted arithmetic mean. No correction for Nan values is performed.</remarks>
        public static double WeightedMean( DoubleVector data, DoubleVector weights )
        {
            // The lengths are compared before the loop indexes weights with data's indices.
            if ( data.Length != weights.Length )
            {
                throw new MismatchedSizeException(
                    "Weighted mean", data.Length, weights.Length);
            }
            double sum = 0;
            for ( int i = 0; i < data.Length; i++ )
            {
                sum += data[i] * weights[i];
            }
            // The divisor is the NMath Sum over weights. For data {1, 3} and weights {1, 3}, the
            // result is 10 / 4 = 2.5.
            return sum / Sum( weights );
        }

        /// <summary>
        /// Calculates the weighted arithmetic mean.
        /// </summary>
        /// <param name="data">An array of elements for which to compute the weighted mean.</param>
        /// <param name="weights">An array of element weights.</param>
        /// <exception cref="CenterSpace.NMath.Core.MismatchedSizeException">
        ///   <paramref name="data"/> and <paramref name="weights"/> must be of identical length.
        /// </exception>
        ///<remarks>This method computes the weighted arithmetic mean by multiplying each element of 
        /// <paramref name="data"/> by the corresponding weight in <paramref name="weights"/>. The
        /// sum of these products is divided by the sum of <paramref name="weights"/> to arrive
        /// at the weighted arithmetic mean. No correction for Nan values is performed.</remarks>
        public static double WeightedMean( double [] data, int [] weights )
        {
            if ( data.Length != weights.Length )
            {
                throw new MismatchedSizeException(
                    "Weighted mean", data.Length, weights.Length);
            }
            double sum = 0, weightSum = 0;
            for ( int i = 0; i < data.Length; i++ )
            {
                // The int weight is widened by the multiplication with a double.
                sum += data[i] * weights[i];
                weightSum += weights[i];
            }
            return sum / weightSum;
        }

        /// <summary>
        /// Calculates the weighted arithmetic mean.
        /// </summary>
        /// <param name="data">An array of elements for which to compute the weighted mean.</param>
        /// <param name="weights">An array of element weights.</param>
        /// <exception cref="CenterSpace.NMath.Core.MismatchedSizeException">
        ///   <paramref name="data"/> and <paramref name="weights"/> must be of identical length.
        /// </exception>
        /// <remarks>This method computes the weighted arithmetic mean by multiplying each element of 
        /// <paramref name="data"/> by the corresponding weight in <paramref name="weights"/>. The
        /// sum of these products is divided by the sum of <paramref name="weights"/> to arrive
        /// at the weighted arithmetic mean. No correction for Nan values is performed.</remarks>
        public static double  WeightedMean(int [] data, double [] weights)
        {
            if ( data.Length != weights.Length )
            {
                throw new MismatchedSizeException(
                    "Weighted mean", data.Length, weights.Length);
            }
            double sum = 0, weightSum = 0;
            for ( int i = 0; i < data.Length; i++ )
            {
                sum += data[i] * weights[i];
                weightSum += weights[i];
            }
            return sum / weightSum;
        }

        /// <summary>
        /// Calculates the weighted arithmetic mean.
        /// </summary>
        /// <param name="data">An array of elements for which to compute the weighted mean.</param>
        /// <param name="weights">An array of element weights.</param>
        /// <exception cref="CenterSpace.NMath.Core.MismatchedSizeException">
        ///   <paramref name="data"/> and <paramref name="weights"/> must be of identical length.
        /// </exception>
        /// <remarks>This method computes the weighted arithmetic mean by multiplying each element of 
        /// <paramref name="data"/> by the corresponding weight in <paramref name="weights"/>. The
        /// sum of these products is divided by the sum of <paramref name="weights"/> to arrive
        /// at the weighted arithmetic mean. No correction for Nan values is performed.</remarks>
        public static double WeightedMean( int [] data, int [] weights )
        {
            if ( data.Length != weights.Length )
            {
                throw new MismatchedSizeException(
                    "Weighted mean", data.Length, weights.Length);
            }
            double sum = 0, weightSum = 0;
            for ( int i = 0; i < data.Length; i++ )
            {
                // The product of two ints is formed in int before it is added to the double sum.
                sum += data[i] * weights[i];
                weightSum += weights[i];
            }
            return sum / weightSum;
        }

        /// <summary>
        /// Calculates the weighted arithmetic mean.
        /// </summary>
        /// <param name="data">An array of elements for which to compute the weighted mean.</param>
        /// <param name="weights">An array of element weights.</param>
        /// <exception cref="CenterSpace.NMath.Core.MismatchedSizeException">
        ///   <paramref name="data"/> and <paramref name="weights"/> must be of identical length.
        /// </exception>
        /// <remarks>This method computes the weighted arithmetic mean by multiplying each element of 
        /// <paramref name="data"/> by the corresponding weight in <paramref name="weights"/>. The
        /// sum of these products is divided by the sum of <paramref name="weights"/> to arrive
        /// at the weighted arithmetic mean. No correction for Nan values is performed.</remarks>
        public static double WeightedMean( double [] data, double [] weights)
        {
            if ( data.Length != weights.Length )
            {
                throw new MismatchedSizeException(
                    "Weighted mean", data.Length, weights.Length);
            }
            double sum = 0, weightSum = 0;
            for ( int i = 0; i < data.Length; i++ )
            {
                sum += data[i] * weights[i];
                weightSum += weights[i];
            }
            return sum / weightSum;
        }

        /// <summary>
        /// Calculates the weighted arithmetic mean.
        /// </summary>
        /// <param name="data">An <see cref="CenterSpace.NMath.Stats.IDFColumn"/>.
        ///    for which to compute the weighted mean.</param>
        /// <param name="weights">An <see cref="CenterSpace.NMath.Stats.IDFColumn"/> containing the element weights.</param>
        /// <exception cref="CenterSpace.NMath.Core.MismatchedSizeException">
        ///   <paramref name="data"/> and <paramref name="weights"/> must be of identical length.
        /// </exception>
        /// <remarks>
        ///   This method computes the weighted arithmetic mean by multiplying each element of 
        ///   the data in <paramref name="data"/> by the corresponding weight in
        ///   <paramref name="weights"/>. The sum of these products is divided by the sum of
        ///   <paramref name="weights"/> to arrive at the weighted arithmetic mean. No correction is
        ///   performed  for missing values in either argument column.
        /// </remarks>
        public static double WeightedMean(IDFColumn data, IDFColumn weights)
        {
            double sum = 0, weightSum = 0;
            // The count check runs before any branch indexes both columns with the same i.
            if (data.Count != weights.Count)
            {
                throw new MismatchedSizeException(
                    "Weighted mean", data.Count, weights.Count);
            }
            // A single try covers all nine type pairs, so any conversion failure in data or
            // weights reports as WeightedMean.
            try
            {
                if (data is DFNumericColumn)
                {
                    DFNumericColumn temp = (DFNumericColumn)data;
                    if (weights is DFNumericColumn)
                    {
                        DFNumericColumn weightsTemp = (DFNumericColumn) weights;
                        for (int i = 0; i < temp.Count; i++)
                        {
                            sum += temp[i] * weightsTemp[i];
                            weightSum += weightsTemp[i];
                        }
                    }
                    else if (weights is DFIntColumn)
                    {
                        DFIntColumn weightsTemp = (DFIntColumn)weights;
                        for (int i = 0; i < temp.Count; i++)
                        {
                            sum += temp[i] * weightsTemp[i];
                            weightSum += weightsTemp[i];
                        }
                    }
                    else
                    {
                        // wweights are not numeric or int, convert to double
                        // We do not have the specific data frame column type, so use the user specified
                        // conversion function to convert the data to double precision floats.
                        for (int i = 0; i < temp.Count; i++)
                        {
                            // Each weight is converted once and reused for both the product and
                            // the weight sum.
                            double w = ConvertToDouble(weights[i]);
                            sum += temp[i] * w;
                            weightSum += w;
                        }
                    }
                }
                else if (data is DFIntColumn)
                {
                    DFIntColumn temp = (DFIntColumn)data;
                    if (weights is DFNumericColumn)
                    {
                        DFNumericColumn weightsTemp = (DFNumericColumn)weights;
                        for (int i = 0; i < temp.Count; i++)
                        {
                            sum += temp[i] * weightsTemp[i];
                            weightSum += weightsTemp[i];
                        }
                    }
                    else if (weights is DFIntColumn)
                    {
                        DFIntColumn weightsTemp = (DFIntColumn)weights;
                        for (int i = 0; i < temp.Count; i++)
                        {
                            sum += temp[i] * weightsTemp[i];
                            weightSum += weightsTemp[i];
                        }
                    }
                    else
                    {
                        // Weights are not numeric or int, convert to double
                        // We do not have the specific data frame column type, so use the user specified
                        // conversion function to convert the data to double precision floats.
                        for (int i = 0; i < temp.Count; i++)
                        {
                            double w = ConvertToDouble(weights[i]);
                            sum += temp[i] * w;
                            weightSum += w;
                        }
                    }
                }
                else
                {
                    // We do not have the specific data frame column type, for data so 
                    // use the user specified conversion function to convert the data to double precision floats.
                    if (weights is DFNumericColumn)
                    {
                        DFNumericColumn weightsTemp = (DFNumericColumn)weights;
                        for (int i = 0; i < data.Count; i++)
                        {
                            sum += ConvertToDouble(data[i]) * weightsTemp[i];
                            weightSum += weightsTemp[i];
                        }
                    }
                    else if (weights is DFIntColumn)
                    {
                        DFIntColumn weightsTemp = (DFIntColumn)weights;
                        for (int i = 0; i < data.Count; i++)
                        {
                            sum += ConvertToDouble(data[i]) * weightsTemp[i];
                            weightSum += weightsTemp[i];
                        }
                    }
                    else
                    {
                        // wweights are not numeric or int, convert to double
                        // We do not have the specific data frame column type, for data so 
                        // use the user specified conversion function to convert the data to double precision floats.

                        for (int i = 0; i < data.Count; i++)
                        {
                            double w = ConvertToDouble(weights[i]);
                            // The weight is converted before the data value, so a weight
                            // FormatException is raised first at a given index.
                            sum += ConvertToDouble(data[i]) * w;
                            weightSum += w;

                        }
                    }
                }
            }
            catch (System.FormatException fe)
            {
                throw new NMathFormatConvertException("WeightedMean", DOUBLE, fe);
            }
            // Missing entries are not skipped in either column, so they enter both the product sum
            // and the weight sum.
            return sum / weightSum;
        }
        #endregion //WeightedMean

        #region MeanDeviation

        /// <summary> 
        /// Computes the average absolute deviation of the data about its mean. </summary>
        /// <param name="data">An array of double-precision floating-point numbers.</param>
        /// <exception cref="CenterSpace.NMath.Core.InvalidArgumentException">
        ///   <paramref name="data"/> must have at least one element.
        /// </exception>
        public static double MeanDeviation( DoubleVector data )
        {
            if ( data.Length == 0 )
            {
                throw new InvalidArgumentException(
                    "MeanDeviation requires at least one value in the data.");
            }

            // The mean comes from the NMath Sum. The deviations are then averaged over the same
            // length. For {1, 2, 6}, the mean is 3, the deviations are 2, 1 and 3, and the result
            // is 2.
            double mean = Sum( data ) / data.Length;
            double sum = 0;
            for ( int i = 0; i < data.Length; i++ )
            {
                sum += Math.Abs( data[i] - mean );
            }
            return sum / data.Length;
        }

        /// <summary> 
        /// Computes the average absolute deviation of the data about its mean. </summary>
        /// <param name="data">An array of integers.</param>
        /// <exception cref="CenterSpace.NMath.Core.InvalidArgumentException">
        ///   <paramref name="data"/> must have at least one element.
        /// </exception>
        public static double MeanDeviation( int [] data )
        {
            if ( data.Length == 0 )
            {
                throw new InvalidArgumentException(
                    "MeanDeviation requires at least one value in the data.");
            }

            double sum = 0;
            int i;
            for ( i = 0; i < data.Length; i++ )
            {
                sum += data[i];
            }
            // Summing in double keeps the mean fractional for int input. For {1, 2}, the mean is
            // 1.5.
            double mean = sum / data.Length;
            // sum is reused for the deviation pass and must be reset after the mean is taken.
            sum = 0;
            for ( i = 0; i < data.Length; i++ )
            {
                sum += Math.Abs( data[i] - mean );
            }
            return sum / data.Length;
        }

        /// <summary> 
        /// Computes the average absolute deviation of the data about its mean. </summary>
        /// <param name="data">An array of double-precision floating-point numbers.</param>
        /// <exception cref="CenterSpace.NMath.Core.InvalidArgumentException">
        ///   <paramref name="data"/> must have at least one element.
        /// </exception>
        public static double MeanDeviation( double [] data )
        {
            if ( data.Length == 0 )
            {
                throw new InvalidArgumentException(
                    "MeanDeviation requires at least one value in the data.");
            }

            double sum = 0;
            int i;
            for ( i = 0; i < data.Length; i++ )
            {
                sum += data[i];
            }
            double mean = sum / data.Length;
            sum = 0;
            for ( i = 0; i < data.Length; i++ )
            {
                sum += Math.Abs( data[i] - mean );
            }
            return sum / data.Length;
        }

        /// <summary>
        /// Calculates the average absolute deviation of data frame column elements about its mean.
        /// </summary>
        /// <param name="data">An <see cref="CenterSpace.NMath.Stats.IDFColumn"/>.</param>
        /// <exception cref="CenterSpace.NMath.Core.InvalidArgumentException">
        ///   <paramref name="data"/> must have at least one element.
        /// </exception>
        /// <remarks>The argument data frame column is cast to <see cref="CenterSpace.NMath.Stats.DFNumericColumn"/> or
        ///   <see cref="CenterSpace.NMath.Stats.DFIntColumn"/>, if it not of type <see cref="CenterSpace.NMath.Stats.DFNumericColumn"/>
        ///   or <see cref="CenterSpace.NMath.Stats.DFIntColumn"/>
        ///   all of the column values are converted to <c>double</c> data using <c>System.Convert.ToDouble()</c>.
        ///   No correction is performed for missing values.
        ///  </remarks>
        public static double MeanDeviation(IDFColumn data)
        {
            if (data.Count == 0)
            {
                throw new InvalidArgumentException(
                    "MeanDeviation requires at least one value in the data.");
            }

            double sum = 0;

            if (data is DFNumericColumn)
            {
                DFNumericColumn temp = (DFNumericColumn)data;
                for (int i = 0; i < temp.Count; i++)
                {
                    sum += temp[i];
                }
                // The mean is computed inside each branch because the second pass needs it before
                // the shared division at the end.
                double mean = sum / temp.Count;
                sum = 0;
                for (int i = 0; i < temp.Count; i++)
                {
                    sum += Math.Abs(temp[i] - mean);
                }
            }
            else if (data is DFIntColumn)
            {
                DFIntColumn temp = (DFIntColumn)data;
                for (int i = 0; i < temp.Count; i++)
                {
                    sum += temp[i];
                }
                double mean = sum / temp.Count;
                sum = 0;
                for (int i = 0; i < temp.Count; i++)
                {
                    sum += Math.Abs(temp[i] - mean);
                }
            }
            else
            {
                // We do not have the specific data frame column type, so use the user specified
                // conversion function to convert the data to double precision floats.
                try
                {
                    for (int i = 0; i < data.Count; i++)
                    {
                        sum += ConvertToDouble(data[i]);
                    }
                    // Every entry is converted twice, once for each pass, so both passes can raise
                    // the FormatException.
                    double mean = sum / data.Count;
                    sum = 0;
                    for (int i = 0; i < data.Count; i++)
                    {
                        sum += Math.Abs(ConvertToDouble(data[i]) - mean);
                    }
                }
                catch (System.FormatException fe)
                {
                    throw new NMathFormatConvertException("MeanDeviation", DOUBLE, fe);
                }
            }
            // All branches leave the absolute-deviation total in sum, divided by the full Count.
            return sum / data.Count;
        }
        #endregion

        #region NaNMeanDeviation

        /// <summary> 
        /// Computes the average absolute deviation of the data about its mean. Ignores NaN values. </summary>
        /// <remarks>Ignores elements with the value <see cref="CenterSpace.NMath.Core.NMathConstants.NaN">NaN</see> in both
        /// the mean and mean deviation calculations.</remarks>
        public static double NaNMeanDeviation( DoubleVector data )
        {
            int n = 0;
            // NaNMean supplies the mean and throws when there is no non-NaN value. This happens
            // before the loop, so n is at least 1 when it is used below.
            double mean = NaNMean( data );
            double dev = 0;
            for ( int i = 0; i < data.Length; i++ )
            {
                if ( !Double.IsNaN( data[i] ) )
                {
                    dev += Math.Abs( data[i] - mean );
                    n++;
                }
            }
            // n counts the same non-NaN entries that NaNMean used, so the mean and deviation share
            // a divisor.
            return dev / n;
        }

        /// <summary> 
        /// Computes the average absolute deviation of the data about its mean. Ignores NaN values. </summary>
        /// <remarks>Ignores elements with the value <see cref="CenterSpace.NMath.Core.NMathConstants.NaN">NaN</see> in both
        /// the mean and mean deviation calculations.</remarks>
        public static double NaNMeanDeviation( double [] data )
        {
            int n = 0;
            double mean = 0;
            int i;
            for ( i = 0; i < data.Length; i++ )
            {
                if ( !Double.IsNaN( data[i] ) )
                {
                    // The first pass collects the sum and count of non-NaN entries. The second
                    // pass measures deviations from their mean.
                    mean += data[i];
                    n++;
                }
            }
            mean = mean / n;
            double sum = 0;
            for ( i = 0; i < data.Length; i++ )
            {
                if ( !Double.IsNaN( data[i] ) )
                {
                    sum += Math.Abs( data[i] - mean );
                }
            }
            if ( n == 0 )
            {
                throw new InvalidArgumentException(
                    "NaNMeanDeviation requires at least one non-NaN in the data." );
            }
            return sum / n;
        }

        /// <summary>
        /// Calculates the average absolute deviation of data frame column elements about its mean. Ignores NaN values.
        /// </summary>
        /// <param name="data">An <see cref="CenterSpace.NMath.Stats.IDFColumn"/>.</param>
        /// <exception cref="CenterSpace.NMath.Core.InvalidArgumentException">
        ///   <paramref name="data"/> must have at least one element.
        /// </exception>
        /// <remarks>The argument data frame column is cast to <see cref="CenterSpace.NMath.Stats.DFNumericColumn"/> or
        ///   <see cref="CenterSpace.NMath.Stats.DFIntColumn"/>, if it not of type <see cref="CenterSpace.NMath.Stats.DFNumericColumn"/>
        ///   or <see cref="CenterSpace.NMath.Stats.DFIntColumn"/>
        ///   all of the column values are converted to <c>double</c> data using <c>System.Convert.ToDouble()</c>
        ///   Missing values are excluded from all calculations.
        /// </remarks>
        public static double NaNMeanDeviation(IDFColumn data)
        {
            int n = 0;
            double sum = 0;
            if (data is DFNumericColumn)
            {
                DFNumericColumn temp = (DFNumericColumn)data;
                for (int i = 0; i < temp.Count; i++)
                {
                    if (!temp.IsMissing(i))
                    {
                        sum += temp[i];
                        n++;
                    }
                }
                // The mean uses only non-missing entries. The second pass must skip the same
                // entries so the total stays consistent with n.
                double mean = sum / n;
                sum = 0;
                for (int i = 0; i < temp.Count; i++)
                {
                    if (!temp.IsMissing(i))
                    {
                        sum += Math.Abs(temp[i] - mean);
                    }
                }
            }
            else if (data is DFIntColumn)
            {
                DFIntColumn temp = (DFIntColumn)data;
                for (int i = 0; i < temp.Count; i++)
                {
                    if (!temp.IsMissing(i))
                    {

                        sum += temp[i];
                        n++;
                    }
                }
                double mean = sum / n;
                sum = 0;
                for (int i = 0; i < temp.Count; i++)
                {
                    if (!temp.IsMissing(i))
                    {
                        sum += Math.Abs(temp[i] - mean);
                    }
                }
            }
            else
            {
                // We do not have the specific data frame column type, so use the user specified
                // conversion function to convert the data to double precision floats.
                try
                {
                    for (int i = 0; i < data.Count; i++)
                    {
                        if (!data.IsMissing(i))
                        {
                            sum += ConvertToDouble(data[i]);
                            n++;
                        }
                    }
                    double mean = sum / n;
                    sum = 0;
                    for (int i = 0; i < data.Count; i++)
                    {
                        if (!data.IsMissing(i))
                        {
                            sum += Math.Abs(ConvertToDouble(data[i]) - mean);
                        }
                    }
                }
                catch (System.FormatException fe)
                {
                    throw new NMathFormatConvertException("NaNMeanDeviation", DOUBLE, fe);
                }
            }
            // n is shared by all branches and is checked before the final division.
            if (n == 0)
            {
                throw new InvalidArgumentException(
                    "NaNMeanDeviation requires at least one value in the data.");
            }
            return sum / n;
        }

        #endregion

        #region Median

        /// <summary> 
        /// Finds the median of the data.
        /// </summary>
        /// <param name="data">An array of double-precision floating-point numbers.</param>
        /// <remarks>Nan values in <paramref name="data"/> produce unpredictable results</remarks>
        public static double Median( double [] data )
        {
            // The median is taken from a sorted copy, and the code then only reads that copy.
            double [] copy = Sort( data );
            // The centre position in the sorted copy is (Length - 1) / 2. With 5 entries ctr =
            // 2.0, so lo == hi == 2 and the middle entry is returned. With 4 entries ctr = 1.5, so
            // lo = 1 and hi = 2, and the result is interpolated.
            double ctr = 0.5 * (copy.Length - 1);
            int lo = (int) Math.Floor( ctr );
            int hi = (int) Math.Ceiling( ctr );
            if ( lo == hi )
            {
                return copy[lo];
            }
            else
            {
                // With an even count the centre falls halfway between two sorted entries, so this
                // returns their average. For example, sorted {1, 3, 7, 9} gives ctr = 1.5, lo = 1,
                // hi = 2, and the result is 3 + 0.5 * (7 - 3) = 5.
                return copy[lo] + (ctr - lo) * (copy[hi] - copy[lo]);
            }
        }

        /// <summary> 
        /// Finds the median of the data.
        /// </summary>
        /// <param name="data">An array of integers.</param>
        public static double Median( int [] data )
        {
            // The centre index is taken from the sorted int copy. The result is a double, because
            // an even count averages the two middle ints.
            int [] copy = Sort( data );
            double ctr = 0.5 * (copy.Length - 1);
            int lo = (int) Math.Floor( ctr );
            int hi = (int) Math.Ceiling( ctr );
            if ( lo == hi )
            {
                return copy[lo];
            }
            else
            {
                // The subtraction is done on ints and then scaled by 0.5. For sorted {2, 5}: ctr =
                // 0.5, and the result is 2 + 0.5 * 3 = 3.5.
                return copy[lo] + (ctr - lo) * (copy[hi] - copy[lo]);
            }
        }

        /// <summary>
        /// Calculates the median of the argument data frame column.
        /// </summary>
        /// <param name="data">An <see cref="CenterSpace.NMath.Stats.IDFColumn"/>.</param>
        /// <remarks>The argument data frame column is cast to <see cref="CenterSpace.NMath.Stats.DFNumericColumn"/> or
        ///   <see cref="CenterSpace.NMath.Stats.DFIntColumn"/>, if it not of type <see cref="CenterSpace.NMath.Stats.DFNumericColumn"/>
        ///   or <see cref="CenterSpace.NMath.Stats.DFIntColumn"/>
        ///   all of the column values are converted to <c>double</c> data using <c>System.Convert.ToDouble()</c>.
        ///   Median can not currently exclude missing values, caution
        ///   should be taken when using this method with columns that contain
        ///   missing values, or else an exception will be thrown or the missing
        ///   value left out of the calculation. 
        ///  </remarks>
        public static double Median(IDFColumn data)
        {
            if (data is DFNumericColumn)
            {
                // Using the sort method on an DFNumericColumn returns an DFNumericColumn
                // an explicit cast is required to enable use of return value
                DFNumericColumn copy = (DFNumericColumn)Sort(data);
                // The same centre rule as the array overloads is applied to the sorted column. For
                // example, with Count 6, ctr = 2.5, so entries 2 and 3 are averaged.
                double ctr = 0.5 * (copy.Count - 1);
                int lo = (int)Math.Floor(ctr);
                int hi = (int)Math.Ceiling(ctr);
                if (lo == hi)
                {
                    return copy[lo];
                }
                else
                {
                    return copy[lo] + (ctr - lo) * (copy[hi] - copy[lo]);
                }
            }
            else if (data is DFIntColumn)
            {
                // Using the sort method on an DFIntColumn returns an DFIntColumn
                // an explicit cast is required to enable use of return value
                DFIntColumn copy = (DFIntColumn)Sort(data);
                double ctr = 0.5 * (copy.Count - 1);
                int lo = (int)Math.Floor(ctr);
                int hi = (int)Math.Ceiling(ctr);
                if (lo == hi)
                {
                    return copy[lo];
                }
                else
                {
                    return copy[lo] + (ctr - lo) * (copy[hi] - copy[lo]);
                }
            }
            else
            {
                // We do not have the specific data frame column type, so use the user specified
                // conversion function to convert the data to double precision floats.
                try
                {
                    // Every entry, missing ones included, is converted to double and passed to the
                    // double[] Median, so the centre rule is the same one.
                    double[] d = new double[data.Count];
                    for (int i = 0; i < d.Length; i++)
                    {
                        d[i] = ConvertToDouble(data[i]);
                    }
                    // A FormatException raised inside the conversion loop is rewrapped below.
                    // Errors from Median itself are not caught here.
                    return Median(d);
                }
                catch (System.FormatException fe)
                {
                    throw new NMathFormatConvertException("Median", DOUBLE, fe);
                }
            }
        }

        #endregion

        #region MedianDeviationFromMean

        /// <summary> 
        /// Finds the median of the absolute deviations of the data from its mean. 
        /// </summary>
        /// <param name="data">An array of double-precision floating-point numbers.</param>
        /// <remarks>No correction is performed for <see cref="CenterSpace.NMath.Core.NMathConstants.NaN">NaN</see> values.
        /// Therefore, unless <paramref name="data"/> contains no <see cref="CenterSpace.NMath.Core.NMathConstants.NaN">NaN</see>s,
        /// the result will be <see cref="CenterSpace.NMath.Core.NMathConstants.NaN">NaN</see>.</remarks>
        public static double MedianDeviationFromMean( DoubleVector data )
        {
            // The length check runs before the mean divides by Length.
            if ( data.Length == 0 )
            {
                throw new InvalidArgumentException(
                    "MedianDeviationFromMean requires at least one data element." );
            }

            double sum = 0;
            for ( int i = 0; i < data.Length; i++ )
            {
                sum += data[i];
            }

            double mean = sum / data.Length;
            // The deviations are written to a new array, so the Median sort does not touch data.
            double[] devFromMean = new double[data.Length];
            for(int i=0;i<devFromMean.Length;i++)
            {
                devFromMean[i] = Math.Abs(data[i]-mean);
            }
            // This is the median of |x - mean|, not of x. For {1, 2, 9}, the mean is 4, the
            // deviations are 3, 2 and 5, and the median is 3.
            return Median( devFromMean );
        }
        /// <summary> 
        /// Finds the median of the absolute deviations of the data from its mean. 
        /// </summary>
        /// <param name="data">An array of double-precision floating-point numbers.</param>
        /// <remarks>No correction is performed for <see cref="CenterSpace.NMath.Core.NMathConstants.NaN">NaN</see> values.
        /// Therefore, unless <paramref name="data"/> contains no <see cref="CenterSpace.NMath.Core.NMathConstants.NaN">NaN</see>s,
        /// the result will be <see cref="CenterSpace.NMath.Core.NMathConstants.NaN">NaN</see>.</remarks>
        public static double MedianDeviationFromMean( double [] data )
        {
            if ( data.Length == 0 )
            {
                throw new InvalidArgumentException(
                    "MedianDeviationFromMean requires at least one data element." );
            }

            double sum = 0;
            for ( int i = 0; i < data.Length; i++ )
            {
                sum += data[i];
            }

            double mean = sum / data.Length;
            double[] devFromMean = new double[data.Length];
            for ( int i = 0; i < devFromMean.Length; i++ )
            {
                devFromMean[i] = Math.Abs( data[i] - mean );
            }
            return Median( devFromMean );
        }
        /// <summary> 
        /// Finds the median of the absolute deviations of the data from its mean. 
        /// </summary>
        /// <param name="data">An array of integers.</param>
        public static double MedianDeviationFromMean( int [] data )
        {
            if ( data.Length == 0 )
            {
                throw new InvalidArgumentException(
                    "MedianDeviationFromMean requires at least one data element." );
            }

            double sum = 0;
            for ( int i = 0; i < data.Length; i++ )
            {
                sum += data[i];
            }

            // Summing the ints in double keeps the mean fractional before the deviations are
            // taken.
            double mean = sum / data.Length;
            double[] devFromMean = new double[data.Length];
            for ( int i = 0; i < devFromMean.Length; i++ )
            {
                devFromMean[i] = Math.Abs( data[i] - mean );
            }
            return Median( devFromMean );
        }
        #endregion

    }
}
