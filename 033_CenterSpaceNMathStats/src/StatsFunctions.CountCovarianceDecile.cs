using System;
using System.Collections;
using System.Security.Permissions;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Stats
{
	#region StatsFunctions

	public partial class StatsFunctions : NMathFunctions
	{
        #region Static properties and methods

        /// <overloads>
        ///   Returns the correlation coefficient of a double array of 
        ///   dependent data pairs, ignoring missing values.
        /// </overloads>
        /// <summary>
        ///   Returns the correlation coefficient of an integer array of 
        ///   dependent data pairs, ignoring missing values.
        /// </summary>
        /// <remarks>
        ///   <para>
        ///     NaNCorrelation treats values of Double.NaN as missing data. 
        ///     The calculation is done considering only those pairs in
        ///     data1 and data2 where data1[n] is not Double.NaN and data2[n]
        ///     is not Double.NaN.
        ///   </para>
        /// </remarks>
        /// <param name="data1">
        ///   Array of double data.
        /// </param>
        /// <param name="data2">
        ///   Array of double data, assumed to be dependent on data1.
        /// </param>
        /// <returns>
        ///   A double.
        /// </returns>
        public static double NaNCorrelation(int[] data1, double[] data2)
        {
          // Pairs are taken only up to the shorter array, so extra trailing elements in the longer
          // one are ignored rather than reported as a size mismatch.
          int n = (data1.Length < data2.Length) ? data1.Length : data2.Length;
          ArrayList pairs = new ArrayList();
          int i;
          for (i = 0; i < n; i++)
          {
              // An int element has no NaN value, so only the double side decides whether index i
              // is a usable pair.
              if (!(Double.IsNaN(data2[i]))) pairs.Add(i);
          }
          // With no usable pairs, every mean below would be 0/0. The call fails here instead.
          if (pairs.Count == 0)
          {
            throw new InvalidArgumentException(
              "Data in NaNCorrelation has zero non-NaN pairs.");
          }
									
          double dataSum1 = 0.0;
          double dataSum2 = 0.0;
          // Means are taken over the kept pairs only. A value whose partner is missing does not
          // shift its own column's mean.
          for (i = 0; i < pairs.Count; i++)
          {
            dataSum1 += data1[(int)pairs[i]];
            dataSum2 += data2[(int)pairs[i]];
          }									
          double dataAvg1 = dataSum1 / pairs.Count;
          double dataAvg2 = dataSum2 / pairs.Count;

          double crossSum = 0.0;
          // The cross products need the finished means, so this pass cannot be merged with the
          // summing pass above.
          for (i = 0; i < pairs.Count; i++)
          {
            crossSum += (data1[(int)pairs[i]] - dataAvg1) *
              (data2[(int)pairs[i]] - dataAvg2);
          }
										
          // Both the covariance and the standard deviations divide by the pair count (the biased
          // form). The common factor cancels in the ratio, so the correlation is the same as with
          // n - 1.
          double covar = crossSum / pairs.Count;

          // The sums are reused to hold squared deviations, so they must be reset after the means
          // have been taken from them.
          dataSum1 = 0.0;
          dataSum2 = 0.0;
          for (i = 0; i < pairs.Count; i++)
          {
            dataSum1 += (data1[(int)pairs[i]] - dataAvg1) * 
              (data1[(int)pairs[i]] - dataAvg1);
            dataSum2 += (data2[(int)pairs[i]] - dataAvg2) *
              (data2[(int)pairs[i]] - dataAvg2);
          }										
          // Each standard deviation is the root of the mean squared deviation over the same
          // retained pairs. This keeps numerator and denominator on one sample.
          double stddev1 = Math.Sqrt(dataSum1 / pairs.Count);
          double stddev2 = Math.Sqrt(dataSum2 / pairs.Count);
          // If either side is constant over the kept pairs, its deviation is zero and the division
          // follows IEEE rules rather than throwing.
          return covar / (stddev1 * stddev2);
        }

        /// <summary>
        ///   Returns the correlation coefficient of an IDFColumn of dependent 
        ///   data pairs, ignoring missing values.
        /// </summary>
        /// <remarks>
        ///   <para>
        ///     NaNCorrelation treats values of Double.NaN as missing data. 
        ///     The calculation is done considering only those pairs in
        ///     data1 and data2 where both data1[n] and data2[n] are not
        ///     Double.NaN.
        ///   </para>
        /// </remarks>
        /// <param name="data1">
        ///   The first element of the pair for which to compute covariance.
        /// </param>
        /// <param name="data2">
        ///   The second element of the pair for which to compute covariance.
        /// </param>
        /// <returns>
        ///   A double.
        /// </returns>
        public static double NaNCorrelation(IDFColumn data1, IDFColumn data2)
        {
            double correlation;
            double dataSum1 = 0.0;
            double dataSum2 = 0.0;
            double dataAvg1, dataAvg2;
            double crossSum = 0.0;
            double stddev1, stddev2, covar;
            // As with the array overload, only rows present in both columns are considered, up to
            // the shorter column's count.
            int n = (data1.Count < data2.Count) ? data1.Count : data2.Count;
            ArrayList pairList = new ArrayList();
            for (int i = 0; i < n; i++)
            {
                // Missingness is decided by each column's IsMissing, not by testing for NaN. This
                // lets non-numeric columns take part.
                if (!(data1.IsMissing(i)) && !(data2.IsMissing(i))) 
                    pairList.Add(i);
            }		
            int numPairs = pairList.Count;
                        
			// The empty check comes before any type dispatch, so no branch divides by a zero pair
			// count.
			if (numPairs == 0)
			{
				throw new InvalidArgumentException(
					"Data in NaNCorrelation has zero pairs without missing values.");
			}
			
			// The column types are dispatched so that numeric and int columns are read through
			// their typed indexers. Any other column type goes through ConvertToDouble, which can
			// throw FormatException.
			if (data1 is DFNumericColumn)
			{
                DFNumericColumn dc1 = (DFNumericColumn)data1;

                if (data2 is DFNumericColumn)
				{
                    DFNumericColumn dc2 = (DFNumericColumn)data2;
                    for (int i = 0; i < numPairs; i++)
                    {
                        dataSum1 += dc1[(int)pairList[i]];
                        dataSum2 += dc2[(int)pairList[i]];
                    }
                    dataAvg1 = dataSum1 / numPairs;
                    dataAvg2 = dataSum2 / numPairs;
                    for (int i = 0; i < numPairs; i++)
                        crossSum += (dc1[(int)pairList[i]] - dataAvg1) * 
                            (dc2[(int)pairList[i]] - dataAvg2);
                    dataSum1 = 0.0;
                    dataSum2 = 0.0;
                    for (int i = 0; i < numPairs; i++)
                    {
                        dataSum1 += (dc1[(int)pairList[i]] - dataAvg1) *
                            (dc1[(int)pairList[i]] - dataAvg1);
                        dataSum2 += (dc2[(int)pairList[i]] - dataAvg2) *
                            (dc2[(int)pairList[i]] - dataAvg2);
                    }
				}		
				else if (data2 is DFIntColumn)
				{
					DFIntColumn dc2 = (DFIntColumn)data2;
					for (int i = 0; i < numPairs; i++)
					{
						dataSum1 += dc1[(int)pairList[i]];
						dataSum2 += dc2[(int)pairList[i]];
					}
                    dataAvg1 = dataSum1 / numPairs;
                    dataAvg2 = dataSum2 / numPairs;
					for (int i = 0; i < numPairs; i++)
						crossSum += (dc1[(int)pairList[i]] - dataAvg1) * 
									(dc2[(int)pairList[i]] - dataAvg2);
					dataSum1 = 0.0;
					dataSum2 = 0.0;
					for (int i = 0; i < numPairs; i++)
					{
						dataSum1 += (dc1[(int)pairList[i]] - dataAvg1) *
									(dc1[(int)pairList[i]] - dataAvg1);
						dataSum2 += (dc2[(int)pairList[i]] - dataAvg2) *
									(dc2[(int)pairList[i]] - dataAvg2);
					}
				}
				else
				{
					// Only data2 needs conversion in this branch, so only it can raise a
					// FormatException, which is rewrapped with the method name.
					try
					{
						for (int i = 0; i < numPairs; i++)
						{
							dataSum1 += dc1[(int)pairList[i]];
							dataSum2 += ConvertToDouble(data2[(int)pairList[i]]);
						}
                        dataAvg1 = dataSum1 / numPairs;
                        dataAvg2 = dataSum2 / numPairs;
						for (int i = 0; i < numPairs; i++)
							crossSum += (dc1[(int)pairList[i]] - dataAvg1) * 
										(ConvertToDouble(data2[(int)pairList[i]]) - dataAvg2);
						dataSum1 = 0.0;
						dataSum2 = 0.0;
						for (int i = 0; i < numPairs; i++)
						{
							dataSum1 += (dc1[(int)pairList[i]] - dataAvg1) *
									    (dc1[(int)pairList[i]] - dataAvg1);
							dataSum2 += (ConvertToDouble(data2[(int)pairList[i]]) - dataAvg2) *
									    (ConvertToDouble(data2[(int)pairList[i]]) - dataAvg2);
						}
					}
                    catch (FormatException e)
                    {
                        // The FormatException is wrapped so callers see which method and target
                        // type failed, with the original exception as the inner one.
                        throw new NMathFormatConvertException("NaNCorrelation",
                            DOUBLE, e);
                    }
				}
			}
			else if (data1 is DFIntColumn)
			{
				DFIntColumn dc1 = (DFIntColumn)data1;
				if (data2 is DFNumericColumn)
				{
					DFNumericColumn dc2 = (DFNumericColumn)data2;
					for (int i = 0; i < numPairs; i++)
					{
						dataSum1 += dc1[(int)pairList[i]];
						dataSum2 += dc2[(int)pairList[i]];
					}
                    dataAvg1 = dataSum1 / numPairs;
                    dataAvg2 = dataSum2 / numPairs;
					for (int i = 0; i < numPairs; i++)
						crossSum += (dc1[(int)pairList[i]] - dataAvg1) * 
									(dc2[(int)pairList[i]] - dataAvg2);
					dataSum1 = 0.0;
					dataSum2 = 0.0;
					for (int i = 0; i < numPairs; i++)
					{
						dataSum1 += (dc1[(int)pairList[i]] - dataAvg1) *
									(dc1[(int)pairList[i]] - dataAvg1);
						dataSum2 += (dc2[(int)pairList[i]] - dataAvg2) *
									(dc2[(int)pairList[i]] - dataAvg2);
					}
				}		
				else if (data2 is DFIntColumn)
				{
					DFIntColumn dc2 = (DFIntColumn)data2;
					for (int i = 0; i < numPairs; i++)
					{
						dataSum1 += dc1[(int)pairList[i]];
						dataSum2 += dc2[(int)pairList[i]];
					}
                    dataAvg1 = dataSum1 / numPairs;
                    dataAvg2 = dataSum2 / numPairs;
					for (int i = 0; i < numPairs; i++)
						crossSum += (dc1[(int)pairList[i]] - dataAvg1) * 
									(dc2[(int)pairList[i]] - dataAvg2);
					dataSum1 = 0.0;
					dataSum2 = 0.0;
					for (int i = 0; i < numPairs; i++)
					{
						dataSum1 += (dc1[(int)pairList[i]] - dataAvg1) *
									(dc1[(int)pairList[i]] - dataAvg1);
						dataSum2 += (dc2[(int)pairList[i]] - dataAvg2) *

									(dc2[(int)pairList[i]] - dataAvg2);
					}
				}
				else
				{
					try
					{
						for (int i = 0; i < numPairs; i++)
						{
							dataSum1 += dc1[(int)pairList[i]];
							dataSum2 += ConvertToDouble(data2[(int)pairList[i]]);
						}
                        dataAvg1 = dataSum1 / numPairs;
                        dataAvg2 = dataSum2 / numPairs;
						for (int i = 0; i < numPairs; i++)
							crossSum += (dc1[(int)pairList[i]] - dataAvg1) * 
										(ConvertToDouble(data2[(int)pairList[i]]) - dataAvg2);
						dataSum1 = 0.0;
						dataSum2 = 0.0;
						for (int i = 0; i < numPairs; i++)
						{
							dataSum1 += (dc1[(int)pairList[i]] - dataAvg1) *
									    (dc1[(int)pairList[i]] - dataAvg1);
							dataSum2 += (ConvertToDouble(data2[(int)pairList[i]]) - dataAvg2) *
									    (ConvertToDouble(data2[(int)pairList[i]]) - dataAvg2);
						}
					}
                    catch (FormatException e)
                    {
                        throw new NMathFormatConvertException("NaNCorrelation",
                            DOUBLE, e);
                    }
				}
			}
			else           
			{
				// Here data1 is of a generic column type, so every read of it may fail to convert.
				// All three inner cases therefore share a single try.
				try
				{
					if (data2 is DFNumericColumn)
					{
						DFNumericColumn dc2 = (DFNumericColumn)data2;
						for (int i = 0; i < numPairs; i++)
						{
							dataSum1 += ConvertToDouble(data1[(int)pairList[i]]);
							dataSum2 += dc2[(int)pairList[i]];
						}
                        dataAvg1 = dataSum1 / numPairs;
                        dataAvg2 = dataSum2 / numPairs;
						for (int i = 0; i < numPairs; i++)
							crossSum += (ConvertToDouble(data1[(int)pairList[i]]) - dataAvg1) * 
										(dc2[(int)pairList[i]] - dataAvg2);
                        dataSum1 = 0.0;
                        dataSum2 = 0.0;
						for (int i = 0; i < numPairs; i++)
						{
							dataSum1 += (ConvertToDouble(data1[(int)pairList[i]]) - dataAvg1) *
									    (ConvertToDouble(data1[(int)pairList[i]]) - dataAvg1);
							dataSum2 += (dc2[(int)pairList[i]] - dataAvg2) *
									    (dc2[(int)pairList[i]] - dataAvg2);
						}
					}		
					else if (data2 is DFIntColumn)
					{
						DFIntColumn dc2 = (DFIntColumn)data2;
						for (int i = 0; i < numPairs; i++)
						{
							dataSum1 += ConvertToDouble(data1[(int)pairList[i]]);
							dataSum2 += dc2[(int)pairList[i]];
						}
                        dataAvg1 = dataSum1 / numPairs;
                        dataAvg2 = dataSum2 / numPairs;
						for (int i = 0; i < numPairs; i++)
							crossSum += (ConvertToDouble(data1[(int)pairList[i]]) - dataAvg1) * 
										(dc2[(int)pairList[i]] - dataAvg2);
                        dataSum1 = 0.0;
                        dataSum2 = 0.0;
						for (int i = 0; i < numPairs; i++)
						{
							dataSum1 += (ConvertToDouble(data1[(int)pairList[i]]) - dataAvg1) *
									    (ConvertToDouble(data1[(int)pairList[i]]) - dataAvg1);
							dataSum2 += (dc2[(int)pairList[i]] - dataAvg2) *
									    (dc2[(int)pairList[i]] - dataAvg2);
						}
					}
					else
					{
						// Neither column has a typed indexer in this case, so each value is
						// converted again in every pass rather than cached.
						for (int i = 0; i < numPairs; i++)
						{
							dataSum1 += ConvertToDouble(data1[(int)pairList[i]]);
							dataSum2 += ConvertToDouble(data2[(int)pairList[i]]);
						}
                        dataAvg1 = dataSum1 / numPairs;
                        dataAvg2 = dataSum2 / numPairs;
						for (int i = 0; i < numPairs; i++)
							crossSum += (ConvertToDouble(data1[(int)pairList[i]]) - dataAvg1) * 
										(ConvertToDouble(data2[(int)pairList[i]]) - dataAvg2);
                        dataSum1 = 0.0;
                        dataSum2 = 0.0;
						for (int i = 0; i < numPairs; i++)
						{
							dataSum1 += (ConvertToDouble(data1[(int)pairList[i]]) - dataAvg1) *
									    (ConvertToDouble(data1[(int)pairList[i]]) - dataAvg1);
							dataSum2 += (ConvertToDouble(data2[(int)pairList[i]]) - dataAvg2) *
									    (ConvertToDouble(data2[(int)pairList[i]]) - dataAvg2);
						}
					}
				}
                catch (FormatException e)
                {
                    throw new NMathFormatConvertException("NaNCorrelation",
                        DOUBLE, e);
                }
			}

            // The final formula is shared by all nine type combinations. Every branch must leave
            // crossSum, dataSum1 and dataSum2 as the deviation sums over the kept pairs.
            covar = crossSum / numPairs;
            stddev1 = Math.Sqrt(dataSum1 / numPairs);
            stddev2 = Math.Sqrt(dataSum2 / numPairs);
            // The divisions use the pair count, as in the array overload, so the correlation does
            // not depend on the bias setting.
            correlation = covar / (stddev1 * stddev2);
            return correlation;			
        }

        /// <overloads>
        ///   Returns the number of data points, counting NaN and NULL  
        ///   data.
        /// </overloads>
        /// <summary>
        ///   Returns the number of data points, including NaN, of an double 
        ///   array.
        /// </summary>
        /// <param name="data">
        ///   AN array of doubles.
        /// </param>
        /// <returns>
        ///   An integer.
        /// </returns>
        /// <remarks>
        ///   <seealso cref="NaNCount"/> to count non-missing values 
        ///   only.
        /// </remarks>
        public static int Count(DoubleVector data)
        {
            // The length includes NaN entries. NaNCount excludes them.
            return data.Length;
        }

        /// <summary>
        ///   Returns the number of data points, including NaN, of an double 
        ///   array.
        /// </summary>
        /// <param name="data">
        ///   AN Array of doubles.
        /// </param>
        /// <returns>
        ///   An integer.
        /// </returns>
        /// <remarks>
        ///   <seealso cref="NaNCount"/> to count non-missing values 
        ///   only.
        /// </remarks>
        public static int Count(double[] data)
        {
            return data.Length;
        }
 
        /// <summary>
        ///   Returns the number of data points, including NULL, of an 
        ///   integer array.
        /// </summary>
        /// <param name="data">
        ///   AN Array of integers.
        /// </param>
        /// <returns>
        ///   An integer.
        /// </returns>
        public static int Count(int[] data)
        {
            return data.Length;
        }

        /// <summary>
        ///   Returns the number of data points, including missing values,
        ///   of a data frame column.
        /// </summary>
        /// <param name="data">
        ///   An IDFColumn.
        /// </param>
        /// <returns>
        ///   An integer.
        /// </returns>
        /// <remarks>
        ///   <seealso cref="NaNCount(IDFColumn)"/> to count non-missing 
        ///   values only.
        /// </remarks>
        public static int Count(IDFColumn data)
        {
            // The count includes missing entries. NaNCount(IDFColumn) excludes them using
            // IsMissing.
            return data.Count;
        }

        /// <overloads>
        ///   Returns the number of data points, not counting NaN or NULL data.
        /// </overloads>
        /// <summary>
        ///   Returns the number of data points, not counting NaN data.
        /// </summary>
        /// <param name="data">
        ///   DoubleVector of data.
        /// </param>
        /// <returns>
        ///   An integer.
        /// </returns>
        public static int NaNCount(DoubleVector data)
        {
            int count = 0;
            for (int i = 0; i < data.Length; i++)
            {
                // NaN never equals itself, so it must be detected with IsNaN rather than compared.
                if (!Double.IsNaN(data[i])) count++;
            }
            return count;
        }

        /// <summary>
        ///   Returns the number of data points, not counting NaN data.
        /// </summary>
        /// <param name="data">
        ///   Array of doubles.
        /// </param>
        /// <returns>
        ///   An integer.
        /// </returns>
        public static int NaNCount(double[] data)
        {
            int count = 0;
            for (int i = 0; i < data.Length; i++)
            {
                if (!Double.IsNaN(data[i])) count++;
            }
            return count;
        }
 
        /// <summary>
        ///   Returns the number of data points, not counting missing values, 
        ///   of an IDFColumn.
        /// </summary>
        /// <param name="data">
        ///   An IDFColumn.
        /// </param>
        /// <returns>
        ///   An Integer.
        /// </returns>
        public static int NaNCount(IDFColumn data)
        {
            int count = 0;
            for (int i = 0; i < data.Count; i++)
            {
                // Missingness is whatever the column reports, which need not be a NaN value.
                if (!data.IsMissing(i)) count++;
            }
            return count;
        }

        /// <overloads>
        ///   Returns a count of the number of occurrences of each value in an 
        ///   array, DoubleVector, integer array or IDFColumn.
        ///  </overloads>
        /// <summary>
        ///   Returns a count of the number of occurrences of each value in a 
        ///   DoubleVector.
        /// </summary>
        /// <param name="data">
        ///   A DoubleVector.
        /// </param>
        /// <returns>
        ///   An IDictionary of counts.
        /// </returns>
        /// <remarks>
        ///   <para>
        ///     The keys in the dictionary are the unique values of the
        ///     DoubleVector, and the values are the counts.
        ///   </para>
        /// </remarks>
        public static IDictionary Counts(DoubleVector data)
        {
            // A Hashtable keyed by boxed value. Equal values share a key through Equals and
            // GetHashCode, and an empty input gives an empty table.
            IDictionary counts = new Hashtable();

            for (int i = 0; i < data.Length; i++)
            {
                int count = 1;

                // The first time a value is seen it is added with count 1. Later occurrences read
                // back the boxed count, increment it and store it again.
                if (counts.Contains(data[i]))
                {
                    count = (int)counts[data[i]];
                    count++;
                    counts[data[i]] = count;
                }
                else
                {
                    counts.Add(data[i], count);
                }
            }

            return counts;
        }

        /// <summary>
        ///   Returns a count of the number of occurrences of each value in a
        ///   double array.
        /// </summary>
        /// <param name="data">
        ///   A double array.
        /// </param>
        /// <returns>
        ///   An IDictionary of counts.
        /// </returns>
        /// <remarks>
        ///   <para>
        ///     The keys in the dictionary are the unique values of the
        ///     double array, and the values are the counts.
        ///   </para>
        /// </remarks>
        public static IDictionary Counts(double[] data)
        {
            // Same tally as the DoubleVector overload. Keys are boxed doubles, so 0.0 and -0.0
            // compare equal under Double.Equals and share one key.
            IDictionary counts = new Hashtable();

            for (int i = 0; i < data.Length; i++)
            {
                int count = 1;

                if (counts.Contains(data[i]))
                {
                    count = (int)counts[data[i]];
                    count++;
                    counts[data[i]] = count;
                }
                else
                {
                    counts.Add(data[i], count);
                }
            }

            return counts;
        }

        /// <summary>
        ///   Returns a count of the number of occurrences of each value in an 
        ///   integer array.
        /// </summary>
        /// <param name="data">
        ///   An integer array.
        /// </param>
        /// <returns>
        ///   An IDictionary of counts.
        /// </returns>
        /// <remarks>
        ///   <para>
        ///     The keys in the dictionary are the occurring values of the
        ///     integer array, and the values are the counts.
        ///   </para>
        /// </remarks>
        public static IDictionary Counts(int[] data)
        {
            // Keys are boxed ints, so each distinct integer gets its own entry.
            IDictionary counts = new Hashtable();

            for (int i = 0; i < data.Length; i++)
            {
                int count = 1;

                if (counts.Contains(data[i]))
                {
                    count = (int)counts[data[i]];
                    count++;
                    counts[data[i]] = count;
                }
                else
                {
                    counts.Add(data[i], count);
                }
            }
            return counts;
        }
			
        /// <summary>
        ///   Returns a count of the number of occurrences of each value in an 
        ///   IDFColumn.
        /// </summary>
        /// <param name="data">
        ///   An IDFColumn.
        /// </param>
        /// <returns>
        ///   An IDictionary of counts.
        /// </returns>
        /// <remarks>
        ///   <para>
        ///     The keys in the dictionary are the unique values of the
        ///     IDFColumn, and the values are the counts.
        ///   </para>
        /// </remarks>
        public static IDictionary Counts(IDFColumn data)
        {
            // Each key is the column's indexer result, so missing entries are counted under
            // whatever value the column returns for them.
            IDictionary counts = new Hashtable();
			
            for (int i = 0; i < data.Count; i++)
            {
                int count = 1;
				
                if (counts.Contains(data[i]))
                {
                    count = (int)counts[data[i]];
                    count++;
                    counts[data[i]] = count;
                }
                else
                {
                    counts.Add(data[i], count);
                }
            }
            return counts;
        }
			
        /// <overloads>
        ///   Returns the covariance of two arrays, DoubleVector, integer 
        ///   arrays, and IDFColumns of data.
        /// </overloads> 
        /// <summary>
        ///   Returns the covariance of two DoubleVectors.
        /// </summary>
        /// <param name="data1">
        ///   The first DoubleVector of data.
        /// </param>
        /// <param name="data2">
        ///   The second DoubleVector of data.
        /// </param>
        /// <returns>
        ///   A double.
        /// </returns>
        /// <remarks>
        ///   <para>
        ///     The type of covariance calculation (unbiased or maximum
        ///     likelihood) is controlled by the global bias setting,
        ///     <see cref="StatsSettings.Bias"/>, which defaults to
        ///     <see cref="BiasType.Biased"/>.
        ///   </para>
        /// </remarks>
        public static double Covariance(DoubleVector data1, DoubleVector data2)
        {
            // Uses the global bias setting, so the result can change when StatsSettings.Bias is
            // changed elsewhere.
            return Covariance(data1, data2, StatsSettings.Bias);
        }

        /// <summary>
        ///   Returns the covariance of two double arrays.
        /// </summary>
        /// <param name="data1">
        ///   The first set of data for which to compute covariance.
        /// </param>
        /// <param name="data2">
        ///   The second set of data for which to compute covariance.
        /// </param>
        /// <returns>
        ///   A double.
        /// </returns>
        /// <remarks>
        ///   <para>
        ///     The type of covariance calculation (unbiased or maximum
        ///     likelihood) is controlled by the global bias setting,
        ///     <see cref="StatsSettings.Bias"/>, which defaults to
        ///     <see cref="BiasType.Biased"/>.
        ///   </para>
        /// </remarks>
        public static double Covariance(double[] data1, double[] data2)
        {
            return Covariance(data1, data2, StatsSettings.Bias);
        }

        /// <summary>
        ///   Returns the covariance of two integer arrays.
        /// </summary>
        /// <param name="data1">
        ///   The first set of data for which to compute covariance.
        /// </param>
        /// <param name="data2">
        ///   The second set of data for which to compute covariance.
        /// </param>
        /// <returns>
        ///   A double.
        /// </returns>
        /// <remarks>
        ///   <para>
        ///     The type of covariance calculation (unbiased or maximum
        ///     likelihood) is controlled by the global bias setting,
        ///     <see cref="StatsSettings.Bias"/>, which defaults to
        ///     <see cref="BiasType.Biased"/>.
        ///   </para>
        /// </remarks>
        public static double Covariance(int[] data1, int[] data2)
        {
            return Covariance(data1, data2, StatsSettings.Bias);
        }
 
        /// <summary>
        ///   Returns the covariance of two IDFColumns of data.
        /// </summary>
        /// <param name="data1">
        ///   The first IDFColumn for which to compute covariance.
        /// </param>
        /// <param name="data2">
        ///   The second IDFColumn for which to compute covariance.
        /// </param>
        /// <returns>
        ///   A double.
        /// </returns>
        /// <remarks>
        ///   <para>
        ///     The type of covariance calculation (unbiased or maximum
        ///     likelihood) is controlled by the global bias setting,
        ///     <see cref="StatsSettings.Bias"/>, which defaults to
        ///     <see cref="BiasType.Biased"/>.
        ///   </para>
        /// </remarks>
        public static double Covariance(IDFColumn data1, IDFColumn data2)
        {
            return Covariance(data1, data2, StatsSettings.Bias);
        }

        /// <overloads>
        ///   Returns the covariance of two arrays, DoubleVector, integer 
        ///   arrays, or IDFColumns of dependent data pairs, ignoring missing 
        ///   values.
        /// </overloads>
        /// <summary>
        ///    Returns the covariance of two DoubleVectors of dependent data
        ///    pairs, ignoring missing values (Double.NaN).
        /// </summary>
        /// <remarks>
        ///   <para>
        ///     NaNCovariance treats values of Double.NaN as missing data.
        ///     The calculation is done considering only those pairs where
        ///     neither element is Double.NaN. The type of bias calculation
        ///     (biased or maximum likelihood) is controlled by the global
        ///     setting, <see cref="StatsSettings.Bias"/>, which defaults
        ///     to <see cref="BiasType.Biased"/>.
        ///   </para>
        /// </remarks>
        /// <param name="data1">
        ///   The first DoubleVector of data.
        /// </param>
        /// <param name="data2">
        ///   The second DoubleVector of data.  Assumed to be dependent on 
        ///   data1.
        /// </param>
        /// <returns>
        ///   A double.
        /// </returns>
        public static double NaNCovariance(DoubleVector data1, DoubleVector data2)
        {
          // Delegates with the current global bias setting. The pair filtering is done by the
          // three-argument overload.
          return NaNCovariance(data1, data2, StatsSettings.Bias);
        }
 
        /// <summary>
        ///    Returns the covariance of two double arrays of dependent data
        ///    pairs, ignoring missing values (Double.NaN).
        /// </summary>
        /// <remarks>
        ///   <para>
        ///     NaNCovariance treats values of Double.NaN as missing data.
        ///     The calculation is done considering only those pairs where
        ///     neither element is Double.NaN. The type of bias calculation
        ///     (biased or maximum likelihood) is controlled by the global
        ///     setting, <see cref="StatsSettings.Bias"/>, which defaults
        ///     to <see cref="BiasType.Biased"/>.
        ///   </para>
        /// </remarks>
        /// <param name="data1">
        ///   The first double array of data.
        /// </param>
        /// <param name="data2">
        ///   The second double array of data.  Assumed to be dependent on 
        ///   data1.
        /// </param>
        /// <returns>
        ///   A double.
        /// </returns>
        public static double NaNCovariance(double[] data1, double[] data2)
        {
          return NaNCovariance(data1, data2, StatsSettings.Bias);
        }	

        /// <summary>
        ///    Returns the covariance of two IDFColumn of dependent data
        ///    pairs, ignoring missing values (Double.NaN).
        /// </summary>
        /// <remarks>
        ///   <para>
        ///     NaNCovariance treats values of Double.NaN as missing data.
        ///     The calculation is done considering only those pairs where
        ///     neither element is Double.NaN. The type of bias calculation
        ///     (biased or maximum likelihood) is controlled by the global
        ///     setting, <see cref="StatsSettings.Bias"/>, which defaults
        ///     to <see cref="BiasType.Biased"/>.
        ///   </para>
        /// </remarks>
        /// <param name="data1">
        ///   The first IDFColumn of data.
        /// </param>
        /// <param name="data2">
        ///   The second IDFColumn of data.  Assumed to be dependent on 
        ///   data1.
        /// </param>
        /// <returns>
        ///   A double.
        /// </returns>
        public static double NaNCovariance(IDFColumn data1, IDFColumn data2)
        {
          return NaNCovariance(data1, data2, StatsSettings.Bias);
        }
	
        /// <overloads>
        ///   Returns the covariance of two arrays, DoubleVector, integer 
        ///   arrays, or IDFColumns, specifying whether to use unbiased or
        ///   maximum likelihood estimation.
        /// </overloads>
        /// <summary>
        ///   Returns the covariance of two DoubleVectors, specifiying whether 
        ///   to use unbiased or maximum likelihood estimation.
        /// </summary>
        /// <param name="data1">
        ///   The first DoubleVector for which to compute covariance.
        /// </param>
        /// <param name="data2">
        ///   The second DoubleVector for which to compute covariance.
        /// </param>
        /// <param name="type">
        ///    A value specifying whether to use the unbiased or maximum
        ///    likelihood estimation covariance.
        /// </param>
        /// <returns>
        ///   A double.
        /// </returns>
        public static double Covariance(DoubleVector data1, DoubleVector data2, BiasType type)
        {
            // Plain covariance requires equal lengths. Unlike the NaN variants, it does not
            // truncate to the shorter input.
            if (data1.Length != data2.Length) 
                throw new MismatchedSizeException("Covariance",
                    data1.Length, data2.Length);
			
            // An empty input would make the means 0/0, so it is rejected after the size check.
            if (data1.Length == 0)
                throw new InvalidArgumentException("Data in covariance method has zero length.");
								
            double dataSum1 = 0.0;
            double dataSum2 = 0.0;
            for (int i = 0; i < data1.Length; i++)
            {
                dataSum1 += data1[i];
                dataSum2 += data2[i];
            }
            // The mean is computed before the cross products. The two-pass form avoids the
            // cancellation of the one-pass sum-of-products formula.
            double dataAvg1 = dataSum1 / data1.Length;
            double dataAvg2 = dataSum2 / data2.Length;

            double crossSum = 0.0;
            for (int i = 0; i < data1.Length; i++)
            {
                crossSum += (data1[i] - dataAvg1) * (data2[i] - dataAvg2);
            }
						
            // Biased divides by n and Unbiased by n - 1. For example, a cross sum of 6 over 4
            // points gives 1.5 biased and 2.0 unbiased.
            if (type == BiasType.Biased)
                return crossSum / data1.Length;
            else
                return crossSum / (data1.Length - 1);
        }

        /// <summary>
        ///   Returns the covariance of two double arrays, specifiying whether 
        ///   to use unbiased or maximum likelihood estimation.
        /// </summary>
        /// <param name="data1">
        ///   The first double array for which to compute covariance.
        /// </param>
        /// <param name="data2">
        ///   The second double array for which to compute covariance.
        /// </param>
        /// <param name="type">
        ///   A value specifying whether to use the unbiased or maximum
        ///   likelihood estimation covariance.
        /// </param>
        /// <returns>
        ///   A double.
        /// </returns>
        public static double Covariance(double[] data1, double[] data2, BiasType type)
        {
            // Same contract as the DoubleVector overload: the lengths must match and be non-zero.
            if (data1.Length != data2.Length) 
                throw new MismatchedSizeException("Covariance",
                    data1.Length, data2.Length);
			
            if (data1.Length == 0)
                throw new InvalidArgumentException("Data in covariance method has zero length.");
								
            double dataSum1 = 0.0;
            double dataSum2 = 0.0;
            for (int i = 0; i < data1.Length; i++)
            {
                dataSum1 += data1[i];
                dataSum2 += data2[i];
            }
            // The two lengths are equal here, so either length can serve as the divisor.
            double dataAvg1 = dataSum1 / data1.Length;
            double dataAvg2 = dataSum2 / data2.Length;

            double crossSum = 0.0;
            for (int i = 0; i < data1.Length; i++)
            {
                crossSum += (data1[i] - dataAvg1) * (data2[i] - dataAvg2);
            }
						
            if (type == BiasType.Biased)
                return crossSum / data1.Length;
            else
                return crossSum / (data1.Length - 1);
        }

        /// <summary>
        ///   Returns the covariance of two integer arrays, specifiying whether 
        ///   to use unbiased or maximum likelihood estimation.
        /// </summary>
        /// <param name="data1">
        ///   The first integer arraay for which to compute covariance.
        /// </param>
        /// <param name="data2">
        ///   The second integer array for which to compute covariance.
        /// </param>
        /// <param name="type">
        ///   A value specifying whether to use the unbiased or maximum
        ///   likelihood estimation covariance.
        /// </param>
        /// <returns>
        ///   A double.
        /// </returns>
        public static double Covariance(int[] data1, int[] data2, BiasType type)
        {
            // The int inputs are accumulated into double sums, so summing many large values cannot
            // overflow int.
            if (data1.Length != data2.Length) 
                throw new MismatchedSizeException("Covariance",
                    data1.Length, data2.Length);
			
            if (data1.Length == 0)
                throw new InvalidArgumentException("Data in covariance method has zero length.");
								
            double dataSum1 = 0.0;
            double dataSum2 = 0.0;
            for (int i = 0; i < data1.Length; i++)
            {
                dataSum1 += data1[i];
                dataSum2 += data2[i];
            }
            double dataAvg1 = dataSum1 / data1.Length;
            double dataAvg2 = dataSum2 / data2.Length;

            double crossSum = 0.0;
            for (int i = 0; i < data1.Length; i++)
            {
                // The subtraction of a double mean promotes each int element, so no product is
                // formed in integer arithmetic.
                crossSum += (data1[i] - dataAvg1) * (data2[i] - dataAvg2);
            }
						
            if (type == BiasType.Biased)
                return crossSum / data1.Length;
            else
                return crossSum / (data1.Length - 1);
        }

        /// <summary>
        ///   Returns the covariance of two IDFColumns, specifiying whether 
        ///   to use unbiased or maximum likelihood estimation.
        /// </summary>
        /// <param name="data1">
        ///   The first IDFColumn for which to compute covariance.
        /// </param>
        /// <param name="data2">
        ///   The second IDFColumn for which to compute covariance.
        /// </param>
        /// <param name="type">
        ///   A value specifying whether to use the unbiased or maximum
        ///   likelihood estimation covariance.
        /// </param>
        /// <returns>
        ///   A double.
        /// </returns>
        public static double Covariance(IDFColumn data1, IDFColumn data2, BiasType type)
        {
            // The columns must have equal counts. Missing values are not skipped here, so the
            // columns are expected to contain no missing entries; NaNCovariance is the variant
            // that drops them.
            if (data1.Count != data2.Count) 
                throw new MismatchedSizeException("Covariance",
                    data1.Count, data2.Count);
			
            if (data1.Count == 0)
                throw new InvalidArgumentException("Data in Covariance method has zero length.");
								
            // Every row counts as an observation, so numObs is also the divisor for the mean and
            // for the final result.
            int numObs = data1.Count;
            double dataSum1 = 0.0;
            double dataSum2 = 0.0;
            double dataAvg1, dataAvg2;
            double crossSum = 0.0;
			
            // The typed indexers of numeric and int columns are used directly. Other column types
            // fall back to ConvertToDouble inside a try, which turns a FormatException into an
            // NMathFormatConvertException.
            if (data1 is DFNumericColumn)
            {
                DFNumericColumn dc1 = (DFNumericColumn)data1;
                if (data2 is DFNumericColumn)
                {
                    DFNumericColumn dc2 = (DFNumericColumn)data2;
                    for (int i = 0; i < numObs; i++)
                    {
                        dataSum1 += dc1[i];
                        dataSum2 += dc2[i];
                    }
                    dataAvg1 = dataSum1 / numObs;
                    dataAvg2 = dataSum2 / numObs;
                    for (int i = 0; i < numObs; i++)
                        crossSum += (dc1[i] - dataAvg1) * (dc2[i] - dataAvg2);
                }		
                else if (data2 is DFIntColumn)
                {
                    DFIntColumn dc2 = (DFIntColumn)data2;
                    for (int i = 0; i < numObs; i++)
                    {
                        dataSum1 += dc1[i];
                        dataSum2 += dc2[i];
                    }
                    dataAvg1 = dataSum1 / numObs;
                    dataAvg2 = dataSum2 / numObs;
                    for (int i = 0; i < numObs; i++)
                        crossSum += (dc1[i] - dataAvg1) * (dc2[i] - dataAvg2);
                }
                else
                {
                    try
                    {
                        for (int i = 0; i < numObs; i++)
                        {
                            dataSum1 += dc1[i];
                            dataSum2 += ConvertToDouble(data2[i]);
                        }
                        dataAvg1 = dataSum1 / numObs;
                        dataAvg2 = dataSum2 / numObs;
                        for (int i = 0; i < numObs; i++)
                            crossSum += (dc1[i] - dataAvg1) * 
                                (ConvertToDouble(data2[i]) - dataAvg2);
                    }
                    catch (FormatException e)
                    {
                        throw new NMathFormatConvertException("Covariance", DOUBLE, e);
                    }
                }
            }
            else if (data1 is DFIntColumn)
            {
                DFIntColumn dc1 = (DFIntColumn)data1;
                if (data2 is DFNumericColumn)
                {
                    DFNumericColumn dc2 = (DFNumericColumn)data2;
                    for (int i = 0; i < numObs; i++)
                    {
                        dataSum1 += dc1[i];
                        dataSum2 += dc2[i];
                    }
                    dataAvg1 = dataSum1 / numObs;
                    dataAvg2 = dataSum2 / numObs;
                    for (int i = 0; i < numObs; i++)
                        crossSum += (dc1[i] - dataAvg1) * (dc2[i] - dataAvg2);
                }	
                else if (data2 is DFIntColumn)
                {
                    DFIntColumn dc2 = (DFIntColumn)data2;
                    for (int i = 0; i < numObs; i++)
                    {
                        dataSum1 += dc1[i];
                        dataSum2 += dc2[i];
                    }
                    dataAvg1 = dataSum1 / numObs;
                    dataAvg2 = dataSum2 / numObs;
                    for (int i = 0; i < numObs; i++)
                        crossSum += (dc1[i] - dataAvg1) * (dc2[i] - dataAvg2);
                }
                else
                {
                    try
                    {
                        for (int i = 0; i < numObs; i++)
                        {
                            dataSum1 += dc1[i];
                            dataSum2 += ConvertToDouble(data2[i]);
                        }
                        dataAvg1 = dataSum1 / numObs;
                        dataAvg2 = dataSum2 / numObs;
                        for (int i = 0; i < numObs; i++)
                            crossSum += (dc1[i] - dataAvg1) * 
                                (ConvertToDouble(data2[i]) - dataAvg2);
                    }
                    catch (FormatException e)
                    {
                        throw new NMathFormatConvertException("Covariance", DOUBLE, e);
                    }
                }
            }
			else           
			{
				// When data1 needs conversion, a failure can come from either column in the last
				// case, so a single try covers all three.
				try
				{
					if (data2 is DFNumericColumn)
					{
						DFNumericColumn dc2 = (DFNumericColumn)data2;
						for (int i = 0; i < numObs; i++)
						{
							dataSum1 += ConvertToDouble(data1[i]);
							dataSum2 += dc2[i];
						}
                        dataAvg1 = dataSum1 / numObs;
                        dataAvg2 = dataSum2 / numObs;
						for (int i = 0; i < numObs; i++)
							crossSum += (ConvertToDouble(data1[i]) - dataAvg1) * (dc2[i] - dataAvg2);
					}		
					else if (data2 is DFIntColumn)
					{
						DFIntColumn dc2 = (DFIntColumn)data2;
						for (int i = 0; i < numObs; i++)
						{
							dataSum1 += ConvertToDouble(data1[i]);
							dataSum2 += dc2[i];
						}
                        dataAvg1 = dataSum1 / numObs;
                        dataAvg2 = dataSum2 / numObs;
						for (int i = 0; i < numObs; i++)
							crossSum += (ConvertToDouble(data1[i]) - dataAvg1) * (dc2[i] - dataAvg2);
					}
					else
					{
						for (int i = 0; i < numObs; i++)
						{
							dataSum1 += ConvertToDouble(data1[i]);
							dataSum2 += ConvertToDouble(data2[i]);
						}
                        dataAvg1 = dataSum1 / numObs;
                        dataAvg2 = dataSum2 / numObs;
						for (int i = 0; i < numObs; i++)
							crossSum += (ConvertToDouble(data1[i]) - dataAvg1) * 
										(ConvertToDouble(data2[i]) - dataAvg2);
                    }
				}
				catch (FormatException e)
				{
					throw new NMathFormatConvertException("Covariance", DOUBLE, e);
				}
			}
						
            // The same bias rule as the array overloads: divide by the row count, or by one less.
            if (type == BiasType.Biased)
                return crossSum / numObs;
            else
                return crossSum / (numObs - 1);
        }

        /// <summary>
        ///   Returns the covariance of two Doublevectors of dependent data pairs,
        ///   ignoring missing values (Double.NaN), specifiying whether 
        ///   to use unbiased or maximum likelihood estimation.
        /// </summary>
        /// <remarks>
        ///   <para>
        ///     NaNCovariance treats values of Double.NaN as missing data.
        ///     The calculation is done considering only those pairs where
        ///     neither element is Double.NaN.
        ///   </para>
        /// </remarks>
        /// <param name="data1">
        ///   The first DoubleVector for which to compute covariance.
        /// </param>
        /// <param name="data2">
        ///   The second DoubleVector for which to compute covariance.
        /// </param>
        /// <param name="type">
        ///   A value specifying whether to use the unbiased or maximum
        ///   likelihood estimation covariance.
        /// </param>
        /// <returns>
        ///   A double.
        /// </returns>
        public static double NaNCovariance(DoubleVector data1, DoubleVector data2, BiasType type)
        {
            // Only indices up to the shorter vector are scanned, and a pair is kept only when both
            // of its elements are non-NaN.
            int n = (data1.Length < data2.Length) ? data1.Length : data2.Length;
			ArrayList pairs = new ArrayList();
			for (int i = 0; i < n; i++)
			{
				if (!(Double.IsNaN(data1[i])) && !(Double.IsNaN(data2[i]))) 
					pairs.Add(i);
			}			
			// If every pair contains a NaN, the means would be 0/0, so the call fails with a clear
			// message.
			if (pairs.Count == 0)
			{
				throw new InvalidArgumentException(
					"Data in NaNCovariance has zero non-NaN pairs.");
			}
									
			double dataSum1 = 0.0;
			double dataSum2 = 0.0;
			for (int i = 0; i < pairs.Count; i++)
			{
				dataSum1 += data1[(int)pairs[i]];
				dataSum2 += data2[(int)pairs[i]];
			}
									
			// The means come from the kept pairs only, so they are unaffected by the partners of
			// dropped values.
			double dataAvg1 = dataSum1 / pairs.Count;
			double dataAvg2 = dataSum2 / pairs.Count;

			double crossSum = 0.0;
			for (int i = 0; i < pairs.Count; i++)
			{
				crossSum += (data1[(int)pairs[i]] - dataAvg1) *
							(data2[(int)pairs[i]] - dataAvg2);
			}
										
            // The divisor is the number of kept pairs, not the input length. For example, 5 inputs
            // with one NaN pair give 4 biased or 3 unbiased.
            if (type == BiasType.Biased)
                return crossSum / pairs.Count;
			else
                return crossSum / (pairs.Count - 1);
        }

        /// <summary>
        ///   Returns the covariance of two double arrays of dependent data pairs,
        ///   ignoring missing values (Double.NaN), specifiying whether 
        ///   to use unbiased or maximum likelihood estimation.
        /// </summary>
        /// <remarks>
        ///   <para>
        ///     NaNCovariance treats values of Double.NaN as missing data.
        ///     The calculation is done considering only those pairs where
        ///     neither element is Double.NaN.
        ///   </para>
        /// </remarks>
        /// <param name="data1">
        ///   The first double array for which to compute covariance.
        /// </param>
        /// <param name="data2">
        ///   The second double array for which to compute covariance.
        /// </param>
        /// <param name="type">
        ///    Unbiased (BiasType.Unbiased) or maximum likelihood
        ///    (BiasType.Biased) covariance.
        /// </param>
        /// <returns>
        ///   A double.
        /// </returns>
        public static double NaNCovariance(double[] data1, double[] data2, BiasType type)
        {
            // Same pairing rule as the DoubleVector overload: truncate to the shorter array and
            // skip any index where either value is NaN.
            int n = (data1.Length < data2.Length) ? data1.Length : data2.Length;
			ArrayList pairs = new ArrayList();
			for (int i = 0; i < n; i++)
			{
				if (!(Double.IsNaN(data1[i])) && !(Double.IsNaN(data2[i]))) 
					pairs.Add(i);
			}			
			if (pairs.Count == 0)
			{
				throw new InvalidArgumentException(
					"Data in NaNCovariance has zero non-NaN pairs.");
			}
									
			double dataSum1 = 0.0;
			double dataSum2 = 0.0;
			for (int i = 0; i < pairs.Count; i++)
			{
				dataSum1 += data1[(int)pairs[i]];
				dataSum2 += data2[(int)pairs[i]];
			}
									
			double dataAvg1 = dataSum1 / pairs.Count;
			double dataAvg2 = dataSum2 / pairs.Count;

			double crossSum = 0.0;
			for (int i = 0; i < pairs.Count; i++)
			{
				crossSum += (data1[(int)pairs[i]] - dataAvg1) *
							(data2[(int)pairs[i]] - dataAvg2);
			}
										
            // The divisor is the number of kept pairs, or that number minus one under Unbiased.
            if (type == BiasType.Biased)
                return crossSum / pairs.Count;
			else
                return crossSum / (pairs.Count - 1);
        }

        /// <overloads>
        ///   Returns the covariance of two DataFrame columns, ignoring missing 
        ///   values.
        /// </overloads>
        /// <summary>
        ///   Returns the covariance of two data frame columns of dependent 
        ///   data pairs, ignoring missing values.
        /// </summary>
        /// <remarks>
        ///   <para>
        ///     NaNCovariance treats values of Double.NaN as missing data.
        ///     The calculation is done considering only those pairs where
        ///     pairs where both data1[n] and data2[n] are not
        ///     missing values (Double.NaN).
        ///   </para>
        /// </remarks>
        /// <param name="data1">
        ///   The first IDFColumn for which to compute covariance.
        /// </param>
        /// <param name="data2">
        ///   The second IDFColumn for which to compute covariance.
        /// </param>
        /// <param name="type">
        ///    Unbiased (BiasType.Unbiased) or maximum likelihood
        ///    (BiasType.Biased) covariance.
        /// </param>
        /// <returns>
        ///   A double.
        /// </returns>
        public static double NaNCovariance(IDFColumn data1, IDFColumn data2, BiasType type)
        {
            // Rows are paired by index up to the shorter column. Each column's own IsMissing
            // decides whether a row is dropped.
            int n = (data1.Count < data2.Count) ? data1.Count : data2.Count;
            ArrayList pairs = new ArrayList();
            for (int i = 0; i < n; i++)
            {
                if (!(data1.IsMissing(i)) && !(data2.IsMissing(i))) 
                    pairs.Add(i);
            }		
		
            int numPairs = pairs.Count;
            double dataSum1 = 0.0;
            double dataSum2 = 0.0;
            double dataAvg1, dataAvg2;
            double crossSum = 0.0;
			
			// The empty check comes before any type dispatch, so no branch divides by zero pairs.
			if (numPairs == 0)
			{
				throw new InvalidArgumentException(
					"Data in NaNCovariance has has zero pairs without missing values.");
			}
			// The type dispatch mirrors Covariance(IDFColumn, IDFColumn, BiasType), but every
			// index goes through the list of kept pairs.
			if (data1 is DFNumericColumn)
			{
                DFNumericColumn dc1 = (DFNumericColumn)data1;
                if (data2 is DFNumericColumn)
                {
                    DFNumericColumn dc2 = (DFNumericColumn)data2;
                    for (int i = 0; i < numPairs; i++)
                    {
                        dataSum1 += dc1[(int)pairs[i]];
                        dataSum2 += dc2[(int)pairs[i]];
                    }
                    dataAvg1 = dataSum1 / numPairs;
                    dataAvg2 = dataSum2 / numPairs;
                    for (int i = 0; i < numPairs; i++)
                        crossSum += (dc1[(int)pairs[i]] - dataAvg1) * 
                            (dc2[(int)pairs[i]] - dataAvg2);
                }		
                else if (data2 is DFIntColumn)
                {
                    DFIntColumn dc2 = (DFIntColumn)data2;
                    for (int i = 0; i < numPairs; i++)
                    {
                        dataSum1 += dc1[(int)pairs[i]];
                        dataSum2 += dc2[(int)pairs[i]];
                    }
                    dataAvg1 = dataSum1 / numPairs;
                    dataAvg2 = dataSum2 / numPairs;
                    for (int i = 0; i < numPairs; i++)
                        crossSum += (dc1[(int)pairs[i]] - dataAvg1) * 
                            (dc2[(int)pairs[i]] - dataAvg2);
                }
                else
                {
                    try
                    {
                        for (int i = 0; i < numPairs; i++)
                        {
                            dataSum1 += dc1[(int)pairs[i]];
                            dataSum2 += ConvertToDouble(data2[(int)pairs[i]]);
                        }
                        dataAvg1 = dataSum1 / numPairs;
                        dataAvg2 = dataSum2 / numPairs;
                        for (int i = 0; i < numPairs; i++)
                            crossSum += (dc1[(int)pairs[i]] - dataAvg1) * 
                                (ConvertToDouble(data2[(int)pairs[i]]) - dataAvg2);
                    }
                    catch (FormatException e)
                    {
                        throw new NMathFormatConvertException("NaNCovariance", 
                            DOUBLE, e);
                    }
                }
            }
            else if (data1 is DFIntColumn)
            {
                DFIntColumn dc1 = (DFIntColumn)data1;
                if (data2 is DFNumericColumn)
                {
                    DFNumericColumn dc2 = (DFNumericColumn)data2;
                    for (int i = 0; i < numPairs; i++)
                    {
                        dataSum1 += dc1[(int)pairs[i]];
                        dataSum2 += dc2[(int)pairs[i]];
                    }
                    dataAvg1 = dataSum1 / numPairs;
                    dataAvg2 = dataSum2 / numPairs;
                    for (int i = 0; i < numPairs; i++)
                        crossSum += (dc1[(int)pairs[i]] - dataAvg1) * 
                            (dc2[(int)pairs[i]] - dataAvg2);
                }	
                else if (data2 is DFIntColumn)
                {
                    DFIntColumn dc2 = (DFIntColumn)data2;
                    for (int i = 0; i < numPairs; i++)
                    {
                        dataSum1 += dc1[(int)pairs[i]];
                        dataSum2 += dc2[(int)pairs[i]];
                    }
                    dataAvg1 = dataSum1 / numPairs;
                    dataAvg2 = dataSum2 / numPairs;
                    for (int i = 0; i < numPairs; i++)
                        crossSum += (dc1[(int)pairs[i]] - dataAvg1) * 
                            (dc2[(int)pairs[i]] - dataAvg2);
                }
                else
                {
                    try
                    {
                        for (int i = 0; i < numPairs; i++)
                        {
                            dataSum1 += dc1[(int)pairs[i]];
                            dataSum2 += ConvertToDouble(data2[(int)pairs[i]]);
                        }
                        dataAvg1 = dataSum1 / numPairs;
                        dataAvg2 = dataSum2 / numPairs;
                        for (int i = 0; i < numPairs; i++)
                            crossSum += (dc1[(int)pairs[i]] - dataAvg1) * 
                                (ConvertToDouble(data2[(int)pairs[i]]) - dataAvg2);
                    }
                    catch (FormatException e)
                    {
                        throw new NMathFormatConvertException("NaNCovariance", 
                            DOUBLE, e);
                    }
                }
            }
            else           
            {
                // When data1 needs conversion, one try wraps all three cases so that any
                // FormatException is rewrapped the same way.
                try
                {
                    if (data2 is DFNumericColumn)
                    {
                        DFNumericColumn dc2 = (DFNumericColumn)data2;
                        for (int i = 0; i < numPairs; i++)
                        {
                            dataSum1 += ConvertToDouble(data1[(int)pairs[i]]);
                            dataSum2 += dc2[(int)pairs[i]];
                        }
                        dataAvg1 = dataSum1 / numPairs;
                        dataAvg2 = dataSum2 / numPairs;
                        for (int i = 0; i < numPairs; i++)
                            crossSum += (ConvertToDouble(data1[(int)pairs[i]]) - dataAvg1) * 
                                (dc2[(int)pairs[i]] - dataAvg2);
                    }		
                    else if (data2 is DFIntColumn)
                    {
                        DFIntColumn dc2 = (DFIntColumn)data2;
                        for (int i = 0; i < numPairs; i++)
                        {
                            dataSum1 += ConvertToDouble(data1[(int)pairs[i]]);
                            dataSum2 += dc2[(int)pairs[i]];
                        }
                        dataAvg1 = dataSum1 / numPairs;
                        dataAvg2 = dataSum2 / numPairs;
                        for (int i = 0; i < numPairs; i++)
                            crossSum += (ConvertToDouble(data1[(int)pairs[i]]) - dataAvg1) * 
                                (dc2[(int)pairs[i]] - dataAvg2);
                    }
                    else
                    {
                        for (int i = 0; i < numPairs; i++)
                        {
                            dataSum1 += ConvertToDouble(data1[(int)pairs[i]]);
                            dataSum2 += ConvertToDouble(data2[(int)pairs[i]]);
                        }
                        dataAvg1 = dataSum1 / numPairs;
                        dataAvg2 = dataSum2 / numPairs;
                        for (int i = 0; i < numPairs; i++)
                            crossSum += (ConvertToDouble(data1[(int)pairs[i]]) - dataAvg1) * 
                                (ConvertToDouble(data2[(int)pairs[i]]) - dataAvg2);
                    }
                }
                catch (FormatException e)
                {
                    throw new NMathFormatConvertException("NaNCovariance", 
                        DOUBLE, e);
                }
            }
						
            // pairs.Count is the same value as numPairs, the count of rows missing in neither
            // column.
            if (type == BiasType.Biased)
                return crossSum / pairs.Count;
            else
                return crossSum / (pairs.Count - 1);
        }    

        /// <overloads>
        ///   Returns the covariance matrix for a DoubleMatrix of multivariate 
        ///   data.
        /// </overloads>
        /// <summary>
        ///   Returns the covariance matrix for a DoubleMatrix of multivariate 
        ///   data.
        /// </summary>
        /// <param name="data">
        ///   DoubleMatrix of multivariate data.
        /// </param>
        /// <returns>
        ///   DoubleMatrix of multivariate covariances.
        /// </returns>
        /// <remarks>
        ///   <para>
        ///     The type of covariance calculation (unbiased or maximum
        ///     likelihood) is controlled by the global bias setting,
        ///     <see cref="StatsSettings.Bias"/>, which defaults to
        ///     <see cref="BiasType.Biased"/>.
        ///   </para>
        /// </remarks>
        public static DoubleMatrix CovarianceMatrix(DoubleMatrix data)
        {
            // The bias is read once here and applied to every entry of the matrix, so the diagonal
            // and off-diagonal entries always share one setting.
            return CovarianceMatrix(data, StatsSettings.Bias);
        }

        /// <summary>
        ///   Returns the covariance matrix for a DoubleMatrix of multivariate 
        ///   data.
        /// </summary>
        /// <param name="data">
        ///   DoubleMatrix of multivariate data.
        /// </param>
        /// <param name="type">
        ///    A value specifying whether to use the unbiased or maximum
        ///    likelihood estimation covariance.
        /// </param>
        /// <returns>
        ///   DoubleMatrix of multivariate covariances.
        /// </returns>
        public static DoubleMatrix CovarianceMatrix(DoubleMatrix data, BiasType type)
        {
            // Only a single row is rejected here; every other row count is passed on to Variance
            // and Covariance. With one observation the unbiased divisor n - 1 would be zero.
            if (data.Rows == 1)
                throw new InvalidArgumentException(
                    "Data has one observation.");
            
            // The result is square in the number of columns, because each column is one variable
            // and each row is one observation.
            DoubleMatrix covarianceMatrix = new DoubleMatrix(data.Cols, data.Cols);

            // Only the diagonal and the upper triangle are computed. Covariance is symmetric, so
            // each lower entry is copied from its mirror rather than computed twice.
            for (int i = 0; i < data.Cols; i++)
            {
                // The diagonal holds each column's variance under the same bias type. It equals
                // that column's covariance with itself.
                covarianceMatrix[i, i] = Variance(data.Col(i), type);
                for (int j = i + 1; j < data.Cols; j++)
                {
                    covarianceMatrix[i, j] = Covariance(data.Col(i),data.Col(j), type);
                    // The mirror copy keeps the matrix exactly symmetric, so [i, j] and [j, i] are
                    // the same double.
                    covarianceMatrix[j, i] = covarianceMatrix[i, j];
                }
            }
            return covarianceMatrix;
        }

        /// <overloads>
        ///   Returns the specified decile of an array, DoubleVector or integer 
        ///   array of data.
        /// </overloads>
        /// <summary>
        ///   Returns the specified decile of a DoubleVector of data.
        /// </summary>
        /// <param name="data">
        ///   A DoubleVector.
        /// </param>
        /// <param name="decile">
        ///   An integer that determines which decile to return.
        /// </param>
        /// <returns>
        ///   A double.
        /// </returns>
        /// <remarks>
        ///   <para><b>Note:</b> Not valid for DoubleMatrices.</para>
        /// </remarks>
        public static double Decile(DoubleVector data, int decile)
        {
            // Deciles outside 0 to 10 would give an interpolation position outside the sorted
            // array. They are rejected before any indexing is done.
            if (decile < 0 || decile > 10)
            {
                throw new InvalidArgumentException(
                    "Decile must be between zero and ten.");
            }

            // Deciles 0 and 10 are answered from the extremes, so no sort is needed. They are also
            // the only deciles whose interpolated position would land exactly on index 0 or
            // Length-1.
            if (decile == 0) return NMathFunctions.MinValue(data);
            if (decile == 10) return NMathFunctions.MaxValue(data);
            // Interpolation assumes ascending order, so the deciles from 1 to 9 always work on a
            // sorted copy.
            DoubleVector sortedData = NMathFunctions.Sort(data);

            // The decile is found by linear interpolation over sorted positions 0 to Length-1. For
            // example, with 5 sorted values and decile 3, the position is 0.3 * 4 = 1.2. That lies
            // 20% of the way from sortedData[1] to sortedData[2].
            double dcrt = (decile/10.0)*(sortedData.Length-1);
            int dIndexLo = (int)Math.Floor(dcrt);
            int dIndexHi = (int)Math.Ceiling(dcrt);

            // When the position is a whole number, for example decile 5 of 5 values giving 2.0,
            // Floor and Ceiling agree and that element is returned without interpolating.
            if (dIndexLo == dIndexHi)
                return sortedData[dIndexLo];
            // The fractional part of the position weights the gap between the two neighbours. With
            // sortedData[1] = 10, sortedData[2] = 20 and a position of 1.2, the result is 10 + 0.2
            // * 10 = 12.
            return sortedData[dIndexLo] + (dcrt - dIndexLo)*(sortedData[dIndexHi] - sortedData[dIndexLo]);
        }

        /// <summary>
        ///   Returns the specified decile of a double array.
        /// </summary>
        /// <param name="data">
        ///   A double array.
        /// </param>
        /// <param name="decile">
        ///   An integer that determines which decile to return.
        /// </param>
        /// <returns>
        ///   A double.
        /// </returns>
        /// <remarks>
        ///   <para><b>Note:</b> Not valid for DoubleMatrices.</para>
        /// </remarks>
        public static double Decile(double[] data, int decile)
        {
            if (decile < 0 || decile > 10)
            {
                throw new InvalidArgumentException(
                    "Decile must be between zero and ten.");
            }

            // Deciles 0 and 10 skip the sort and return the minimum or maximum of the raw array.
            if (decile == 0) return MinValue(data);
            if (decile == 10) return MaxValue(data);
            double[] sortedData = Sort(data);

            // Same interpolation as the DoubleVector overload. For example, 11 values and decile 7
            // give a position of 0.7 * 10 = 7.0, which is exact, so no blend is needed.
            double dcrt = (decile / 10.0) * (sortedData.Length-1);
            int dIndexLo = (int)Math.Floor(dcrt);
            int dIndexHi = (int)Math.Ceiling(dcrt);

            if (dIndexLo == dIndexHi)
                return sortedData[dIndexLo];
            return sortedData[dIndexLo] + (dcrt - dIndexLo) * (sortedData[dIndexHi] - sortedData[dIndexLo]);

        }

        /// <summary>
        ///   Returns the specified decile of an integer array.
        /// </summary>
        /// <param name="data">
        ///   An integer array.
        /// </param>
        /// <param name="decile">
        ///   An integer that determines which decile to return.
        /// </param>
        /// <returns>
        ///   A double.
        /// </returns>
        /// <remarks>
        ///   <para><b>Note:</b> Not valid for DoubleMatrices.</para>
        /// </remarks>
        public static double Decile(int[] data, int decile)
        {
            if (decile < 0 || decile > 10)
            {
                throw new InvalidArgumentException(
                    "Decile must be between zero and ten.");
            }

            // The extremes are returned directly. For decile 0 or 10 the int result widens to
            // double.
            if (decile == 0) return MinValue(data);
            if (decile == 10) return MaxValue(data);
            int[] sortedData = Sort(data);

            // The position is computed in double even though the data are integers, so a
            // fractional position such as 1.2 is kept.
            double dcrt = (decile / 10.0) * (sortedData.Length-1);
            int dIndexLo = (int)Math.Floor(dcrt);
            int dIndexHi = (int)Math.Ceiling(dcrt);

            if (dIndexLo == dIndexHi)
                return sortedData[dIndexLo];
            // The int values are promoted to double by the multiplication with the fraction, so
            // the result can fall between two integers. For example, 3 and 4 blended at 0.5 give
            // 3.5.
            return sortedData[dIndexLo] + (dcrt - dIndexLo) * (sortedData[dIndexHi] - sortedData[dIndexLo]);
        }

		#endregion
    }

	#endregion
}
