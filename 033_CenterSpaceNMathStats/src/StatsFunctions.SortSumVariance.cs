/*
 * Computes descriptive statistics over double arrays, int arrays, DoubleVector and data-frame
 * columns (IDFColumn): skewness, sorting, Spearman rank correlation, standard deviation, sums,
 * sums of squared deviations, trimmed means, variance and the von Neumann ratio. Column overloads
 * branch on the concrete type. DFNumericColumn and DFIntColumn are read through their typed
 * indexers, while any other column is converted cell by cell with ConvertToDouble, and a
 * FormatException there is rethrown as NMathFormatConvertException naming the method. The
 * NaN-prefixed overloads skip NaN elements, or cells for which IsMissing is true, and compute over
 * what remains. Overloads without a bias or sort argument take their default from StatsSettings.
 * Standard deviation is always the square root of the matching variance overload.
 */
using System;
using System.Collections;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Stats
{
public partial class StatsFunctions : NMathFunctions
{
  //----------------------------------------------------------------------------
  // Misc. statistical functions
  //----------------------------------------------------------------------------

  public static double NaNSkewness(double[] data, BiasType type)
  {
    // Collects the positions of non-NaN elements first, so both passes below read only those
    // values and the statistic is computed as if the NaNs were absent.
    ArrayList indices = new ArrayList();
    for(int i = 0; i < data.Length; i++)
      if (!double.IsNaN(data[i])) indices.Add(i);

    // Three is the minimum because the unbiased form divides by (n-1)(n-2), which is zero for n =
    // 2.
    if (indices.Count < 3)
      throw new InvalidArgumentException(
        "NaNSkewness requires at least three non-NaN elements.");

    double sum = 0;
    for(int i = 0; i < indices.Count; ++i) sum += data[(int)indices[i]];
    double mean = sum/indices.Count;

    // Despite its name, variance holds the raw sum of squared deviations here, and sumCubed holds
    // the sum of cubed deviations; both are scaled only after the loop, according to the bias
    // type.
    double variance = 0;
    double sumCubed = 0;
    for(int i = 0; i < indices.Count; ++i)
    {
      double val = data[(int)indices[i]] - mean;
      variance += val*val;
      sumCubed += Math.Pow(val,3);
    }

    // Biased divides the squared deviations by n and unbiased by n-1. sk is the cubed-deviation
    // sum divided by the cube of the resulting standard deviation.
    double adjustedVariance;
    if (type == BiasType.Biased)
      adjustedVariance = variance/indices.Count;
    else
      adjustedVariance = variance/(indices.Count-1);
    double sk = sumCubed/Math.Pow(Math.Sqrt(adjustedVariance),3);

    double n = indices.Count;
    double ret;
    // Worked example with {0,0,3}: the mean is 1, the deviations are -1,-1,2, the squares sum to 6
    // and the cubes sum to 6. Biased: variance 2, sk = 6/2.828 ≈ 2.121, result ≈ 0.707. Unbiased:
    // variance 3, sk = 6/5.196 ≈ 1.155, result = 3/(2·1)·1.155 ≈ 1.732.
    if (type == BiasType.Unbiased)
      ret = n/((n-1)*(n-2))*sk;
    else
      ret = sk/n;

    return ret;
  }

  /// <summary>
  /// Follows the same steps as the array overload, but missing cells are detected with IsMissing
  /// and values are read according to the column's concrete type. The scaling after the branches
  /// matches the array version exactly.
  /// </summary>
  public static double NaNSkewness(IDFColumn data, BiasType type)
  {
    double variance = 0;
    double sumCubed = 0;

    ArrayList indices = new ArrayList();
    for(int i = 0; i < data.Count; i++)
      if (!data.IsMissing(i)) indices.Add(i);

    if (indices.Count < 3)
      throw new InvalidArgumentException(
        "NaNSkewness requires at least three elements.");

    // Since we handle missing values as NaN, we can't use the column's
    // fast Mean() method,
    if (data is DFNumericColumn)
    {
      DFNumericColumn col = (DFNumericColumn)data;

      double sum = 0;
      for(int i = 0; i < indices.Count; ++i) sum += col[(int)indices[i]];
      double mean = sum/indices.Count;

      for(int i = 0; i < indices.Count; ++i)
      {
        double val = col[(int)indices[i]] - mean;
        variance += val*val;
        sumCubed += Math.Pow(val,3);
      }
    }
    else if (data is DFIntColumn)
    {
      DFIntColumn col = (DFIntColumn)data;

      double sum = 0;
      for(int i = 0; i < indices.Count; ++i) sum += col[(int)indices[i]];
      double mean = sum/indices.Count;

      for(int i = 0; i < indices.Count; ++i)
      {
        double val = col[(int)indices[i]] - mean;
        variance += val*val;
        sumCubed += Math.Pow(val,3);
      }
    }
    else
    {
      // For any other column type, every read goes through ConvertToDouble, in both the mean pass
      // and the deviation pass. The first non-missing cell that fails to convert aborts the whole
      // computation.
      try
      {
        double sum = 0;
        for(int i = 0; i < indices.Count; ++i)
          sum += ConvertToDouble(data[(int)indices[i]]);
        double mean = sum/indices.Count;

        for(int i = 0; i < indices.Count; ++i)
        {
          double val = ConvertToDouble(data[(int)indices[i]]) - mean;
          variance += val*val;
          sumCubed += Math.Pow(val,3);
        }
      }
      catch (FormatException ex)
      {
        // Wraps the conversion failure with the method name and the target type, passing the
        // original exception along.
        throw new NMathFormatConvertException("NaNSkewness",
            StatsFunctions.DOUBLE, ex);
      }
    }

    double adjustedVariance;
    if (type == BiasType.Biased)
      adjustedVariance = variance/indices.Count;
    else
      adjustedVariance = variance/(indices.Count-1);
    double sk = sumCubed/Math.Pow(Math.Sqrt(adjustedVariance),3);

    double n = indices.Count;
    double ret;
    if (type == BiasType.Unbiased)
      ret = n/((n-1)*(n-2))*sk;
    else
      ret = sk/n;

    return ret;

  }


  /// <summary>
  /// Sorts the array returned by ToArray and wraps the result in a new DoubleVector.
  /// </summary>
  public static DoubleVector Sort(DoubleVector data, SortingType order)
  {
    return new DoubleVector(SortNoClone(data.ToArray(),order));
  }

  public static double[] Sort(double[] data, SortingType order)
  {
    // Array.Sort works in place, so sorting a clone leaves the caller's array in its original
    // order.
    double[] newdata = (double[])data.Clone();
    return SortNoClone(newdata,order);
  }

  /// <summary>
  /// Shared by public overloads that already own their array. It reorders data in place and returns
  /// that same array. Descending order comes from sorting ascending and then reversing, e.g.
  /// {3,1,2} → {1,2,3} → {3,2,1}.
  /// </summary>
  private static double[] SortNoClone(double[] data, SortingType order)
  {
    Array.Sort(data);
    if (order == SortingType.Descending)
      Array.Reverse(data);
    return data;
  }

  public static int[] Sort(int[] data, SortingType order)
  {
    // Clones before the in-place sort so the argument keeps its order, as in the double overload.
    int[] newData = (int[])data.Clone();
    return SortNoClone(newData,order);
  }

  private static int[] SortNoClone(int[] data, SortingType order)
  {
    Array.Sort(data);
    if (order == SortingType.Descending)
      Array.Reverse(data);
    return data;
  }

  /// <summary>
  /// Numeric and int columns are rebuilt as new columns with the same name from a sorted array. Any
  /// other column type is sorted by putting a clone in a one-column DataFrame, calling SortRows on
  /// column 0 with the requested order, and returning that column.
  /// </summary>
  public static IDFColumn Sort(IDFColumn data, SortingType order)
  {
    if (data is DFNumericColumn)
      return new DFNumericColumn(data.Name,
        SortNoClone(data.ToDoubleArray(),order));
    else if (data is DFIntColumn)
      return new DFIntColumn(data.Name,
        SortNoClone(data.ToIntArray(),order));
    else
    {
      DataFrame df = new DataFrame();
      df.AddColumn((IDFColumn)data.Clone());
      SortingType[] orderFlags = new SortingType[]{order};
      int[] cols = new int[]{0};
      df.SortRows(cols,orderFlags);
      return df[0];
    }
  }


  /// <summary>
  /// This overload and the two below read StatsSettings.Sorting on each call, so changing that
  /// setting affects later calls.
  /// </summary>
  public static double[] Sort(double[] data)
  {
    return Sort(data,StatsSettings.Sorting);
  }

  public static int[] Sort(int[] data)
  {
    return Sort(data,StatsSettings.Sorting);
  }

  public static IDFColumn Sort(IDFColumn data)
  {
    return Sort(data,StatsSettings.Sorting);
  }

  /// <summary>
  /// Replaces each input with its ranks and returns the Correlation of the two rank sequences,
  /// pairing elements by position.
  /// </summary>
  public static double Spearmans(DoubleVector data1, DoubleVector data2)
  {
    return Correlation(Ranks(data1), Ranks(data2));
  }

  public static double Spearmans(double[] data1, double[] data2)
  {
    return Correlation(Ranks(data1), Ranks(data2));
  }

  public static double Spearmans(int[] data1, int[] data2)
  {
    return Correlation(Ranks(data1), Ranks(data2));
  }

  public static double Spearmans(IDFColumn data1, IDFColumn data2)
  {
    return Correlation(Ranks(data1), Ranks(data2));
  }


  #region Standard Deviation

  /// <summary>
  /// Calls the Variance overload without a bias argument, so the bias is whatever that overload
  /// defaults to.
  /// </summary>
  public static double StandardDeviation(DoubleVector data)
  {
    return Math.Sqrt(Variance(data));
  }

  public static double StandardDeviation(double[] data)
  {
    return Math.Sqrt(Variance(data));
  }

  public static double StandardDeviation(int[] data)
  {
    return Math.Sqrt(Variance(data));
  }

  public static double StandardDeviation(IDFColumn data)
  {
    return Math.Sqrt(Variance(data));
  }

  /// <summary>
  /// Returns the square root of NaNVariance, so when that variance is NaN (for example, with a
  /// single non-NaN value under unbiased scaling) the result is NaN too.
  /// </summary>
  public static double NaNStandardDeviation(DoubleVector data)
  {
    return Math.Sqrt(NaNVariance(data));
  }

  public static double NaNStandardDeviation(double[] data)
  {
    return Math.Sqrt(NaNVariance(data));
  }

  public static double NaNStandardDeviation(IDFColumn data)
  {
    return Math.Sqrt(NaNVariance(data));
  }


  //----------------------------------------------------------------------------

  public static double StandardDeviation(DoubleVector data, BiasType type)
  {
    // The square root is taken of the variance computed with the explicit bias, so Biased and
    // Unbiased give different deviations for the same data.
    return Math.Sqrt(Variance(data,type));
  }

  public static double StandardDeviation(double[] data, BiasType type)
  {
    return Math.Sqrt(Variance(data,type));
  }

  public static double StandardDeviation(int[] data, BiasType type)
  {
    return Math.Sqrt(Variance(data,type));
  }

  public static double StandardDeviation(IDFColumn data, BiasType type)
  {
    return Math.Sqrt(Variance(data,type));
  }

  public static double NaNStandardDeviation(DoubleVector data, BiasType type)
  {
    return Math.Sqrt(NaNVariance(data,type));
  }

  public static double NaNStandardDeviation(double[] data, BiasType type)
  {
    return Math.Sqrt(NaNVariance(data,type));
  }

  public static double NaNStandardDeviation(IDFColumn data, BiasType type)
  {
    return Math.Sqrt(NaNVariance(data,type));
  }

  #endregion

  #region Sum

  /// <summary>
  /// Adds the elements left to right. An empty array returns 0, and a single NaN element makes the
  /// result NaN.
  /// </summary>
  public static double Sum(double[] data)
  {
    double sum = 0;
    for(int i = 0; i < data.Length; i++)
      sum += data[i];
    return sum;
  }

  /// <summary>
  /// The total is kept in an int rather than a double, so the result is limited to int's range.
  /// </summary>
  public static int Sum(int[] data)
  {
    int sum = 0;
    for(int i = 0; i < data.Length; i++)
      sum += data[i];
    return sum;
  }

  /// <summary>
  /// Unlike NaNSum, this does not skip missing cells; every cell is read through the typed indexer
  /// or through ConvertToDouble.
  /// </summary>
  public static double Sum(IDFColumn data)
  {
    double sum = 0;

    if (data is DFNumericColumn)
    {
      DFNumericColumn col = (DFNumericColumn)data;
      for(int i = 0; i < col.Count; ++i)
        sum += col[i];
    }
    else if (data is DFIntColumn)
    {
      DFIntColumn col = (DFIntColumn)data;
      for(int i = 0; i < col.Count; ++i)
        sum += col[i];
    }
    else
    {
      try
      {
        for(int i = 0; i < data.Count; ++i)
          sum += ConvertToDouble(data[i]);
      }
      catch (FormatException ex)
      {
        throw new NMathFormatConvertException("Sum", StatsFunctions.DOUBLE, ex);
      }
    }
    return sum;
  }

  /// <summary>
  /// NaN elements are skipped, so an empty array or one holding only NaNs returns 0.
  /// </summary>
  public static double NaNSum(double[] data)
  {
    double sum = 0;
    int count = 0;
    for(int i = 0; i < data.Length; i++)
      if(!double.IsNaN(data[i]))
      {
        sum += data[i];
        count++;
      }
    return sum;
  }

  /// <summary>
  /// Cells for which IsMissing is true are skipped for every column type. ConvertToDouble is
  /// applied only to non-missing cells of other column types.
  /// </summary>
  public static double NaNSum(IDFColumn data)
  {
    double sum = 0;

    if (data is DFNumericColumn)
    {
      DFNumericColumn col = (DFNumericColumn)data;
      for(int i = 0; i < col.Count; ++i)
        if(!col.IsMissing(i))
          sum += col[i];
    }
    else if (data is DFIntColumn)
    {
      DFIntColumn col = (DFIntColumn)data;
      for(int i = 0; i < col.Count; ++i)
        if(!col.IsMissing(i))
          sum += col[i];
    }
    else
    {
      try
      {
        for(int i = 0; i < data.Count; ++i)
          if (!data.IsMissing(i))
            sum += ConvertToDouble(data[i]);
      }
      catch (FormatException ex)
      {
        throw new NMathFormatConvertException("NaNSum", StatsFunctions.DOUBLE, ex);
      }
    }
    return sum;
  }

  #endregion

  /// <summary>
  /// For a vector this delegates to the array overload.
  /// </summary>
  public static double SumOfSquaredErrors(DoubleVector data)
  {
    return SumOfSquaredErrors(data.ToArray());
  }

  /// <summary>
  /// Works in two passes: the first computes the mean, and the second sums squared deviations from
  /// it. Example: {1,2,3} has mean 2 and gives 1+0+1 = 2. An empty array gives a NaN mean, but the
  /// result is 0 because the second loop adds nothing.
  /// </summary>
  public static double SumOfSquaredErrors(double[] data)
  {
    double sum = 0;
    for(int i = 0; i < data.Length; i++) sum += data[i];
    double mean = sum/data.Length;

    sum = 0;
    for(int i = 0; i < data.Length; i++)
      sum += Math.Pow(data[i]-mean,2.0);

    return sum;
  }

  public static double SumOfSquaredErrors(int[] data)
  {
    double sum = 0;
    for(int i = 0; i < data.Length; i++) sum += data[i];
    double mean = sum/data.Length;

    sum = 0;
    for(int i = 0; i < data.Length; i++)
      sum += Math.Pow(data[i]-mean,2.0);

    return sum;
  }

  /// <summary>
  /// Uses the same two-pass computation as the array overloads, with values read according to the
  /// column type. The sum variable is reused, and it is reset to 0 before the deviation pass.
  /// </summary>
  public static double SumOfSquaredErrors(IDFColumn data)
  {
    double sum = 0;

    if (data is DFNumericColumn)
    {
      DFNumericColumn col = (DFNumericColumn)data;
      for(int i = 0; i < col.Count; ++i)
        sum += col[i];
      double mean = sum/col.Count;

      sum = 0;
      for(int i = 0; i < col.Count; ++i)
        sum += Math.Pow(col[i]-mean,2.0);
    }
    else if (data is DFIntColumn)
    {
      DFIntColumn col = (DFIntColumn)data;
      for(int i = 0; i < col.Count; ++i)
        sum += col[i];
      double mean = sum/col.Count;

      sum = 0;
      for(int i = 0; i < col.Count; ++i)
        sum += Math.Pow(col[i]-mean,2.0);
    }
    else
    {
      try
      {
        for(int i = 0; i < data.Count; ++i)
          sum += ConvertToDouble(data[i]);
        double mean = sum/data.Count;

        sum = 0;
        for(int i = 0; i < data.Count; ++i)
          sum += Math.Pow(ConvertToDouble(data[i])-mean,2.0);
      }
      catch (FormatException ex)
      {
        throw new NMathFormatConvertException("SumOfSquaredErrors",
            StatsFunctions.DOUBLE, ex);
      }
    }

    return sum;
  }

  /// <summary>
  /// Counts the non-NaN elements during the mean pass, so the mean divides by that count rather
  /// than by the length. The second pass skips NaNs again. If every element is NaN, count is 0 and
  /// the mean is NaN, but the returned sum is 0.
  /// </summary>
  public static double NaNSumOfSquaredErrors(DoubleVector data)
  {
    double sum = 0;
    int count = 0;
    for(int i = 0; i < data.Length; i++)
      if(!double.IsNaN(data[i]))
      {
        sum += data[i];
        count++;
      }
    double mean = sum/count;

    sum = 0;
    for(int i = 0; i < data.Length; i++)
      if(!double.IsNaN(data[i]))
        sum += Math.Pow(data[i]-mean,2.0);

    return sum;
  }

  /// <summary>
  /// Behaves like the DoubleVector overload: the mean is taken over the non-NaN elements only, and
  /// only those contribute squared deviations.
  /// </summary>
  public static double NaNSumOfSquaredErrors(double[] data)
  {
    double sum = 0;
    int count = 0;
    for(int i = 0; i < data.Length; i++)
      if(!double.IsNaN(data[i]))
      {
        sum += data[i];
        count++;
      }
    double mean = sum/count;

    sum = 0;
    for(int i = 0; i < data.Length; i++)
      if(!double.IsNaN(data[i]))
        sum += Math.Pow(data[i]-mean,2.0);

    return sum;
  }

  /// <summary>
  /// Like the array overloads, but a cell counts as absent when IsMissing is true. Each column-type
  /// branch keeps its own count and mean.
  /// </summary>
  public static double NaNSumOfSquaredErrors(IDFColumn data)
  {
    double sum = 0;
    int count = 0;

    if (data is DFNumericColumn)
    {
      DFNumericColumn col = (DFNumericColumn)data;
      for(int i = 0; i < col.Count; ++i)
        if (!col.IsMissing(i))
        {
          sum += col[i];
          count++;
        }
      double mean = sum/count;

      sum = 0;
      for(int i = 0; i < col.Count; ++i)
        if (!col.IsMissing(i))
          sum += Math.Pow(col[i]-mean,2.0);
    }
    else if (data is DFIntColumn)
    {
      DFIntColumn col = (DFIntColumn)data;
      for(int i = 0; i < col.Count; ++i)
        if (!col.IsMissing(i))
        {
          sum += col[i];
          count++;
        }
      double mean = sum/count;

      sum = 0;
      for(int i = 0; i < col.Count; ++i)
        if (!col.IsMissing(i))
          sum += Math.Pow(col[i]-mean,2.0);
    }
    else
    {
      try
      {
        for(int i = 0; i < data.Count; ++i)
          if (!data.IsMissing(i))
          {
            sum += ConvertToDouble(data[i]);
            count++;
          }
        double mean = sum/count;

        sum = 0;
        for(int i = 0; i < data.Count; ++i)
          if (!data.IsMissing(i))
            sum += Math.Pow(ConvertToDouble(data[i])-mean,2.0);
      }
      catch (FormatException ex)
      {
        throw new NMathFormatConvertException("NaNSumOfSquaredErrors",
          StatsFunctions.DOUBLE, ex);
      }
    }
    return sum;
  }


  #region Trimmed Mean

  public static double TrimmedMean(DoubleVector data, double trim)
  {
    // n is the number of values dropped from each end: half the trim fraction of the length,
    // rounded down. With trim 0.2 and 10 values, n = floor(2/2) = 1, so the lowest and highest
    // values are dropped and the middle 8 are averaged. Trim 0.1 with 10 values gives n = 0 and
    // the plain mean.
    int n = (int)Math.Floor((trim*data.Length)/2.0);

    // When nothing is trimmed, the untrimmed mean is returned directly. When n equals the count,
    // the median is returned instead.
    if (n == 0)
      return Mean(data);
    else if (n == data.Length)
      return Median(data);
    else
    {
      DoubleVector sortedData = Sort(data);
      return Mean(sortedData[new Range(n,sortedData.Length-n-1,1)]);
    }
  }

  public static double TrimmedMean(double[] data, double trim)
  {
    int n = (int)Math.Floor((trim*data.Length)/2.0);

    if (n == 0)
      return Mean(data);
    else if (n == data.Length)
      return Median(data);
    else
    {
      // Sorts a copy, then averages the positions n through Length-n-1. count tracks how many
      // values were added, so the divisor equals Length - 2n.
      double[] sortedData = Sort(data);
      double sum = 0;
      int count = 0;
      for(int i = n; i < sortedData.Length-n; ++i, ++count)
        sum += sortedData[i];
      return sum/count;
    }
  }

  public static double TrimmedMean(int[] data, double trim)
  {
    int n = (int)Math.Floor((trim*data.Length)/2.0);

    if (n == 0)
      return Mean(data);
    else if (n == data.Length)
      return Median(data);
    else
    {
      // Sorts a cloned int array and accumulates into a double, so the returned mean is not
      // truncated to an integer.
      int[] sortedData = Sort(data);
      double sum = 0;
      int count = 0;
      for(int i = n; i < sortedData.Length-n; ++i, ++count)
        sum += sortedData[i];
      return sum/count;
    }
  }

  /// <summary>
  /// n is computed from the column's Count. For column types other than numeric or int, every cell
  /// is converted into a temporary double array, which is then sorted and trimmed.
  /// </summary>
  public static double TrimmedMean(IDFColumn data, double trim)
  {
    int n = (int)Math.Floor((trim*data.Count)/2.0);

    if (n == 0)
      return Mean(data);
    else if (n == data.Count)
      return Median(data);
    else
    {
      double sum = 0;
      if (data is DFNumericColumn)
      {
        DFNumericColumn sortedData = (DFNumericColumn)Sort(data);
        for(int i = n; i < sortedData.Count-n; ++i)
          sum += sortedData[i];
      }
      else if (data is DFIntColumn)
      {
        DFIntColumn sortedData = (DFIntColumn)Sort(data);
        for(int i = n; i < sortedData.Count-n; ++i)
          sum += sortedData[i];
      }
      else
      {
        try
        {
          double[] tmp = new double[data.Count];
          for(int i = 0; i < tmp.Length; ++i)
            tmp[i] = ConvertToDouble(data[i]);

          double[] sortedData = Sort(tmp);
          for(int i = n; i < sortedData.Length-n; ++i)
            sum += sortedData[i];
        }
        catch (FormatException ex)
        {
          throw new NMathFormatConvertException("TrimmedMean", StatsFunctions.DOUBLE, ex);
        }
      }
      // The divisor is the number of retained values, Count - 2n, matching the loop bounds in
      // every branch.
      return sum/(data.Count-2*n);
    }
  }

  #endregion

  #region Variance

  /// <summary>
  /// These bias-less overloads read StatsSettings.Bias on each call and pass it to the
  /// explicit-bias versions below.
  /// </summary>
  public static double Variance(double[] data)
  {
    return Variance(data, StatsSettings.Bias);
  }

  public static double Variance(int[] data)
  {
    return Variance(data, StatsSettings.Bias);
  }

  public static double Variance(IDFColumn data)
  {
    return Variance(data, StatsSettings.Bias);
  }

  public static double NaNVariance(double[] data)
  {
    return NaNVariance(data, StatsSettings.Bias);
  }

  public static double NaNVariance(IDFColumn data)
  {
    return NaNVariance(data, StatsSettings.Bias);
  }

  //----------------------------------------------------------------------------

  public static double Variance(DoubleVector data, BiasType type)
  {
    // Works in two passes: the mean first, then the squared deviations. Biased divides by n,
    // otherwise by n-1. Example: {2,4,6} has mean 4 and squared deviations summing to 8, giving
    // 8/3 ≈ 2.667 biased and 8/2 = 4 unbiased. With one element, unbiased is 0/0 = NaN.
    double sum = 0;
    for(int i = 0; i < data.Length; i++) sum += data[i];
    double mean = sum/data.Length;

    sum = 0;
    for(int i = 0; i < data.Length; i++)
      sum += Math.Pow(data[i]-mean,2.0);

    if (type == BiasType.Biased)
      return sum/data.Length;
    else
      return sum/(data.Length-1);
  }

  public static double Variance(double[] data, BiasType type)
  {
    double sum = 0;
    for(int i = 0; i < data.Length; i++)
      sum += data[i];
    double mean = sum/data.Length;

    sum = 0;
    for(int i = 0; i < data.Length; i++)
      sum += Math.Pow(data[i]-mean,2.0);

    if (type == BiasType.Biased)
      return sum/data.Length;
    else
      return sum/(data.Length-1);
  }

  public static double Variance(int[] data, BiasType type)
  {
    double sum = 0;
    for(int i = 0; i < data.Length; i++)
      sum += data[i];
    double mean = sum/data.Length;

    sum = 0;
    for(int i = 0; i < data.Length; i++)
      sum += Math.Pow(data[i]-mean,2.0);

    if (type == BiasType.Biased)
      return sum/data.Length;
    else
      return sum/(data.Length-1);
  }

  /// <summary>
  /// Accumulates the squared deviations per column type, then applies the same bias scaling as the
  /// array overloads using data.Count.
  /// </summary>
  public static double Variance(IDFColumn data, BiasType type)
  {
    double sum = 0;
    if (data is DFNumericColumn)
    {
      DFNumericColumn col = (DFNumericColumn)data;
      for(int i = 0; i < col.Count; ++i)
        sum += col[i];
      double mean = sum/col.Count;

      sum = 0;
      for(int i = 0; i < col.Count; ++i)
        sum += Math.Pow(col[i]-mean,2.0);
    }
    else if (data is DFIntColumn)
    {
      DFIntColumn col = (DFIntColumn)data;
      for(int i = 0; i < col.Count; ++i)
        sum += col[i];
      double mean = sum/col.Count;

      sum = 0;
      for(int i = 0; i < col.Count; ++i)
        sum += Math.Pow(col[i]-mean,2.0);
    }
    else
    {
      try
      {
        for(int i = 0; i < data.Count; ++i)
          sum += ConvertToDouble(data[i]);
        double mean = sum/data.Count;

        sum = 0;
        for(int i = 0; i < data.Count; ++i)
          sum += Math.Pow(ConvertToDouble(data[i])-mean,2.0);
      }
      catch (FormatException ex)
      {
        throw new NMathFormatConvertException("Variance", StatsFunctions.DOUBLE, ex);
      }
    }

    if (type == BiasType.Biased)
      return sum/data.Count;
    else
      return sum/(data.Count-1);
  }

  /// <summary>
  /// Only non-NaN elements count. The divisor is the count of those values for Biased, or that
  /// count minus one otherwise. A single non-NaN value under unbiased scaling gives 0/0 = NaN.
  /// </summary>
  public static double NaNVariance(DoubleVector data, BiasType type)
  {
    double sum = 0;
    int count = 0;
    for(int i = 0; i < data.Length; i++)
      if(!double.IsNaN(data[i]))
      {
        sum += data[i];
        count++;
      }
    double mean = sum/count;

    sum = 0;
    for(int i = 0; i < data.Length; i++)
      if(!double.IsNaN(data[i]))
        sum += Math.Pow(data[i]-mean,2.0);

    if (type == BiasType.Biased)
      return sum/count;
    else
      return sum/(count-1);
  }

  public static double NaNVariance(double[] data, BiasType type)
  {
    double sum = 0;
    int count = 0;
    for(int i = 0; i < data.Length; i++)
      if(!double.IsNaN(data[i]))
      {
        sum += data[i];
        count++;
      }
    double mean = sum/count;

    sum = 0;
    for(int i = 0; i < data.Length; i++)
      if(!double.IsNaN(data[i]))
        sum += Math.Pow(data[i]-mean,2.0);

    if (type == BiasType.Biased)
      return sum/count;
    else
      return sum/(count-1);
  }

  /// <summary>
  /// Excludes cells for which IsMissing is true, in both the mean pass and the deviation pass. The
  /// count shared across branches sets the bias divisor.
  /// </summary>
  public static double NaNVariance(IDFColumn data, BiasType type)
  {
    double sum = 0;
    int count = 0;

    if (data is DFNumericColumn)
    {
      DFNumericColumn col = (DFNumericColumn)data;
      for(int i = 0; i < col.Count; ++i)
        if (!col.IsMissing(i))
        {
          sum += col[i];
          count++;
        }
      double mean = sum/count;

      sum = 0;
      for(int i = 0; i < col.Count; ++i)
        if (!col.IsMissing(i))
          sum += Math.Pow(col[i]-mean,2.0);
    }
    else if (data is DFIntColumn)
    {
      DFIntColumn col = (DFIntColumn)data;
      for(int i = 0; i < col.Count; ++i)
        if (!col.IsMissing(i))
        {
          sum += col[i];
          count++;
        }
      double mean = sum/count;

      sum = 0;
      for(int i = 0; i < col.Count; ++i)
        if (!col.IsMissing(i))
          sum += Math.Pow(col[i]-mean,2.0);
    }
    else
    {
      try
      {
        for(int i = 0; i < data.Count; ++i)
          if (!data.IsMissing(i))
          {
            sum += ConvertToDouble(data[i]);
            count++;
          }
        double mean = sum/count;

        sum = 0;
        for(int i = 0; i < data.Count; ++i)
          if(!data.IsMissing(i))
            sum += Math.Pow(ConvertToDouble(data[i])-mean,2.0);
      }
      catch (FormatException ex)
      {
        throw new NMathFormatConvertException("NaNVariance", StatsFunctions.DOUBLE, ex);
      }
    }

    if (type == BiasType.Biased)
      return sum/count;
    else
      return sum/(count-1);
  }

  #endregion

  #region Von Neumann Ratio

  /// <summary>
  /// Returns the sum of squared successive differences divided by the sum of squared deviations
  /// from the mean, multiplied by n/(n-1). At least two elements are required so that a difference
  /// exists.
  /// </summary>
  public static double VonNeumannRatio(DoubleVector data)
  {
    if(data.Length<2)
      throw new InvalidArgumentException(
        "Data must have at least two elements.");

    // The first loop gathers successive differences and the running total together. sum is seeded
    // with data[0] because the loop starts at index 1.
    double sumSQ = 0;
    double sum = data[0];
    double t;
    for(int i = 1; i < data.Length; ++i)
    {
      t = data[i] - data[i-1];
      sumSQ += t*t;
      sum += data[i];
    }
    double avg = sum/data.Length;

    double denom = 0;
    for(int i = 0; i < data.Length; ++i)
    {
      t = data[i] - avg;
      denom += t*t;
    }

    // Worked example with {1,2,4}: the differences 1 and 2 give 5, the mean is 7/3 and the squared
    // deviations sum to 14/3. The ratio is 15/14, and 15/14 × 3/2 ≈ 1.607. If all values are
    // equal, both sums are zero and the result is NaN.
    double n = data.Length;
    return (sumSQ/denom)*(n/(n-1));
  }

  public static double VonNeumannRatio(double[] data)
  {
    if(data.Length<2)
      throw new InvalidArgumentException(
        "Data must have at least two elements.");

    double sumSQ = 0;
    double sum = data[0];
    double t;
    for(int i = 1; i < data.Length; ++i)
    {
      t = data[i] - data[i-1];
      sumSQ += t*t;
      sum += data[i];
    }
    double avg = sum/data.Length;

    double denom = 0;
    for(int i = 0; i < data.Length; ++i)
    {
      t = data[i] - avg;
      denom += t*t;
    }

    double n = data.Length;
    return (sumSQ/denom)*(n/(n-1));
  }

  public static double VonNeumannRatio(int[] data)
  {
    if(data.Length<2)
      throw new InvalidArgumentException(
        "Data must have at least two elements.");

    double sumSQ = 0;
    // The int values are widened to double before the differences and deviations are summed, so
    // the result is the same as for the equivalent double array.
    double sum = data[0];
    double t;
    for(int i = 1; i < data.Length; ++i)
    {
      t = data[i] - data[i-1];
      sumSQ += t*t;
      sum += data[i];

    }
    double avg = sum/data.Length;

    double denom = 0;
    for(int i = 0; i < data.Length; ++i)
    {
      t = data[i] - avg;
      denom += t*t;
    }

    double n = data.Length;
    return (sumSQ/denom)*(n/(n-1));
  }

  /// <summary>
  /// Keeps the element order of the column. For other column types, each difference converts both
  /// neighbours, so most cells are converted more than once.
  /// </summary>
  public static double VonNeumannRatio(IDFColumn data)
  {
    if(data.Count<2)
      throw new InvalidArgumentException(
        "Data must have at least two elements.");

    double t,u,v,w;
    double sumSQ = 0;
    double sum = 0;

    if (data is DFNumericColumn)
    {
      DFNumericColumn col = (DFNumericColumn)data;
      sum = col[0];
      for(int i = 1; i < col.Count; ++i)
      {
        t = col[i] - col[i-1];
        sumSQ += t*t;
        sum += col[i];
      }
      double avg = sum/col.Count;

      double denom = 0;
      for(int i = 0; i < col.Count; ++i)
      {
        t = col[i] - avg;
        denom += t*t;
      }
      return (sumSQ/denom)*((double)data.Count/(data.Count-1));
    }
    else if (data is DFIntColumn)
    {
      DFIntColumn col = (DFIntColumn)data;
      v = col[0];
      for(int i = 1; i < col.Count; ++i)
      {
        t = col[i] - col[i-1];
        sumSQ += t*t;
        v += col[i];
      }
      double avg = v/col.Count;

      double denom = 0;
      for(int i = 0; i < col.Count; ++i)
      {
        t = col[i] - avg;
        denom += t*t;
      }
      return (sumSQ/denom)*((double)data.Count/(data.Count-1));
    }
    else
    {
      try
      {
        u = ConvertToDouble(data[0]);
        v = u;
        for(int i = 1; i < data.Count; ++i)
        {
          u = ConvertToDouble(data[i]);
          w = ConvertToDouble(data[i-1]);
          t = u - w;
          sumSQ += t*t;
          v += u;
        }
        double avg = v/data.Count;
        double denom = 0;
        for(int i = 0; i < data.Count; ++i)
        {
          u = ConvertToDouble(data[i]);
          t = u - avg;
          denom += t*t;
        }
        return (sumSQ/denom)*((double)data.Count/(data.Count-1));
      }
      catch (FormatException ex)
      {
        throw new NMathFormatConvertException("VonNeumannRatio", StatsFunctions.DOUBLE, ex);
      }
    }
  }

  /// <summary>
  /// Takes differences between consecutive non-NaN values in their original order, so a NaN between
  /// two values is bridged: for {1,NaN,3}, the single difference is 3 - 1.
  /// </summary>
  public static double NaNVonNeumannRatio(DoubleVector data)
  {
    // Get indices of non-NaN values
    ArrayList indices = new ArrayList();
    for(int i = 0; i < data.Length; i++)
      if (!double.IsNaN(data[i])) indices.Add(i);

    // Two non-NaN values are the minimum for a successive difference to exist and for n-1 to be
    // nonzero.
    if (indices.Count < 2)
      throw new InvalidArgumentException(
        "Data in NaNDurbinWatson must have at least two non-NaN values.");

    double sumSQ = 0;
    double sum = data[(int)indices[0]];
    double t;
    for(int i = 1; i < indices.Count; ++i)
    {
      t = data[(int)indices[i]] - data[(int)indices[i-1]];
      sumSQ += t*t;
      sum += data[(int)indices[i]];
    }
    double avg = sum/indices.Count;

    double denom = 0;
    for(int i = 0; i < indices.Count; ++i)
    {
      double val = data[(int)indices[i]];
      t = val - avg;
      denom += t*t;
    }

    double n = indices.Count;
    return (sumSQ/denom)*(n/(n-1));
  }

  public static double NaNVonNeumannRatio(double[] data)
  {
    // Get indices of non-NaN values
    ArrayList indices = new ArrayList();
    for(int i = 0; i < data.Length; i++)
      if (!double.IsNaN(data[i])) indices.Add(i);

    if (indices.Count < 2)
      throw new InvalidArgumentException(
        "Data in NaNDurbinWatson must have at least two non-NaN values.");

    double sumSQ = 0;
    double sum = data[(int)indices[0]];
    double t;
    for(int i = 1; i < indices.Count; ++i)
    {
      t = data[(int)indices[i]] - data[(int)indices[i-1]];
      sumSQ += t*t;
      sum += data[(int)indices[i]];
    }
    double avg = sum/indices.Count;

    double denom = 0;
    for(int i = 0; i < indices.Count; ++i)
    {
      double val = data[(int)indices[i]];
      t = val - avg;
      denom += t*t;
    }

    double n = indices.Count;
    return (sumSQ/denom)*(n/(n-1));
  }

  /// <summary>
  /// Applies the same bridging over cells for which IsMissing is true, with values read according
  /// to the column's concrete type.
  /// </summary>
  public static double NaNVonNeumannRatio(IDFColumn data)
  {
    // Get indices of non-NaN values
    ArrayList indices = new ArrayList();
    for(int i = 0; i < data.Count; i++)
      if (!data.IsMissing(i)) indices.Add(i);

    if (indices.Count < 2)
      throw new InvalidArgumentException(
        "Data in NaNDurbinWatson must have at least two non-NaN values.");

    double t,u,v,w;
    double sumSQ = 0;
    double sum = 0;

    if (data is DFNumericColumn)
    {
      DFNumericColumn col = (DFNumericColumn)data;

      sum = col[(int)indices[0]];
      for(int i = 1; i < indices.Count; ++i)
      {
        t = col[(int)indices[i]] - col[(int)indices[i-1]];
        sumSQ += t*t;
        sum += col[(int)indices[i]];
      }
      double avg = sum/indices.Count;

      double denom = 0;
      for(int i = 0; i < indices.Count; ++i)
      {
        t = col[(int)indices[i]]- avg;
        denom += t*t;
      }
      return (sumSQ/denom)*((double)indices.Count/(indices.Count-1));
    }
    else if (data is DFIntColumn)
    {
      DFIntColumn col = (DFIntColumn)data;

      v = col[(int)indices[0]];
      for(int i = 1; i < indices.Count; ++i)
      {
        t = col[(int)indices[i]] - col[(int)indices[i-1]];
        sumSQ += t*t;
        v += col[(int)indices[i]];
      }
      double avg = v/indices.Count;

      double denom = 0;
      for(int i = 0; i < indices.Count; ++i)
      {
        t = col[(int)indices[i]] - avg;
        denom += t*t;
      }
      return (sumSQ/denom)*((double)indices.Count/(indices.Count-1));
    }
    else
    {
      try
      {
        u = ConvertToDouble(data[(int)indices[0]]);
        v = u;
        for(int i = 1; i < indices.Count; ++i)
        {
          u = ConvertToDouble(data[(int)indices[i]]);
          w = ConvertToDouble(data[(int)indices[i-1]]);
          t = u - w;
          sumSQ += t*t;
          v += u;
        }
        double avg = v/indices.Count;
        double denom = 0;
        for(int i = 0; i < indices.Count; ++i)
        {
          u = ConvertToDouble(data[(int)indices[i]]);
          t = u - avg;
          denom += t*t;
        }
        return (sumSQ/denom)*((double)indices.Count/(indices.Count-1));
      }
      catch (FormatException ex)
      {
        throw new NMathFormatConvertException("NaNDurbinWatson", StatsFunctions.DOUBLE, ex);
      }
    }
  }

  #endregion

}

}
