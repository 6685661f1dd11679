using System;
using System.Collections;
using System.Data;
using System.Xml.Serialization;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Stats
{
  /// <summary>
  /// A <see cref="DataFrame"/> column.
  /// </summary>
  public interface IDFColumn
    : ICollection
  {
    /// <summary>
    /// Gets the column's data type.
    /// </summary>
    /// <value>
    /// Gets the column's data type.
    /// </value>
    Type ColumnType { get; }

#pragma warning disable 1591
    [Obsolete("Use is-operator to test if a data frame column is an instance of DFBoolColumn.")]
    bool IsBool { get; }
    /// <summary>
    /// Obsolete for the same reason as IsBool. Callers test for DFDateTimeColumn instead.
    /// </summary>
    [Obsolete("Use is-operator to test if a data frame column is an instance of DFDateTimeColumn.")]
    bool IsDateTime { get; }
#pragma warning restore 1591

    /// <summary>
    /// Tests if a column is numeric.
    /// </summary>
    /// <value>
    /// <see lang="true"/> if the column is numeric; <see lang="false"/> otherwise.
    /// </value>
    bool IsNumeric { get; }

    /// <summary>
    /// Gets and sets the column data label.
    /// </summary>
    string Label { get; set; }

    /// <summary>
    /// Gets and sets the missing value for the column.
    /// </summary>
    object MissingValue { get; set; }

    /// <summary>
    /// The name of the column/variable.
    /// </summary>
    string Name { get; }

    /// <summary>
    /// Returns the <paramref name="position"/>th element of the column.
    /// </summary>
    /// <param name="position">The index of the desired value.</param>
    /// <value>Returns the <paramref name="position"/>th element of the column.</value>
    object this[int position]
    {
      // Elements come back typed as object, so callers must cast or convert them to the column's
      // data type.
      get;
      // The setter accepts any object. How a value of another type is handled is up to the
      // implementing column. Convert shows the conversion rules the column applies to incoming
      // values.
      set;
    }

    /// <summary>
    /// Adds a value to a column, up-casting if necessary.
    /// </summary>
    /// <param name="obj">The value to add.</param>
    void Add(object obj);

    /// <summary>
    /// Converts an <c>IDFColumn</c> to  its most apppropriate type. For
    /// example, a <see cref="DFObjectColumn"/> that actually contains doubles
    /// can be converts to a <see cref="DFDoubleColumn"/>.
    /// </summary>
    /// <returns>
    /// This <c>IDFColumn</c> converted to the most approriate and specific type.
    /// </returns>
    IDFColumn Clean();

    /// <summary>
    /// Implementation of the standard IClonable interface, returns a deep copy of 
    /// <c>IDFColumn</c> that shares no data with the original.
    /// </summary>
    /// <returns>A clone of this instance.</returns>
    object Clone();

    /// <summary>
    /// Converts an object to the type required to put the object into the column.
    /// If the conversion is not possible, but the object is either a MissingValue 
    /// or an AlgorithmFailure the MissingValue and AlgorithmFailure are returned.
    /// </summary>
    /// <param name="obj">The object to convert.</param>
    /// <returns>The converted object.</returns>
    object Convert(object obj);

    /// <summary>
    /// Returns a factor created on the basis of the column observations.
    /// </summary>
    /// <remarks>
    /// <para>
    /// All missing values are omitted. The levels of the factor are initially sorted in
    /// alphabetical order, and the category labels are equal to the string representation
    /// of the levels.
    /// </para>
    /// </remarks>
    Factor GetFactor();

    /// <summary>
    /// Returns a factor created on the basis of the column observations using the supplied
    /// factor levels.
    /// </summary>
    /// <remarks>
    /// <para>
    /// All missing values are omitted. The order of the levels in the returned factor will be
    /// the same as in <paramref name="levels"/>. The levels used must include all of the
    /// unique observations in the column.
    /// </para>
    /// <para>
    /// The category labels of the factor will be equal to the string representation of the levels.
    /// </para>
    /// </remarks>
    /// <param name="levels">The levels used to create the factor.</param>
    /// <exception cref="DataException">
    /// If <paramref name="levels"/> does not contain all of the unique values in
    /// the column.
    /// </exception>
    Factor GetFactor(object[] levels);

    /// <summary>
    /// Inserts an object into the column.
    /// </summary>
    /// <param name="position">The index of the position to insert the element at.</param>
    /// <param name="obj">The object to insert.</param>
    void Insert(int position, object obj);

    /// <summary>
    /// Tests if a value in the column is the missing value.
    /// </summary>
    /// <param name="i">The index of the element to test.</param>
    /// <returns>
    /// <c>true</c> if the element at index <paramref name="i"/> is the missing value, <c>false</c> otherwise.
    /// </returns>
    bool IsMissing(int i);

    /// <summary>
    /// Removes the <paramref name="position"/>th column element, and returns it.
    /// </summary>
    /// <param name="position">The index of the desired value.</param>
    /// <returns>The removed object.</returns>
    object RemoveAt(int position);

    /// <summary>
    /// Returns a new column holding the elements selected by the slice's start, count and stride.
    /// </summary>
    IDFColumn SubColumn(Slice slice);
    /// <summary>
    /// Returns a new column holding the elements at the indices listed in the subset.
    /// </summary>
    IDFColumn SubColumn(Subset subset);

    /// <summary>
    /// Swaps two elements in the column.
    /// </summary>
    /// <param name="position1">The index of the first object to swap.</param>
    /// <param name="position2">The index of the second object to swap.</param>
    void Swap(int position1, int position2);

    /// <summary>
    /// Returns the column data as an array.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The computational cost of the conversion is linear.
    /// </para>
    /// </remarks>
    Array ToArray();

    /// <summary>
    /// Returns an array of string representations of the column data.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The computational cost of the conversion is linear.
    /// </para>
    /// </remarks>
    string[] ToStringArray();

    /// <summary>
    /// Returns a double array of the column data.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The computational cost of the conversion is linear.
    /// </para>
    /// </remarks>
    double[] ToDoubleArray();

    /// <summary>
    /// Returns a double vector of the column data.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The computational cost of the conversion is linear.
    /// </para>
    /// </remarks>
    DoubleVector ToDoubleVector();

    /// <summary>
    /// Returns an integer array of the column data.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The computational cost of the conversion is linear.
    /// </para>
    /// </remarks>
    int[] ToIntArray();

    /// <summary>
    /// Returns a string containing a textural representation of the
    /// element at the specified index.
    /// </summary>
    /// <param name="index">The index of the element whose textural
    /// represtentation will be returned.</param>
    string ToString(int index);

  } // end interface IDFColumn

}
