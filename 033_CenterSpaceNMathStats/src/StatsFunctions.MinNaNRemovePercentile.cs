using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Stats {
	/// <summary>
	/// Provides basic statistical analysis.
	/// </summary>

	public partial class StatsFunctions : NMathFunctions {

		#region Methods
        //
        // MedianDeviationFromMean
        // -------------------------------------------------------
		/// <summary>
		/// Computes the median deviation from the mean of a data set.
		/// </summary>
		/// <param name="data">Data set</param>
		/// <returns>Median absolute deviation from the mean</returns>
		/// <exception name="InvalidArgumentException"><paramref name="data"/> is empty. (Must
		/// have at least one element.)</exception>
		public static double MedianDeviationFromMean( IDFColumn data ) 
		{
			// An empty column would make the mean below a division by zero, so it is rejected
			// here.
			if ( data.Count == 0 ) {
				InvalidArgumentException e = 
					new InvalidArgumentException("MedianDeviationFromMean requires at least one data element.");
				throw e;
			}
            // The mean is formed from a plain running sum, then the median of the absolute
            // distances to it is returned. Example: {1,2,9} has mean 4, deviations {3,2,5}, and
            // result 3.
            double sum = 0.0;
            double mean;
            double[] devs;

            // Numeric and int columns are read through their typed indexers. Any other column goes
            // through ConvertToDouble, where a parse failure becomes a format conversion error.
            if (data is DFNumericColumn) {
                DFNumericColumn col = (DFNumericColumn) data;
                for ( int i = 0; i < col.Count; i++ ) {
                    sum += col[i];
                }
                mean = sum / col.Count;
                devs = new double[col.Count];
                for ( int i = 0; i < devs.Length; i++ ) {
                    devs[i] = Math.Abs(col[i] - mean);
                }
            }
            else if (data is DFIntColumn) {
                DFIntColumn col = (DFIntColumn) data;
                for ( int i = 0; i < col.Count; i++ ) {
                    sum += col[i];
                }
                mean = sum / col.Count;
                devs = new double[col.Count];
                for ( int i = 0; i < devs.Length; i++ ) {
                    devs[i] = Math.Abs(col[i] - mean);
                }
            }
            else {
                try {
                    for ( int i = 0; i < data.Count; i++ ) {
                        sum += ConvertToDouble( data[i] );
                    }
                    mean = sum / data.Count;
                    devs = new double[data.Count];
                    for ( int i = 0; i < devs.Length; i++ ) {
                        devs[i] = Math.Abs( ConvertToDouble( data[i] ) - mean);
                    }
                }
                catch ( FormatException x ) {
                    throw new NMathFormatConvertException( "MedianDeviationFromMean", DOUBLE, x );
                }
            }

			return Median(devs);
		}

		/// <overloads>
		/// <summary>
		/// Computes the median deviation from the median.
		/// </summary>
		/// </overloads>
		/// <summary>
		/// Computes the median deviation from the median of the specified array.
		/// </summary>
		/// <param name="data">A <see cref="DoubleVector">DoubleVector</see>.</param>
		/// <returns>The median deviation from the median.</returns>
		public static double MedianDeviationFromMedian( DoubleVector data ) 
		{
			// This is the median absolute deviation. Example: {1,2,9} has median 2, deviations
			// {1,0,7}, and result 1.
			double median = NMathFunctions.Median(data);

			double[] meds = new double[data.Length];
			for ( int i = 0; i < meds.Length; i++ ) {
				meds[i] = Math.Abs(data[i] - median);
			}
			return Median(meds);
		}
		
		/// <summary>
		/// Computes the median deviation from the median of the specified array.
		/// </summary>
		/// <param name="data">An array of doubles</param>
		/// <returns>The median deviation from the median.</returns>
		public static double MedianDeviationFromMedian( double[] data ) 
		{
			double median = Median(data);

			double[] meds = new double[data.Length];
			for ( int i = 0; i < meds.Length; i++ ) {
				meds[i] = Math.Abs(data[i] - median);
			}
			return Median(meds);
		}
		
		/// <summary>
		/// Computes the median deviation from the median of the specified array.
		/// </summary>
		/// <param name="data">An array of integers.</param>
		/// <returns>The median deviation from the median.</returns>
		public static double MedianDeviationFromMedian( int[] data ) 
		{
			double median = Median(data);

			double[] meds = new double[data.Length];
			for ( int i = 0; i < meds.Length; i++ ) {
				meds[i] = Math.Abs(data[i] - median);
			}
			return Median(meds);
		}
		
		/// <summary>
		/// Computes the median deviation from the median of the specified column.
		/// </summary>
		/// <param name="data">A <see cref="IDFColumn">IDFColumn</see>.</param>
		/// <returns>The median deviation from the median.</returns>
		public static double MedianDeviationFromMedian( IDFColumn data ) 
		{
			// The median is taken once over the whole column. The branches below only differ in
			// how each element is read as a number.
			double median = Median(data);

			double[] meds = new double[data.Count];

            if (data is DFNumericColumn) {
                DFNumericColumn col = (DFNumericColumn) data;
                for ( int i = 0; i < meds.Length; i++ ) {
                    meds[i] = Math.Abs(col[i] - median);
                }
            }
            else if (data is DFIntColumn) {
                DFIntColumn col = (DFIntColumn) data;
                for ( int i = 0; i < meds.Length; i++ ) {
                    meds[i] = Math.Abs(col[i] - median);
                }
            }
            else {
                try {
                    for ( int i = 0; i < meds.Length; i++ ) {
                        meds[i] = Math.Abs(ConvertToDouble(data[i]) - median);
                    }
                }
                catch ( FormatException x ) {
                    throw new NMathFormatConvertException( "MedianDeviationFromMedian", DOUBLE, x );
                }
            }
            
			return Median(meds);
		}
		
        //
        // Minima and Maxima
        // -------------------------------------------------------
        
        //
        // MinAbsIndex
        //
        /// <overloads>
		/// <summary>
		///   Find the index of the minimum <em>absolute value</em> of the elements in a
		///   vector.
		/// </summary>
		/// </overloads>
		/// <summary>
		/// Finds the index of the element with the smallest absolute value
		/// value in the given range of an array.
		/// </summary>
		/// <param name="data">Array of elements to search for smallest absolute value.</param>
		/// <returns>Index of smallest absolute value, 
		/// -1 means no elements.</returns>
		public static int MinAbsIndex( double[] data ) 
		{
			// The search starts from MaxValue, so an empty input returns -1. Because the
			// comparison is strict, ties keep the first index. A NaN element never compares less,
			// so it is skipped.
			double min = Double.MaxValue;
			int minloc = -1;

			for ( int i = 0; i < data.Length; i++ ) {
				double mag = Math.Abs(data[i]);
				if ( mag < min ) {
					minloc = i;
					min = mag;
				}
			}
			return minloc;
		}

		/// <summary>
		/// Finds the index of the element with the smallest absolute value
		/// value in the given range of an array.
		/// </summary>
		/// <param name="data">Array of elements to search for smallest absolute value.</param>
		/// <returns>Index of smallest absolute value, 
		/// -1 means no elements.</returns>
		public static int MinAbsIndex( int[] data ) 
		{
			// The search starts from int.MaxValue and compares strictly, so an empty array gives
			// -1 and ties keep the earliest index.
			int min = int.MaxValue;
			int minloc = -1;

			for ( int i = 0; i < data.Length; i++ ) {
				int mag = Math.Abs(data[i]);
				if ( mag < min ) {
					minloc = i;
					min = mag;
				}
			}
			return minloc;
		}

		/// <summary>
		/// Finds the index of the element with the smallest absolute value in the
		/// given range.
		/// </summary>
		/// <param name="data">Column  of elements to search for smallest absolute value.</param>
		/// <returns>Index of smallest absolute value, 
		/// -1 means no elements.</returns>
		public static int MinAbsIndex( IDFColumn data ) 
		{
			// The index stays -1 for an empty column. The branch chosen depends on the column's
			// concrete type.
			int minIx = -1;

            if (data is DFNumericColumn) {
                DFNumericColumn col = (DFNumericColumn) data;
                double min = double.MaxValue;
                double mod;
                for ( int i = 0; i < col.Count; i++ ) {
                    mod = Math.Abs(col[i]);
                    if ( mod < min ) {
                        minIx = i;
                        min = mod;
                    }
                }
            }
            else if (data is DFIntColumn) {
                DFIntColumn col = (DFIntColumn) data;
                int min = int.MaxValue;
                int mod;
                for ( int i = 0; i < col.Count; i++ ) {
                    mod = Math.Abs(col[i]);
                    if ( mod < min ) {
                        minIx = i;
                        min = mod;
                    }
                }
            }
            else {
                double min = double.MaxValue;
                double val;
                try {
                    for ( int i = 0; i < data.Count; i++ ) {
                        val = Math.Abs(ConvertToDouble( data[i] ));
                        if ( val < min ) {
                            minIx = i;
                            min = val;
                        }
                    }
                }
                catch ( FormatException x ) {
                    throw new NMathFormatConvertException( "MinAbsIndex", DOUBLE, x );
                }
            }
            return minIx;
		}

		//
		// NaNMinAbsIndex
		//
		/// <overloads>
		/// <summary>
		/// Finds the index of the element with the smallest absolute value  ignoring
		/// missing values.
		/// </summary>
		/// </overloads>
		/// <summary>
		/// Finds the index of the element with the smallest absolute value in the given range ignoring
		/// missing values. The value double.NaN indicates a missing value.
		/// </summary>
		/// <param name="data">
		/// Array of elements to search for smallest absolute value.
		/// </param>
		/// <returns>
		/// Index of element with smallest absolute value, -1 means all values were NaN.
		/// </returns>
		public static int NaNMinAbsIndex( DoubleVector data ) 
		{
			// NaNs are skipped explicitly. If every element is NaN, or the input is empty, the
			// result stays -1.
			double min = Double.MaxValue;
			int minloc = -1;

			for ( int i = 0; i < data.Length; i++ ) {
				if ( !Double.IsNaN(data[i]) ) {
					double mod = Math.Abs(data[i]);
					if ( mod < min ) {
						minloc = i;
						min = mod;
					}
				}
			}
			return minloc;
		}
		
		/// <summary>
		/// Finds the index of the element with the smallest absolute value in the given
		/// range, ignoring missing values.  NaNs indicate missing values.
		/// </summary>
		/// <param name="data">
		/// Array of elements to search for smallest absolute value.
		/// </param>
		/// <returns>
		/// Index of element with smallest absolute value, -1 means all values were NaN.
		/// </returns>
		public static int NaNMinAbsIndex( double[] data ) 
		{
			double min = Double.MaxValue;
			int minloc = -1;

			for ( int i = 0; i < data.Length; i++ ) {
				if ( !Double.IsNaN(data[i]) ) {
					double mod = Math.Abs(data[i]);
					if ( mod < min ) {
						minloc = i;
						min = mod;
					}
				}
			}
			return minloc;
		}

		/// <summary>
		/// Finds the index of the element with the smallest absolute value in the given
		/// column, ignoring missing values.  NaNs indicate missing values.
		/// </summary>
		/// <param name="data">
		/// <see cref="IDFColumn"/> of elements to search for smallest absolute value.
		/// </param>
		/// <returns>
		/// Index of element with smallest absolute value, -1 means all values were NaN.
		/// </returns>
		public static int NaNMinAbsIndex( IDFColumn data ) 
		{
			int minloc = -1;

            if (data is DFNumericColumn) {
                DFNumericColumn col = (DFNumericColumn) data;
                double min = double.MaxValue;
                for ( int i = 0; i < col.Count; i++ ) {
                    // Missing status comes from the column itself rather than from a NaN test, so
                    // int columns can mark gaps too.
                    if ( !col.IsMissing(i) ) {
                        double mod = Math.Abs(col[i]);
                        if ( mod < min ) {
                            minloc = i;
                            min = mod;
                        }
                    }
                }
            }
            else if (data is DFIntColumn) {
                DFIntColumn col = (DFIntColumn) data;
                int min = int.MaxValue;
                for ( int i = 0; i < col.Count; i++ ) {
                    if ( !col.IsMissing(i) ) {
                        int mod = Math.Abs(col[i]);
                        if ( mod < min ) {
                            minloc = i;
                            min = mod;
                        }
                    }
                }
            }
            else {
                double min = Double.MaxValue;
                try {
                    for ( int i = 0; i < data.Count; i++ ) {
                        if ( !data.IsMissing(i) ) {
                            double mod = Math.Abs(ConvertToDouble(data[i]));
                            if ( mod < min ) {
                                minloc = i;
                                min = mod;
                            }
                        }
                    }
                }
                catch ( FormatException x ) {
                    throw new NMathFormatConvertException( "NaNMinAbsIndex", DOUBLE, x );
                }
            }
            return minloc;
		}

		//
		// MinAbsValue
		//
		/// <overloads>
		/// <summary>
		///   Find the minimum absolute value of the elements of a vector.
		/// </summary>
		/// </overloads>
		/// <summary>
		/// Find the minimum absolute value of the elements of a data.
		/// </summary>
		/// <param name="data">Array of elements.</param>
		/// <returns>Minimum absolute value in the given range.</returns>
		public static double MinAbsValue( double[] data ) 
		{
			if ( data.Length < 1 ) {
				InvalidArgumentException e = new InvalidArgumentException(
					"Data must have at least one element." );
				throw e;
			}

			// The search is seeded with the first element, so the empty check above is required.
			// Only later elements are compared.
			double min = Math.Abs(data[0]);
			for ( int i = 1; i < data.Length; i++) {
				double mod = Math.Abs(data[i]);
				if ( mod < min) {
					min = mod;
				}
			}
			return min;
		}

		/// <summary>
		/// Finds the minimum absolute value of the elements of a data.
		/// </summary>
		/// <param name="data">Array of elements.</param>
		/// <returns>Minimum absolute value in the given range.</returns>
		public static double MinAbsValue( int[] data ) 
		{
			if ( data.Length < 1 ) {
				InvalidArgumentException e = new InvalidArgumentException(
					"Data must have at least one element." );
				throw e;
			}

			int min = Math.Abs(data[0]);
			for ( int i = 1; i < data.Length; i++) {
				int mod = Math.Abs(data[i]);
				if ( mod < min) {
					min = mod;
				}
			}
			return min;
		}

		/// <summary>
		/// Finds the minimum absolute value of the elements of data.
		/// </summary>
		/// <param name="data">  Column of elements.</param>
		/// <returns>Minimum absolute value in the given range.</returns>
		public static double MinAbsValue( IDFColumn data ) 
		{

			if ( data.Count < 1 ) {
				InvalidArgumentException e = new InvalidArgumentException(
					"Data must have at least one element." );
				throw e;
			}

            double min;
            if (data is DFNumericColumn) {
                DFNumericColumn col = (DFNumericColumn) data;
                min = Math.Abs(col[0]);
                for ( int i = 1; i < data.Count; i++) {
                    double mod = Math.Abs(col[i]);
                    if ( mod < min) {
                        min = mod;
                    }
                }
            }
            else if (data is DFIntColumn) {
                DFIntColumn col = (DFIntColumn) data;
                int imin = Math.Abs(col[0]);
                for ( int i = 1; i < data.Count; i++) {
                    int mod = Math.Abs(col[i]);
                    if ( mod < imin) {
                        imin = mod;
                    }
                }
                min = imin;
            }
            else {
                try {
                    min = Math.Abs(ConvertToDouble(data[0]));
                    for (int i = 1; i < data.Count; i++ ) {
                        double mod = Math.Abs(ConvertToDouble(data[i]));
                        if ( mod < min ) {
                            min = mod;
                        }
                    }
                }
                catch ( FormatException x ) {
                    throw new NMathFormatConvertException( "MinAbsValue", DOUBLE, x );
                }
            }
            return min;
		}

		//
		// NaNMinAbsValue
		//
		/// <overloads>
		/// <summary>
		/// Finds the smallest absolute value, ignoring missing values.
		/// </summary>
		/// </overloads>
		/// <summary>
		/// Finds the smallest absolute value in the given data ignoring missing values.
		/// The value double.NaN indicates a missing value.
		/// </summary>
		/// <param name="data">Vector of elements.</param>
		/// <returns>
		/// Minimum absolute value, Double.Nan means all values were NaN.
		/// </returns>
		public static double NaNMinAbsValue( DoubleVector data ) 
		{
			if ( data.Length < 1 ) {
				InvalidArgumentException e = new InvalidArgumentException(
					"Data must have at least one element." );
				throw e;
			}

			// If the first element is NaN, min starts as NaN and the IsNaN(min) test lets the
			// first real value replace it. If all elements are NaN, NaN is returned.
			double min = Math.Abs(data[0]);
			for ( int i = 1; i < data.Length; i++) {
				double mod = Math.Abs(data[i]);
				if ( !Double.IsNaN(mod) ) {
					if ( Double.IsNaN(min) || mod < min ) {
						min = mod;
					}
				}
			}

			return min;
		}
		
		/// <summary>
		/// Finds the smallest absolute value in the given data ignoring double.NaN values.
		/// </summary>
		/// <param name="data">Array of elements.</param>
		/// <returns>
		/// Minimum absolute value, Double.Nan means all values were NaN.
		/// </returns>
		public static double NaNMinAbsValue( double[] data ) 
		{
			if ( data.Length < 1 ) {
				InvalidArgumentException e = new InvalidArgumentException(
					"Data must have at least one element." );
				throw e;
			}

			double min = Math.Abs(data[0]);
			for ( int i = 1; i < data.Length; i++) {
				double mod = Math.Abs(data[i]);
				if ( !Double.IsNaN(mod) ) {
					if ( Double.IsNaN(min) || mod < min ) {
						min = mod;
					}
				}
			}

			return min;
		}
		
		/// <summary>
		/// Finds the smallest absolute value in the given data ignoring NaN values.
		/// </summary>
		/// <param name="data"> Column of elements.</param>
		/// <returns>
		/// Minimum absolute value, Double.Nan means all values were NaN.
		/// </returns>
		public static double NaNMinAbsValue( IDFColumn data ) 
		{
			if ( data.Count < 1 )	{
				InvalidArgumentException e = new InvalidArgumentException(
					"Data must have at least one element." );
				throw e;
			}

			// min starts as NaN to mean "nothing seen yet". It stays NaN if every entry is
			// missing.
			double min = double.NaN;
            
            if (data is DFNumericColumn) {
                DFNumericColumn col = (DFNumericColumn) data;
                for ( int i = 0; i < col.Count; i++ ) {
                    if ( !col.IsMissing(i) ) {
                        double mod = Math.Abs(col[i]);
                        if ( Double.IsNaN(min) || mod < min ) {
                            min = mod;
                        }
                    }
                }
            }
            else if (data is DFIntColumn) {
                DFIntColumn col = (DFIntColumn) data;
                for ( int i = 0; i < col.Count; i++ ) {
                    if ( !col.IsMissing(i) ) {
                        double mod = Math.Abs(col[i]);
                        if ( Double.IsNaN(min) || mod < min ) {
                            min = mod;
                        }
                    }
                }
            }
            else {
                try {
                    for ( int i = 0; i < data.Count; i++) {
                        if ( !data.IsMissing(i) ) {
                            double val = Math.Abs(ConvertToDouble( data[i] ));
                            if ( Double.IsNaN(min) || val < min ) {
                                min = val;
                            }
                        }
                    }
                }
                catch ( FormatException x ) {
                    throw new NMathFormatConvertException( "NaNMinAbsValue", DOUBLE, x );
                }
            }
            return min;
		}

		//
		// MinIndex
		//
		/// <overloads>
		/// <summary>
		/// Finds the index of the minimum value of the elements of a vector. 
		/// </summary>
		/// </overloads>
		/// <summary>
		/// Finds the index of the element with the smallest value in the
		/// given data.
		/// </summary>
		/// <param name="data">Array of elements to search for smallest value.</param>
		/// <returns>Index of smallest value, -1 means no elements.</returns>
		public static int MinIndex( double[] data ) 
		{
			// An empty array returns -1. Ties keep the first index.
			double min = Double.MaxValue;
			int minloc = -1;

			for ( int i = 0; i < data.Length; i++ ) {
				if ( data[i] < min ) {
					minloc = i;
					min = data[i];
				}
			}
			return minloc;
		}

		/// <summary>
		/// Finds the index of the element with the smallest value in the
		/// given array.
		/// </summary>
		/// <param name="data">Array of elements to search for smallest value.</param>
		/// <returns>Index of smallest value, -1 means no elements.</returns>
		public static int MinIndex( int[] data ) 
		{
			int min = int.MaxValue;
			int minloc = -1;

			for ( int i = 0; i < data.Length; i++ ) {
				if ( data[i] < min ) {
					minloc = i;
					min = data[i];
				}
			}
			return minloc;
		}

		/// <summary>
		/// Finds the index of the element with the smallest value in the given array.
		/// </summary>
		/// <param name="data"> Column of elements to search for smallest value.</param>
		/// <returns>Index of smallest value, -1 means no elements.</returns>
		public static int MinIndex( IDFColumn data ) 
		{
			int minloc = -1;

            if (data is DFNumericColumn) {
                DFNumericColumn col = (DFNumericColumn) data;
                double min = double.MaxValue;
                for ( int i = 0; i < col.Count; i++ ) {
                    if ( col[i] < min ) {
                        minloc = i;
                        min = col[i];
                    }
                }
            }
            else if (data is DFIntColumn) {
                DFIntColumn col = (DFIntColumn) data;
                int min = int.MaxValue;
                for ( int i = 0; i < col.Count; i++ ) {
                    if ( col[i] < min ) {
                        minloc = i;
                        min = col[i];
                    }
                }
            }
            else {
                // Conversion is wrapped per element, so the first value that cannot be parsed
                // stops the search.
                double min = double.MaxValue;
                double val;
                for ( int i = 0; i < data.Count; i++ ) {
                    try {
                        val = ConvertToDouble(data[i]);
                    }
                    catch ( FormatException x ) {
                        throw new NMathFormatConvertException( "MinAbsIndex", DOUBLE, x );
                    }
                    if ( val < min ) {
                        minloc = i;
                        min = val;
                    }
                }
            }
            return minloc;
		}

		//
		// NaNMinIndex
		//
		/// <overloads>
		/// <summary>
		/// Finds the index of the element with the smallest value, ignoring missing values.
		/// </summary>
		/// </overloads>
		/// <summary>
		/// Finds the index of the element with the smallest value in the
		/// given array ignoring missing values.
		/// The value double.NaN indicates a missing value.
		/// </summary>
		/// <param name="data">Array of elements to search for smallest value.</param>
		/// <returns>Index of smallest value, -1 means no elements.</returns>
		public static int NaNMinIndex( double[] data ) 
		{
			double min = Double.MaxValue;
			int minloc = -1;

			for ( int i = 0; i < data.Length; i++ ) {
				if ( !Double.IsNaN(data[i]) ) {
					if ( data[i] < min ) {
						minloc = i;
						min = data[i];
					}
				}
			}
			return minloc;
		}
		
		/// <summary>
		/// Finds the index of the element with the smallest value in the
		/// given data ignoring missing values.  NaN's indicate missing values.
		/// </summary>
		/// <param name="data"> Column of elements to search for smallest value.</param>
		/// <returns>Index of smallest value, -1 means no elements.</returns>
		public static int NaNMinIndex( IDFColumn data ) 
		{
			int minloc = -1;
			// This is shared by all branches. If every entry is missing, the index stays -1.
			double min = double.MaxValue;

            if (data is DFNumericColumn) {
                DFNumericColumn col = (DFNumericColumn) data;
                for ( int i = 0; i < col.Count; i++ ) {
                    if ( !col.IsMissing(i) ) {
                        if ( col[i] < min ) {
                            minloc = i;
                            min = col[i];
                        }
                    }
                }
            }
            else if (data is DFIntColumn) {
                DFIntColumn col = (DFIntColumn) data;
                for ( int i = 0; i < col.Count; i++ ) {
                    if ( !col.IsMissing(i) ) {
                        if ( col[i] < min ) {
                            minloc = i;
                            min = col[i];
                        }
                    }
                }
            }
            else {
                double val;
                try {
                    for ( int i = 0; i < data.Count; i++ ) {
                        if ( !data.IsMissing(i) ) {
                            val = ConvertToDouble(data[i]);
                            if ( val < min ) {
                                minloc = i;
                                min = val;
                            }
                        }
                    }
                }
                catch ( FormatException x ) {
                    throw new NMathFormatConvertException( "NaNMaxIndex", DOUBLE, x );
                }
            }
            return minloc;
		}

		//
		// MinValue
		//
		/// <overloads>
		/// <summary>
		/// Finds the smallest value of the elements of a vector. 
		/// </summary>
		/// </overloads>
		/// <summary>
		/// Finds the smallest value in the given data.
		/// </summary>
		/// <param name="data">Array of elements to search for smallest value.</param>
		/// <returns>Smallest value of the given elements.</returns>
		public static double MinValue( double[] data ) 
		{
			if ( data.Length < 1 ) {
				InvalidArgumentException e = new InvalidArgumentException(
					"Data must have at least one element." );
				throw e;
			}

			// The search is seeded with element 0, which is why at least one element is required.
			double min = data[0];
			for ( int i = 1; i < data.Length; i++) {
				if ( data[i] < min) {
					min = data[i];
				}
			}
			return min;
		}

		/// <summary>
		/// Finds the smallest value in the given data.
		/// </summary>
		/// <param name="data">Array of elements to search for smallest value.</param>
		/// <returns>The smallest value of data.</returns>
		public static double MinValue( int[] data ) 
		{
			if ( data.Length < 1 ) {
				InvalidArgumentException e = new InvalidArgumentException(
					"Data must have at least one element." );
				throw e;
			}

			int min = data[0];
			for ( int i = 1; i < data.Length; i++) {
				if ( data[i] < min) {
					min = data[i];
				}
			}
			return min;
		}

		/// <summary>
		/// Finds the smallest value of data.
		/// </summary>
		/// <param name="data"> Column of elements to search for smallest value.</param>
		/// <returns>Smallest value of data.</returns>
		public static double MinValue( IDFColumn data ) 
		{
			if ( data.Count < 1 ) {
				InvalidArgumentException e = new InvalidArgumentException(
					"Data must have at least one element." );
				throw e;
			}

            double min;

            if (data is DFNumericColumn) {
                DFNumericColumn col = (DFNumericColumn) data;
                min = col[0];
                for ( int i = 1; i < data.Count; i++) {
                    if ( col[i] < min) {
                        min = col[i];
                    }
                }
            }
            else if (data is DFIntColumn) {
                DFIntColumn col = (DFIntColumn) data;
                min = col[0];
                for ( int i = 1; i < data.Count; i++) {
                    if ( col[i] < min) {
                        min = col[i];
                    }
                }
            }
            else {
                try {
                    min = ConvertToDouble(data[0]);
                    for ( int i = 1; i < data.Count; i++ ) {
                        double val = ConvertToDouble(data[i]);
                        if ( val < min ) {
                            min = val;
                        }
                    }
                }
                catch ( FormatException x ) {
                    throw new NMathFormatConvertException( "MinValue", DOUBLE, x );
                }
            }

            return min;
		}

		//
		// NaNMinValue
		//
		/// <overloads>
		/// <summary>
		/// Finds the smallest value, ignoring missing values.
		/// </summary>
		/// </overloads>
		/// <summary>
		/// Finds the smallest value in the given array ignoring double.NaN values.
		/// </summary>
		/// <param name="data">Array of elements to search for smallest value.</param>
		/// <returns>
		/// Smallest value, Double.Nan means all values were double.NaN.
		/// </returns>
		public static double NaNMinValue( double[] data ) 
		{
			if ( data.Length < 1 ) {
				InvalidArgumentException e = new InvalidArgumentException(
					"Data must have at least one element." );
				throw e;
			}

			// A leading NaN seeds min. The IsNaN(min) test then lets the first non-NaN value
			// replace it.
			double min = data[0];
			for ( int i = 1; i < data.Length; i++) {
				if ( !Double.IsNaN(data[i]) ) {
					if ( Double.IsNaN(min) || data[i] < min) {
						min = data[i];
					}
				}
			}
			return min;
		}
		
		/// <summary>
		/// Finds the smallest value in the given data ignoring NaN values.
		/// </summary>
		/// <param name="data">An IDFColumn.</param>
		/// <returns>
		/// The smallest value of data, Double.NaN means all values were NaN.
		/// </returns>
		public static double NaNMinValue( IDFColumn data ) 
		{
			if ( data.Count < 1 ) {
				InvalidArgumentException e = new InvalidArgumentException(
					"Data must have at least one element." );
				throw e;
			}

            double min;

            if (data is DFNumericColumn) {
                DFNumericColumn col = (DFNumericColumn) data;
                min = double.NaN;
                for ( int i = 0; i < col.Count; i++ ) {
                    if ( !col.IsMissing(i) ) {
                        if ( Double.IsNaN(min) || col[i] < min) {
                            min = col[i];
                        }
                    }
                }
            }
            else if (data is DFIntColumn) {
                DFIntColumn col = (DFIntColumn) data;
                min = double.NaN;
                for ( int i = 0; i < col.Count; i++ ) {
                    if ( !col.IsMissing(i) ) {
                        if ( Double.IsNaN(min) || col[i] < min) {
                            min = col[i];
                        }
                    }
                }
            }
            else {
                double val;
                min = double.NaN;
                try {
                    for ( int i = 0; i < data.Count; i++) {
                        if ( !data.IsMissing(i) ) {
                            val = ConvertToDouble(data[i]);
                            if ( Double.IsNaN(min) || val < min) {
                                min = val;
                            }
                        }
                    }
                }
                catch ( FormatException x ) {
                    throw new NMathFormatConvertException( "NaNMinValue", DOUBLE, x );
                }
            }

            return min;
		}

        //
        // NaN Operations
        // -----------------------------------------------------------
		
		/// <overloads>
		/// <summary>
		/// Checks for NaN values. 
		/// </summary>
		/// </overloads>
		/// <summary>
		/// Checks for double.NaN values in the given data.
		/// </summary>
		/// <param name="data">Array of elements to search.</param>
		/// <returns>True if double.NaN appears, false otherwise.</returns>
		public static bool NaNCheck( DoubleVector data ) 
		{
			// The search stops at the first NaN.
			for ( int i = 0; i < data.Length; i++ ) {
				if ( Double.IsNaN(data[i]) ) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Checks for double.NaN values in the given data.
		/// </summary>
		/// <param name="data">Array of elements to search.</param>
		/// <returns>True if double.NaN appears, false otherwise.</returns>
		public static bool NaNCheck( double[] data ) 
		{
			for ( int i = 0; i < data.Length; i++ ) {
				if ( Double.IsNaN(data[i]) ) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Checks for double.NaN values in the given data.
		/// </summary>
		/// <param name="data"> Column of elements to search.</param>
		/// <returns>True if double.NaN appears, false otherwise.</returns>
		public static bool NaNCheck( IDFColumn data ) 
		{
			// For columns, "missing" is decided by the column's IsMissing rather than by a NaN
			// test.
			for ( int i = 0; i < data.Count; i++ ) {
				if ( data.IsMissing(i) ) {
					return true;
				}
			}
			return false;
		}

		/// <overloads>
		/// <summary>
		/// Removes double.NaN values from the given data. 
		/// </summary>
		/// </overloads>
		/// <summary>
		/// Removes double.NaN values from  the given data.
		/// </summary>
		/// <param name="data">Original values.</param>
		/// <returns>Data with double.NaN's removed.</returns>
		public static DoubleVector NaNRemove( DoubleVector data ) 
		{
			int count = 0;
			for ( int i = 0; i < data.Length; i++ ) {
				if ( Double.IsNaN(data[i]) ) {
						count++;
				}
			}
			
			// The first pass counts NaNs so the result can be allocated at its exact size. The
			// second pass copies the rest in their original order.
			DoubleVector results = new DoubleVector(data.Length - count);
			int resultsCounter = 0;
			for ( int i=0; i < data.Length; i++ ) {
				if ( !Double.IsNaN(data[i]) ) {
						results[resultsCounter] = data[i];
						resultsCounter++;
				}
			}
			return results;
		}

		/// <summary>
		/// Removes double.NaN values from the given data.
		/// </summary>
		/// <param name="data">Original values.</param>
		/// <returns>Data with double.NaN's removed.</returns>
		public static double[] NaNRemove( double[] data ) 
		{
			int count = 0;
			for ( int i = 0; i < data.Length; i++ ) {
				if ( Double.IsNaN(data[i]) ) {
						count++;
				}
			}
			
			double[] results = new double[data.Length - count];
			int resultsCounter = 0;
			for ( int i=0; i < data.Length; i++ ) {
				if ( !Double.IsNaN(data[i]) ) {
						results[resultsCounter] = data[i];
						resultsCounter++;
				}
			}
			return results;
		}

		/// <summary>
		/// Removes double.NaN values from  the given data.
		/// </summary>
		/// <param name="data">Original values.</param>
		/// <returns>Data with double.NaN's removed.</returns>
		public static IDFColumn NaNRemove( IDFColumn data ) 
		{
            IDFColumn results;
            // The clone is used as a scratch buffer. Kept values are packed to the front in their
            // original order, then the prefix of length count is returned.
            results = (IDFColumn)data.Clone();

            int count = 0;
			for ( int i = 0; i < results.Count; i++ ) {
				// Missing status is read from the unmodified input, because the clone's cells get
				// overwritten during the packing.
				if ( !data.IsMissing(i) ) {
                    results[count] = data[i];
                    count++;
                }
			}
			
			// The range is inclusive, so 0..count-1 holds exactly count elements.
			return results.SubColumn(new Range(0, count-1));
		}
		
        //
        // NaNRemoveRows
        //
        /// <overloads>
		/// <summary> Removes rows containing NaN values</summary>
        /// </overloads>
        /// <summary>
        /// Removes rows containing NaN values
        /// </summary>
        /// <param name="data">DoubleMatrix.</param>
        /// <returns>Results</returns>
		public static DoubleMatrix NaNRemoveRows( DoubleMatrix data ) 
		{

			// The result is allocated at full size, then shrunk to the rows actually kept. Kept
			// rows keep their original relative order.
			DoubleMatrix results = new DoubleMatrix(data.Rows, data.Cols);
			int rowCounter = 0;
			
			for ( int i = 0; i < data.Rows; i++ ) {
				if ( !NaNCheck( data[i,Slice.All] ) ) {
					// Each row is cloned so the result does not share storage with the input's row
					// view.
					results[rowCounter,Slice.All] = (DoubleVector) data[i,Slice.All].Clone();
					rowCounter++;
				}
			}	
			results.Resize(rowCounter, data.Cols);

			return results;
		}

        //
        // NaNRemoveCols
        //
        /// <overloads>
		/// <summary> Removes columns containing NaN values</summary>
        /// </overloads>
        /// <summary>
        /// Removes columns containing NaN values
        /// </summary>
        /// <param name="data">DoubleMatrix.</param>
        /// <returns>Results</returns>
		public static DoubleMatrix NaNRemoveCols( DoubleMatrix data ) 
		{

			// This mirrors NaNRemoveRows by columns. The matrix is allocated full width and
			// trimmed to columnCounter afterwards.
			DoubleMatrix results = new DoubleMatrix(data.Rows, data.Cols);
			int columnCounter = 0;
			
			for ( int i = 0; i < data.Cols; i++ ) {
				if ( !NaNCheck( data[Slice.All,i] ) ) {
					results[Slice.All,columnCounter] = (DoubleVector) data[Slice.All,i].Clone();
					columnCounter++;
				}
			}	
			results.Resize(data.Rows, columnCounter);

			return results;
		}

        public static DataFrame NaNRemoveRows( DataFrame data ) 
        {
            // For data frames, the removal is handed to the frame's own cleaning routine.
            return data.CleanRows();
        }

        public static DataFrame NaNRemoveCols( DataFrame data ) 
        {
            return data.CleanCols();
        }

        /// <overloads>
        /// <summary>
        /// Computes the percentile rank of a value in a given data set.
        /// </summary>
        /// </overloads>
        /// <summary>
        /// Computes percentile rank of the given value.
        /// </summary>
        /// <param name="data">Data from which to find rank of value.</param>
        /// <param name="val">Value.</param>
        /// <returns>
        /// Position of the given value in the given data, expressed as a value between 0 and 1,
        /// where 0 represents the first item and 1 represents the last item.
        /// </returns>
        public static double PercentileRank( DoubleVector data, double val )
        {
            // Sorting first is required, because both the edge tests and the bisection assume
            // ascending order.
            DoubleVector sorted = Sort(data);

            // Values outside the data range clamp to 0 or 1 rather than extrapolating.
            if ( val < sorted[0] )
                return 0;
            else if ( val > sorted[sorted.Length - 1] )
                return 1;
            else {
                // Reached only when sorted[0] <= val <= sorted[last], so Bounds always finds a
                // bracketing pair lwr, upr = lwr + 1 with sorted[lwr] <= val <= sorted[upr] when
                // values are distinct.
                int[] bnds = Bounds( sorted, 0, sorted.Length - 1, val );
                int lwr = bnds[0];
                int upr = bnds[1];
                // An exact hit on the lower bound gives lwr/(N-1). With N = 5, a hit at index 2
                // gives 0.5.
                if ( val == sorted[lwr] ) {
                    return lwr/(double)(sorted.Length - 1);
                }
                else if ( val == sorted[upr] ) {
                    // An exact hit on the upper bound gives (lwr+1)/(N-1), which is upr/(N-1)
                    // because upr == lwr + 1.
                    return (lwr + 1)/(double)(sorted.Length - 1);
                }
                else {
                    // Linear interpolation between the bracketing pair, scaled to 0..1. Example:
                    // sorted {10,20,30}, val 25 gives lwr 1, upr 2, (1 + 5/10)/2 = 0.75.
                    return (lwr + (val-sorted[lwr])/(sorted[upr]-sorted[lwr]))/(sorted.Length - 1);
                }
            }
        }

        /// <summary>
        /// Recursive bisection over a sorted vector. It narrows [lower, upper] until the two
        /// indices are adjacent and returns them as {lower, upper}. A range of a single element
        /// returns {lower, lower}.
        /// </summary>
        private static int[] Bounds( DoubleVector data, int lower, int upper, double val )
        {
			if ( upper <= lower + 1 ) {
                int[] bnds = new int[2];
                bnds[0] = lower;
                bnds[1] = upper;
                return bnds;
            }
            
            // Going left when val equals data[mid] keeps the pair to the left of equal values, so
            // the first of a run of duplicates tends to land at upr.
            int mid = (lower + upper)/2;
            if ( val <= data[mid] )
                return Bounds( data, lower, mid, val );
            else
                return Bounds( data, mid, upper, val );
        }

		/// <summary>
		/// Computes percentile rank of the given value.
		/// </summary>
		/// <param name="data">Data from which to find rank of value.</param>
		/// <param name="val">Value.</param>
        /// <returns>
        /// Position of the given value in the given data, expressed as a value between 0 and 1,
        /// where 0 represents the first item and 1 represents the last item.
        /// </returns>
		public static double PercentileRank( double[] data, double val )
		{
            double[] sorted = Sort(data);
            
            if ( val < sorted[0] )
                return 0;
            else if ( val > sorted[sorted.Length - 1] )
                return 1;
            else {
                int[] bnds = Bounds( sorted, 0, sorted.Length - 1, val );
                int lwr = bnds[0];
                int upr = bnds[1];
                if ( val == sorted[lwr] ) {
                    return lwr/(double)(sorted.Length - 1);
                }
                else if ( val == sorted[upr] ) {
                    return (lwr + 1)/(double)(sorted.Length - 1);
                }
                else {
                    return (lwr + (val-sorted[lwr])/(sorted[upr]-sorted[lwr]))/(sorted.Length - 1);
                }
            }
		}

        private static int[] Bounds( double[] data, int lower, int upper, double val )
        {
			if ( upper <= lower + 1 ) {
                int[] bnds = new int[2];
                bnds[0] = lower;
                bnds[1] = upper;
                return bnds;
            }
            
            int mid = (lower + upper)/2;
            if ( val <= data[mid] )
                return Bounds( data, lower, mid, val );
            else
                return Bounds( data, mid, upper, val );
        }

		/// <summary>
		/// Computes percentile rank of the given value.
		/// </summary>
		/// <param name="data">Data from which to find rank of value.</param>
		/// <param name="val">Value.</param>
        /// <returns>
        /// Position of the given value in the given data, expressed as a value between 0 and 1,
        /// where 0 represents the first item and 1 represents the last item.
        /// </returns>
		public static double PercentileRank( int[] data, double val )
		{
            int[] sorted = Sort(data);
            
            if ( val < sorted[0] )
                return 0;
            else if ( val > sorted[sorted.Length - 1] )
                return 1;
            else {
                int[] bnds = Bounds( sorted, 0, sorted.Length - 1, val );
                int lwr = bnds[0];
                int upr = bnds[1];
                if ( val == sorted[lwr] ) {
                    return lwr/(double)(sorted.Length - 1);
                }
                else if ( val == sorted[upr] ) {
                    return (lwr + 1)/(double)(sorted.Length - 1);
                }
                else {
                    return (lwr + (val-sorted[lwr])/(sorted[upr]-sorted[lwr]))/(sorted.Length - 1);
                }
            }
		}

        private static int[] Bounds( int[] data, int lower, int upper, double val )
        {
			if ( upper <= lower + 1 ) {
                int[] bnds = new int[2];
                bnds[0] = lower;
                bnds[1] = upper;
                return bnds;
            }
            
            int mid = (lower + upper)/2;
            if ( val <= data[mid] )
                return Bounds( data, lower, mid, val );
            else
                return Bounds( data, mid, upper, val );
        }

		/// <overloads>
		/// <summary>
		/// Computes percentile rank of the given value.
		/// </summary>
		/// </overloads>
		/// <summary>
		/// Computes percentile rank of the given value.
		/// </summary>
		/// <param name="data">Data from which to find rank of value.</param>
		/// <param name="val">Value.</param>
        /// <returns>
        /// Position of the given value in the given data, expressed as a value between 0 and 1,
        /// where 0 represents the first item and 1 represents the last item.
        /// </returns>
		public static double PercentileRank( IDFColumn data, double val )
		{
            if (data is DFNumericColumn) {
                DFNumericColumn col = (DFNumericColumn)Sort(data);
                if ( val < col[0] )
                    return 0;
                else if ( val > col[col.Count - 1] )
                    return 1;
                else {
                    int[] bnds = Bounds( col, 0, col.Count - 1, val );
                    int lwr = bnds[0];
                    int upr = bnds[1];
                    if ( val == col[lwr] ) {
                        return lwr/(double)(col.Count - 1);
                    }
                    else if ( val == col[upr] ) {
                        return (lwr + 1)/(double)(col.Count - 1);
                    }
                    else {
                        return (lwr + (val-col[lwr])/(col[upr]-col[lwr]))/(col.Count - 1);
                    }
                }
            }
            if (data is DFIntColumn) {
                DFIntColumn col = (DFIntColumn)Sort(data);
                if ( val < col[0] )
                    return 0;
                else if ( val > col[col.Count - 1] )
                    return 1;
                else {
                    int[] bnds = Bounds( col, 0, col.Count - 1, val );
                    int lwr = bnds[0];
                    int upr = bnds[1];
                    if ( val == col[lwr] ) {
                        return lwr/(double)(col.Count - 1);
                    }
                    else if ( val == col[upr] ) {
                        return (lwr + 1)/(double)(col.Count - 1);
                    }
                    else {
                        return (lwr + (val-col[lwr])/(col[upr]-col[lwr]))/(col.Count - 1);
                    }
                }
            }
            else {
                try {
                    double[] converted = new double[data.Count];
                    for ( int i = 0; i < converted.Length; i++ )
                        converted[i] = ConvertToDouble(data[i]);
                
                    return PercentileRank( converted, val );
                }
                catch ( FormatException x ) {
                    throw new NMathFormatConvertException( "PercentileRank", DOUBLE, x );
                }
            }
		}

		private static int[] Bounds( DFNumericColumn data, int lower, int upper, double val )
		{
			if ( upper <= lower + 1 ) {
                int[] bnds = new int[2];
                bnds[0] = lower;
                bnds[1] = upper;
                return bnds;
            }
            
            int mid = (lower + upper)/2;
            if ( val <= data[mid] )
                return Bounds( data, lower, mid, val );
            else
                return Bounds( data, mid, upper, val );
        }

        private static int[] Bounds( DFIntColumn data, int lower, int upper, double val )
        {
			if ( upper <= lower + 1 ) {
                int[] bnds = new int[2];
                bnds[0] = lower;
                bnds[1] = upper;
                return bnds;
            }
            
            int mid = (lower + upper)/2;
            if ( val <= data[mid] )
                return Bounds( data, lower, mid, val );
            else
                return Bounds( data, mid, upper, val );
        }

		//
		// Quartile
		//
        /// <overloads>
        /// <summary>
        /// Computes a specified quartile of a data set.
        /// </summary>
        /// </overloads>
        /// <summary>
        /// Computes a specified quartile of a data set.
        /// </summary>
        /// <param name="data">
        /// The data set.
        /// </param>
        /// <param name="quartile">
        /// An <see cref="int"/> that indicates which quartile you want: The value 0 denotes
        /// the first quartile, 1 the second quartile,...
        /// </param>
        /// <returns>The specified quartile.</returns>
        /// <exception name="InvalidArgumentException">
        /// <paramref name="quartile"/> must be between 0 and 4.
        /// </exception>
        /// <remarks>
        /// When the data set has N values then 100/N percent of the
        /// area of the frequency histogram is to the left of the first greatest quartile.
        /// In other words the first quartile is the smallest value greater than or equal to 1/N of
        /// the data values.    
        /// Note that computation of sample quantiles is not standardized.
        /// Different sources in the literature and different software packages
        /// use different methods to compute quantiles.  Make sure you know what
        /// method is being used before drawing inferences from computed 
        /// quantiles.
        /// </remarks>
		public static double Quartile( DoubleVector data, int quartile) 
		{
			// Quartile numbers 0 and 4 are the minimum and maximum. 1 to 3 go through Percentile.
			if (quartile < 0 || quartile > 4) {
				InvalidArgumentException e=
					new InvalidArgumentException ("Quartile must be between zero and four.");
				throw e;
			}		
            
            if (quartile == 0)
                return NMathFunctions.MinValue(data);
            if (quartile == 4)
                return NMathFunctions.MaxValue(data);
                
			// Quartile q maps to the percentile q/4, so 2 gives the median position, 0.5.
			return Percentile(data, (double)(quartile)/4);
		}
        public static double Quartile( double[] data, int quartile) 
		{
			if (quartile < 0 || quartile > 4) {
				InvalidArgumentException e=
					new InvalidArgumentException ("Quartile must be between zero and four.");
				throw e;
			}		
            
            if (quartile == 0)
                return MinValue(data);
            if (quartile == 4)
                return MaxValue(data);
                
			return Percentile(data, (double)(quartile)/4);
		}
		#endregion	

        /// <summary>
        /// Computes the nth percentile of a data set.
        /// </summary>
        /// <param name="data">
        /// A DoubleVector.
        /// </param>
        /// <param name="n">
        /// A double between zero and one that indicates the percentile you want to compute.
        /// </param>
        /// <returns>The nth percentile.</returns>
        /// <remarks>
        /// When the data set has N values then 100/N percent of the
        /// area of the frequency histogram is to the left of the first greatest n^th^ percentile.
        /// In other words the n^th^ percentile is the smallest value greater than or equal to n of
        /// the data values.  Note that computation of sample quantiles is not standardized.
        /// Different sources in the literature and different software packages
        /// use different methods to compute quantiles.  Make sure you know what
        /// method is being used before drawing inferences from computed 
        /// quantiles.
        /// </remarks>
		public static double Percentile(DoubleVector data, double n) 
		{             
			// n is a fraction in [0, 1], not a percent, so 0.25 is the 25th percentile.
			if ( n < 0.0 || n > 1.0 ) {
				throw new InvalidArgumentException( "Percentile must be between zero and one." );
			}
            
            // The ends skip the sort and use the min and max directly. These give the same values
            // as indices 0 and N-1 of the sorted data.
            if (n == 0)
                return NMathFunctions.MinValue(data);
            if (n == 1)
                return NMathFunctions.MaxValue(data);

			DoubleVector sorted = Sort(data);
            // d is the fractional position in the sorted data. Example: N = 5 and n = 0.3 give d =
            // 1.2, so i = 1, j = 2 and the result is sorted[1] + 0.2*(sorted[2]-sorted[1]).
            double d = n * (sorted.Length - 1);
        	int i = (int)Math.Floor(d);
            int j = (int)Math.Ceiling(d);
                        
			// When d is a whole number the percentile falls exactly on an element and needs no
			// interpolation.
			if (i == j)
				return sorted[i];
            else
				return sorted[i] + (d - i) * (sorted[j] - sorted[i]);
		}

        /// <summary>
        /// Computes the nth percentile of a data set.
        /// </summary>
        /// <param name="data">
        /// An array of doubles.
        /// </param>
        /// <param name="n">
        /// A double between zero and one that indicates the percentile you want to compute.
        /// </param>
        /// <returns>The nth percentile.</returns>
        /// <remarks>
        /// <p>When the data set has N values then 100/N percent of the
        /// area of the frequency histogram is to the left of the first greatest n^th^ percentile.
        /// In other words the n^th^ percentile is the smallest value greater than or equal to n of
        /// the data values.</p>
        /// <p>Note that computation of sample quantiles is not standardized.
        /// Different sources in the literature and different software packages
        /// use different methods to compute quantiles.  Make sure you know what
        /// method is being used before drawing inferences from computed 
        /// quantiles.</p>
        /// </remarks>
		public static double Percentile(double[] data, double n) 
		{             
			if ( n < 0.0 || n > 1.0 ) {
				throw new InvalidArgumentException( "Percentile must be between zero and one." );
			}
            
            if (n == 0)
                return MinValue(data);
            if (n == 1)
                return MaxValue(data);

			double[] sorted = Sort(data);
            // This uses the same positional rule as the DoubleVector overload.
            double d = n * (sorted.Length - 1);
        	int i = (int)Math.Floor(d);
            int j = (int)Math.Ceiling(d);
                        
			if (i == j)
				return sorted[i];
            else
				return sorted[i] + (d - i) * (sorted[j] - sorted[i]);
		}

        /// <summary>
        /// Computes the nth percentile of a data set.
        /// </summary>
        /// <param name="data">
        /// An array of integers.
        /// </param>
        /// <param name="n">
        /// A double between zero and one that indicates the percentile you want to compute.
        /// </param>
        /// <returns>The nth percentile.</returns>
        /// <remarks>
        /// When the data set has N values then 100/N percent of the
        /// area of the frequency histogram is to the left of the first greatest n^th^ percentile.
        /// In other words the n^th^ percentile is the smallest value greater than or equal to n of
        /// the data values.  Note that computation of sample quantiles is not standardized.
        /// Different sources in the literature and different software packages
        /// use different methods to compute quantiles.  Make sure you know what
        /// method is being used before drawing inferences from computed 
        /// quantiles.
        /// </remarks>
		public static double Percentile(int[] data, double n) 
		{
			if ( n < 0.0 || n > 1.0 ) {
				throw new InvalidArgumentException( "Percentile must be between zero and one." );
			}
            
            if (n == 0)
                return MinValue(data);
            if (n == 1)
                return MaxValue(data);
                
			// The array is sorted on a copy, so the caller's array keeps its order.
			int[] sorted = (int[]) data.Clone();
            Array.Sort(sorted);
            double d = n * (sorted.Length - 1);
        	int i = (int)Math.Floor(d);
            int j = (int)Math.Ceiling(d);
                        
			if (i == j)
				return sorted[i];
            else
				return sorted[i] + (d - i) * (sorted[j] - sorted[i]);
		}

        /// <summary>
        /// Computes the nth percentile of a data set.
        /// </summary>
        /// <param name="data">
        /// A DCA column.
        /// </param>
        /// <param name="n">
        /// A double between zero and one that indicates the percentile you want to compute.
        /// </param>
        /// <returns>The nth percentile.</returns>
        /// <remarks>
        /// When the data set has N values then 100/N percent of the
        /// area of the frequency histogram is to the left of the first greatest n^th^ percentile.
        /// In other words the n^th^ percentile is the smallest value greater than or equal to n of
        /// the data values.  Note that computation of sample quantiles is not standardized.
        /// Different sources in the literature and different software packages
        /// use different methods to compute quantiles.  Make sure you know what
        /// method is being used before drawing inferences from computed 
        /// quantiles.
        /// </remarks>
		public static double Percentile(IDFColumn data, double n) 
		{
			if ( n < 0.0 || n > 1.0 ) {
				throw new InvalidArgumentException( "Percentile must be between zero and one." );
			}
            
            if (n == 0)
                return MinValue(data);
            if (n == 1)
                return MaxValue(data);

            if (data is DFNumericColumn) {
                DFNumericColumn col = (DFNumericColumn)Sort(data);
                
                // This uses the same positional rule as the array overloads, applied to the sorted
                // column.
                double d = n * (col.Count - 1);
                int i = (int)Math.Floor(d);
                int j = (int)Math.Ceiling(d);
                            
                if (i == j)
                    return col[i];

                return col[i] + (d - i) * (col[j] - col[i]);
            }
            if (data is DFIntColumn) {
                DFIntColumn col = (DFIntColumn)Sort(data);

                double d = n * (col.Count - 1);
                int i = (int)Math.Floor(d);
                int j = (int)Math.Ceiling(d);
                            
                if (i == j)
                    return col[i];

                return col[i] + (d - i) * (col[j] - col[i]);
            }
			else {
                // Other column types are converted element by element and handed to the double[]
                // overload. The first value that cannot be parsed stops the conversion with a
                // format conversion error.
                double[] converted = new double[data.Count];
                try {
                    for ( int i = 0; i < converted.Length; i++ )
                        converted[i] = ConvertToDouble(data[i]);
                }
                catch ( FormatException x ) {
                    throw new NMathFormatConvertException( "Percentile", DOUBLE, x );
                }
				
				return Percentile( converted, n );
			}
		}
	}
}
