using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Runtime.Serialization;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Stats
{
  /// <summary>	
  /// Provides methods for accessing and manipulating a heterogeneous
  /// collection of data arranged into columns.
  /// </summary>
  /// 
  /// <remarks>
  /// The <c>DataFrame</c> class is a high level class for storing a heterogeneous
  /// collection of data, that is, a collection of different types of data such
  /// as floating point, integer, date/time and string data.  The <c>DataFrame</c>
  /// class, in combination with <c>Factor</c> class, is useful for storing,
  /// sorting, selecting and exporting data sets.  
  /// <para>
  /// The underlying data structure of a <c>DataFrame</c> is an ordered collection
  /// of columns, each of which is derived from <see cref="DFColumn"/>.  To
  /// illustrate dataframes we will use a small sample data set.  The data set
  /// consists of marriage information for several individuals.  In
  /// ds-like notation this data is:
  /// </para>
  /// <code>
  /// Name  Age    M.F   Married
  ///   Jane     35 Female    TRUE
  ///   John     54   Male    TRUE
  ///   Mary     NA Female   FALSE
  ///   Henry    18   Male    TRUE
  /// Suzzane     38 Female   FALSE
  ///   Jack     NA   Male    TRUE
  /// Beatrice     NA Female    TRUE
  ///    Jim     18   Male   FALSE
  /// 
  /// </code>
  /// <para>
  /// The first column consists of strings representing the name of an individual,
  /// the second column is numeric data representing the age of the
  /// individual, the third column contains the factor gender having two levels,
  /// (Male or Female), and the final column contains a boolean variable
  /// indicating whether a given individual is married or not.  Note
  /// that certain pieces of data are missing.  The NA entries in the
  /// table above indicate that the ages of Mary, Jack, and Beatrice
  /// are not available (the ages may be under 18).
  /// </para>
  /// 
  /// <para>
  /// A <c>DataFrame</c> consists of a collection of named columns.
  /// <c>DataFrame</c> provides various methods to get the names of the columns
  /// and the number of columns.  The names of the above columns are
  /// "Name", "Age", "M.F" and "Married".  The method
  /// <see cref="ColumnNames"/> returns a string array containing the
  /// names of the columns.  The method <see cref="Cols"/> returns the
  /// number of columns.
  /// </para>
  /// <para>
  /// Each column in a <c>DataFrame</c> also may have a label, in addition
  /// to its name.  Labels are used as
  /// column headers on output.  By default each column has a label which
  /// is the same as its name.  To access the label of a column use the
  /// indexing operator <see cref="DataFrame.this[int]"/> which returns
  /// an <see cref="IDFColumn"/> object.
  /// <c>IDFColumn</c> offers methods
  /// and properties for getting information about a column such as its
  /// name, label and type.
  /// </para>
  /// <para>
  /// Because of the data structures involved, we have decided to store
  /// the data by columns, that is, each column consists of data of the
  /// same type, but different columns may have different types.
  /// <c>DataFrame</c>'s constructor allows you to specify the columns all
  /// at once.
  /// </para>
  /// <code>
  /// string [] c1 = 
  /// 	{"Jane", "John", "Mary", "Henry", "Suzzane", "Jack", "Beatrice", "Jim"};
  /// DFNumericColumn c2 = (DFNumericColumn)DFColumn.Parse("V1", new
  ///		double[] {35, 54, double.NaN, 18, 38, double.NaN, double.NaN, 18});
  /// string [] c3 = 
  /// 	{"Female", "Male", "Female", "Male" "Female", "Male" "Female", "Male"};
  /// bool [] c4 = {true, true, false, true, false, true, true, false};
  /// 
  /// DataFrame df = new DataFrame(new IDFColumn[] {c1, c2, c3, c4});
  /// 
  /// </code>
  /// <para>
  /// The constructors of the DataFrame class take <see cref="IDFColumn"/> parameters.
  /// </para>
  /// 
  /// <para>
  /// Furthermore you may specify a unique key for each individual.  This
  /// is known as the row key.  Key row keys will be stored internally
  /// as an <see cref="ArrayList"/> object.  The keys may be of any type.
  /// </para>
  /// <code>
  /// object [] keys = {
  ///		3784567, 2834657, 6897824, 8394856,
  ///		5635987, 7623455, 1294673, 9775234};
  ///		
  /// DataFrame df = new DataFrame(new IDFColumn[] {c1, c2, c3, c4}, keys);
  /// </code>
  /// <para>
  /// If you do not provide row keys when constructing a data frame, the
  /// row keys will be consecutive integers.
  /// </para>
  /// <para>
  /// You can add a row of data to the data frame via one of the
  /// <c>AddRow()</c> methods at any point, like so:
  /// </para>
  /// <code>
  /// df.AddRow(5246287, "Elroy", 32, Gender.Male, false);
  /// </code>
  /// <para>
  /// You can get the row keys from a dataframe using the property
  /// <see cref="RowKeys"/>:
  /// </para>
  /// <code>
  /// foreach (object rowKey in df.RowKeys) Console.WriteLine(rowKey);
  /// </code>
  /// <para>
  /// Individual data elements can be accessed quickly by specifying
  /// row and column.  Both rows and columns can be specified either
  /// by index or by name.
  /// </para>
  /// <code>
  /// object o1 = df[2,1];         // zero based index
  /// object o2 = df[5974857, "M.F"];  // specify key and column header
  /// Console.WriteLine(o1.Equals(o2));
  /// 
  /// o1 = df[3,3]; 
  /// o2 = df[9876453, "Married"];
  /// if (o1.Equals(o2)) Console.WriteLine("both married");
  /// else Console.WriteLine("at least one is unmarried");
  /// </code>
  /// <para>
  /// Entire columns can be accessed by indexing a data frame with
  /// a column index number or name.  Observe that the returned column
  /// type is the concrete column type.
  /// </para>
  /// <code>
  /// DFNumericColumn ages = (DFNumericColumn)df[1];
  /// foreach (double d in ages) Console.WriteLine(d);</code>
  /// 
  /// <para>
  /// Columns may be referred to by index or by name:</para>
  /// <code>
  /// DFNumericColumn ages2 = (DFNumericColumn)df["Age"];
  /// ages == ages2 //true
  /// </code>
  /// 
  /// <para>
  /// An entire row is accessed directly from the data frame
  /// by specifying the row key or row number.
  /// </para>
  /// 
  /// <code>
  /// object [] row = df.GetRow(5324);  
  /// </code>
  /// 
  /// <para>
  /// As seen in the above example, the data frame may be indexed by
  /// row index or by key structure.  The number of rows in the frame
  /// can be retrieved using the property, <see cref="Rows"/>.  To
  /// check whether an object (not necessarily a row) is a key use the 
  /// method <see cref="ContainsRow(object)">DataFrame.ContainsRow()</see>.
  /// </para>
  /// 
  /// <para>
  /// NMath Stats provides two simple import, export functions
  /// that convert between <c>DataFrame</c>s and tab-delimited text
  /// files.
  /// </para>
  /// 
  /// <para>
  /// Another convenient method exporting a <c>DataFrame</c> to tab
  /// delimited format is <see cref="LaunchSaveFileDialog">
  /// LaunchSaveFileDialog()</see>.  This method opens a
  /// save file dialog, and after a file name has been chosen, the
  /// data frame will be exported to a tab-delimited text file.
  /// </para>
  /// 
  /// <para>
  /// Yet another function is <see cref="OpenInEditor">OpenInEditor()</see>.  This
  /// method saves the data frame to a text file in the directory c:\temp.
  /// </para>
  ///
  /// <para>
  /// To cast an <see cref="IDFColumn"/> into a <see cref="Factor"/>, use
  /// <see cref="DataFrame.GetFactor(int)">GetFactor()</see>.
  /// </para>
  /// 
  /// <para>
  /// The <c>DataFrame</c> offers a multitude of methods to permute, sort, tabulate,
  /// select, add, remove, and edit the data contained within.
  /// </para>
  /// <para>
  ///  One thing to keep in mind when working with dataframes is
  /// that many of the methods in the class create a new dataframe
  /// rather than executing the operation in place.  This should help
  /// to prevent accidental data corruption.
  /// </para>
  /// 
  /// </remarks> 
   [Serializable]
  public class DataFrame : ISerializable, ICloneable
  {
    #region Protected data members
    public ArrayList rowKeys_;
    internal DFColumnList columns_;
    protected string name_ = null;
    protected DateTime creationDate_;
    protected string rowKeyHeader_ = "#";
    #endregion

    #region Constructors

    private string tabulateResultsName_ = "Results";
    private string tabulateSummaryName_ = "Overall";

    #region Public constructors

    /// <summary>
    /// Constructs an empty <c>DataFrame</c>
    /// </summary>
    public DataFrame()
    {
      creationDate_ = System.DateTime.Now;      
      columns_ = new DFColumnList();
      rowKeys_ = new System.Collections.ArrayList();
    }

    /// <summary>
    /// Constructs a <c>DataFrame</c> from an array of <see cref="DFColumn"/> objects
    /// </summary>
    /// <param name="columns">
    /// An IDFColumn containing the columns to add into the dataframe.
    /// </param>
    public DataFrame(DFColumn[] columns)
      : this()
    {
      // Each AddColumn checks length against the columns already added. The first column also sets
      // the row keys.
      for (int i = 0; i < columns.Length; i++)
        this.AddColumn(columns[i]);
    }

    /// <summary>
    /// Construct a data frame from an array of <see cref="IDFColumn"/>
    /// objects and an <see cref="ICollection"/> of keys.
    /// </summary>
    /// <param name="columns">
    /// An array of <see cref="IDFColumn"/> objects containidng the columns of the data frame.
    /// </param>
    /// <param name="rowKeys">
    /// An <see cref="ICollection"/> of the row keys of the data frame.
    /// </param>
    public DataFrame(DFColumn[] columns, ICollection rowKeys)
      : this()
    {
      for (int i = 0; i < columns.Length; i++)
        this.AddColumn(columns[i]);
      // The keys are checked only after all columns are in, because the first column decides Rows.
      if (Rows != rowKeys.Count)
        throw new InvalidArgumentException("Unequal length of row keys when " +
          "constructing DataFrame.");

      // Keys generated while the columns were added are discarded for the caller's keys.
      this.rowKeys_.Clear();
      this.rowKeys_.AddRange(rowKeys);
    }

    /// <summary>
    /// Constructs a data frame with double precision real floating point
    /// data from a <see cref="DoubleMatrix"/>.
    /// </summary>
    /// <param name="A">
    /// The <see cref="DoubleMatrix"/> from which to construct the <c>DataFrame</c>.
    /// </param>
    /// <param name="colNames">
    /// A string array containing the names of the columns.
    /// </param>
    public DataFrame(DoubleMatrix A, string[] colNames)
      : this()
    {
      // Each matrix column becomes a numeric column named by position.
      if (colNames.Length != A.Cols)
        throw new MismatchedSizeException("Cannot construct data frame: number of column names " +
          "does not equal number of columns.");

      for (int i = 0; i < A.Cols; i++)
        this.AddColumn(new DFNumericColumn(colNames[i], A.Col(i)));
    }

    /// <summary>
    /// Constructs a data frame from a <see cref="DataTable">System.Data.DataTable</see>.
    /// </summary>
    /// <param name="dt">The <see cref="DataTable">System.Data.DataTable</see>.</param>
    public DataFrame(DataTable dt)
      : this()
    {
      name_ = dt.TableName;
      // The columns are added before the rows, because AddColumns(DataColumnCollection) rejects a
      // frame that already has rows.
      this.AddColumns(dt.Columns);
      this.AddRows(dt.Rows);
    }

    /// <summary>
    /// Constructs a data frame from a <see cref="DataTable">System.Data.DataTable</see>
    /// where a column containing key values is specified.
    /// </summary>
    /// <param name="dt">The <see cref="DataTable">System.Data.DataTable</see> to import
    /// into this data frame.</param>
    /// <param name="rowKeys">An array containing the row keys to use for the data frame.</param>
    public DataFrame(DataTable dt, object[] rowKeys)
      : this()
    {
      name_ = dt.TableName;
      this.AddColumns(dt.Columns);
      // Keys come from the array, in row order; the lengths must agree.
      this.AddRows(rowKeys, dt.Rows);
    }

    /// <summary>
    /// Constructs a data frame from a <see cref="DataTable">System.Data.DataTable</see>
    /// where a column containing key values is specified.
    /// </summary>
    /// <param name="dt">The <see cref="DataTable">System.Data.DataTable</see> to import
    /// into this data frame.</param>
    /// <param name="columnName">The name of the column in the table to use
    /// as row keys.</param>
    public DataFrame(DataTable dt, string columnName)
      : this(dt, dt.Columns.IndexOf(columnName))
    { }

    /// <summary>
    /// Constructs a data frame from a <see cref="DataTable">System.Data.DataTable</see>
    /// where a column containing key values is specified.
    /// </summary>
    /// <param name="dt">The <see cref="DataTable">System.Data.DataTable</see> to import
    /// into the data frame.</param>
    /// <param name="keyColumn">The index position of the column to use as row keys.</param>
    public DataFrame(DataTable dt, int keyColumn)
      : this()
    {
      this.name_ = dt.TableName;

      DataColumnCollection columns = dt.Columns;
      // The key column is left out of the frame's columns. Its values are read back per row by
      // AddRows(keyColumn, ...).
      for (int i = 0; i < columns.Count; i++)
        if (i != keyColumn)
          this.AddColumn(columns[i]);

      // Each row's value at keyColumn becomes its key. The remaining values fill the columns in
      // order.
      this.AddRows(keyColumn, dt.Rows);
    }

    /// <summary>
    /// Constructs a <c>DataFrame</c> from an ascii delimited string.  The string is assumed
    /// to be tab delimited with a header and row keys.
    /// </summary>
    /// <param name="str">The ascii delimited string.</param>
    public DataFrame(string str)
      : this(str, true, true, "\t", true)
    { }

    /// <summary>
    /// Constructs a data frame from an ascii delimited string.
    /// </summary>
    /// <param name="str">The ascii delimited string.</param>
    /// <param name="hasHeader">Whether the first line of the file has a header.</param>
    /// <param name="hasRowKeys">Whether the first field of each line of the file
    /// is a row key.</param>
    /// <param name="delimiter">The string to delimit fields by in the <c>DataFrame</c>.</param>
    /// <param name="parse">Whether to attempt to parse the strings in the file and
    /// convert to a strongly typed representation.  If <c>true</c> and unsuccessful,
    /// the fields are stored as strings for that column.</param>
    public DataFrame(string str, bool hasHeader, bool hasRowKeys, string delimiter, bool parse)
      : this(new Table(str, delimiter), hasHeader, hasRowKeys, parse)
    { }
    #endregion
    #region Protected constructors

    // Used by serialization.
    protected DataFrame(
      SerializationInfo info, StreamingContext context)
    {
      // These key names must match the ones GetObjectData writes.
      name_ = (string)info.GetValue("Name", typeof(string));
      creationDate_ = (DateTime)info.GetValue("CreateDate", typeof(DateTime));
      rowKeyHeader_ = (string)info.GetValue("RowKeyHeader", typeof(string));
      rowKeys_ = (ArrayList)info.GetValue("RowKeys", typeof(ArrayList));
      columns_ = (DFColumnList)info.GetValue("Columns", typeof(DFColumnList));
    }
    #endregion

    /// <summary>
    /// With row keys, table column 0 holds the keys and data starts at column 1. Default names
    /// still start at V1. For example, table column 3 with keys becomes "V3".
    /// </summary>
    internal DataFrame(Table table, bool hasHeader, bool hasRowKeys, bool parse)
      : this()
    {
      int i = hasRowKeys ? 1 : 0;
      for (int j = i; j < table.ColumnCount; j++) {
        // The default name is used only when there is no header to name the column.
        DFColumn col = DFColumn.Parse(table.Column(j), hasHeader, "V"+ (j-i+1), parse);
        this.AddColumn(col);
      }

      if (hasRowKeys) {
        ArrayList temp = new ArrayList(table.Column(0));
        // The header cell of the key column becomes RowKeyHeader and is dropped, so the key count
        // matches the data rows.
        if (hasHeader) {
          this.rowKeyHeader_ = temp[0].ToString();
          temp.RemoveAt(0);
        }
        this.SetRowKeys(temp);
      }
      else
        this.IndexRowKeys();
    }
    #endregion

    #region Public properties

    /// <summary>
    /// Number of columns in the <c>DataFrame</c>.
    /// </summary>
    public int Cols
    {
      get { return columns_.Count; }
    }

    /// <summary>
    /// A <see cref="String">String</see> array containing the names of
    /// the columns in the data frame.
    /// </summary>
    public string[] ColumnNames
    {
      get
      {
        string[] tmp = new string[columns_.Count];
        int i = 0;
        foreach (DFColumn col in columns_)
          tmp[i++] = col.Name;
        return tmp;
      }
    }

    /// <summary>
    /// A <see cref="String">String</see> array containing the headers
    /// for the columns in the data frame.
    /// </summary>
    public string[] ColumnHeaders
    {
      get
      {
        string[] tmp = new string[this.Cols];
        for (int i = 0; i < tmp.Length; i++) {
          tmp[i] = columns_[i].Label;
        }
        return tmp;
      }
      set
      {
        // There must be one label per column. Labels change; names don't.
        if (value.Length != this.Cols)
          throw new MismatchedSizeException("Number of data frame column labels does not " +
            "match the number of columns.");

        for (int i = 0; i < this.Cols; i++) {
          this[i].Label = value[i];
        }
      }
    }

    /// <summary>
    /// The <see cref="DateTime"/> that this data frame was created.
    /// </summary>
    public DateTime CreateDate
    {
      get { return creationDate_; }
    }

    /// <summary>
    /// The name of the of this dataframe.
    /// </summary>
    public string Name
    {
      // With no name set, the type string is returned, not null.
      get { if (name_ == null)
          return this.Type;
        else
          return name_;
      }
      set { name_ = value; }
    }
    
    /// <summary>
    /// The number of rows in the data frame.
    /// </summary>
    public int Rows
    {
      get { return rowKeys_.Count; }
    }

    /// <summary>
    /// Gets or sets the row key header, used on export.
    /// </summary>		
    public string RowKeyHeader
    {
      get { return rowKeyHeader_; }
      set { rowKeyHeader_ = value; }
    }

    /// <summary>
    /// An array of the row keys of the data frame
    /// </summary>	
    public object[] RowKeys
    {
      get
      {
        object[] tmp = new object[Rows];
        // A copy is returned, so changing the array doesn't change the frame's keys.
        rowKeys_.CopyTo(tmp, 0);
        return tmp;
      }
    }

    /// <summary>
    /// Casts all the row keys to a string and returns and array.
    /// </summary>
    public string[] StringRowKeys
    {
      get { return StringArray.ToArray(this.rowKeys_); }
    }

    /// <summary>
    /// The type of the data frame.
    /// </summary>
    public string Type
    {
      get { return "CenterSpace.NMath.Stats.DataFrame"; }
    }
    #endregion

    #region Indexors
    /// <summary>
    /// Accesses the column at <i>column</i>.
    /// </summary>
    /// <param name="colIndex">
    /// Index of the column to access.
    /// </param>
    /// <returns>
    /// The <see cref="IDFColumn"/> object at the specified index.
    /// </returns>
    public IDFColumn this[int colIndex]
    {
      get { return columns_[colIndex]; }
    }

    /// <summary>
    /// Returns the column with name <i>colName</i>.  This is a linear search.
    /// </summary>
    /// <param name="colName">
    /// The string name of the column to retrieve.
    /// </param>
    /// <returns>
    /// The <see cref="IDFColumn"/> with the specified name.
    /// </returns>
    public IDFColumn this[string colName]
    {
      get
      {
        int i = this.IndexOfColumn(colName);
        if (i < 0)
          throw new InvalidArgumentException("Data frame does not contain a " +
            "column with name: " + colName);
        return columns_[i];
      }
    }

    /// <summary>
    /// Accesses element in column <i>colName</i> for
    /// row key <i>rowKey</i>
    /// </summary>
    /// <param name="rowKey">
    /// Row key corresponding to row.
    /// </param>
    /// <param name="colName">The name of the column.</param>
    public object this[object rowKey, string colName]
    {
      set
      {
        // The key is resolved by first match, and the column by first matching name.
        int i = this.IndexOfKey(rowKey);
        if (i < 0)
          throw new InvalidArgumentException("Data frame does not contain a " +
            "row with key: " + rowKey);
        int j = this.IndexOfColumn(colName);
        if (j < 0)
          throw new InvalidArgumentException("Data frame does not contain a " +
            "column with name: " + colName);
        this[i, j] = value;
      }

      get
      {
        int i = this.IndexOfKey(rowKey);
        if (i < 0)
          throw new InvalidArgumentException("Data frame does not contain a " +
            "row with key: " + rowKey);
        int j = this.IndexOfColumn(colName);
        if (j < 0)
          throw new InvalidArgumentException("Data frame does not contain a " +
            "column with name: " + colName);
        return this[i, j];
      }
    }

    /// <summary>
    /// Accesses the element in row <i>row</i> and column <i>column</i>
    /// </summary>
    /// <param name="rowIndex">
    /// Index of the row to access.
    /// </param>
    /// <param name="colIndex">
    /// Index of the column to access.
    /// </param>
    public object this[int rowIndex, int colIndex]
    {
      get { return columns_[colIndex][rowIndex]; }
      set { columns_[colIndex][rowIndex] = value; }
    }

    public IDFColumn this[int colIndex, Slice rowSlice]
    {
      get { return this[colIndex].SubColumn(rowSlice); }
    }

    /// <summary>
    /// An array indexer to select rows of a single column.
    /// </summary>
    public IDFColumn this[int colIndex, Subset rowSubset]
    {
      get { return this[colIndex].SubColumn(rowSubset); }
    }

    /// <summary>
    /// An array indexer to create a sub dataframe from a slice
    /// of rows and columns of the dataframe.
    /// </summary>
    public DataFrame this[Slice rowSlice, Slice colSlice]
    {
      get
      {
        // The slice is resolved against the current row count and turned into explicit indices, so
        // one Subset path does the copying.
        Subset rowSubset = new Subset(IntArray.Index(rowSlice.Begin(this.Rows), rowSlice.Length(this.Rows), rowSlice.Stride));
        Subset colSubset = new Subset(IntArray.Index(colSlice.Begin(this.Cols), colSlice.Length(this.Cols), colSlice.Stride));
        return this[rowSubset, colSubset];
      }
    }

    /// <summary>
    /// An array indexer to create a sub dataframe from a subset
    /// of rows and columns of the dataframe.
    /// </summary>
    public DataFrame this[Subset rowSubset, Subset colSubset]
    {
      get
      {
        // The sub-frame gets its own key list. Its RowKeyHeader is left at the default.
        DataFrame tmp = new DataFrame();
        tmp.rowKeys_ = new ArrayList();
        tmp.rowKeys_.AddRange(Functions.SubList(this.rowKeys_, rowSubset));
        int[] colIndices = colSubset.Indices;
        foreach (int j in colIndices)
          tmp.AddColumn(this[j].SubColumn(rowSubset));
        return tmp;
      }
    }

    public DataFrame this[Slice rowSlice, Subset colSubset]
    {
      get
      {
        Subset rowSubset = new Subset(IntArray.Index(rowSlice.Begin(this.Rows), rowSlice.Length(this.Rows), rowSlice.Stride));
        return this[rowSubset, colSubset];
      }
    }

    public DataFrame this[Subset rowSubset, Slice colSlice]
    {
      get
      {
        Subset colSubset = new Subset(IntArray.Index(colSlice.Begin(this.Cols), colSlice.Length(this.Cols), colSlice.Stride));
        return this[rowSubset, colSubset];
      }
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Add an existing column to a data frame.
    /// If the table already contains data, use AddColumn(DataColumn,DataRowCollection) overload.
    /// </summary>
    /// <param name="column">The <see cref="DataColumn"/> to add.</param>
    public DataFrame AddColumn(DataColumn column)
    {
      // A column built from schema alone would be empty. It would not match the length of existing
      // rows, so an empty frame is required.
      if (this.Rows > 0)
        throw new InvalidArgumentException("Must provide data if adding column into DataFrame that already contains rows.");
      return this.AddColumn(DFColumn.Parse(column));
    }

    /// <summary>
    /// Add an existing column, and its data, to a data frame.
    /// The values are cast to the column type specified
    /// in the DataColumn.
    /// </summary>
    /// <param name="column">The <see cref="DataColumn"/> to add.</param>
    /// <param name="rows">A <see cref="DataRowCollection">collection of DataRows</see> to
    /// use as the data for the column.</param>
    public DataFrame AddColumn(DataColumn column, DataRowCollection rows)
    {
      // With no rows, only the schema is added, which needs the frame to be empty as well.
      if (rows.Count == 0)
        return this.AddColumn(column);

      // The row collection must carry exactly this one column's values.
      if (rows[0].ItemArray.Length != 1)
        throw new MismatchedSizeException("DataRowCollection must have one column.");

      if (rows.Count != this.Rows)
        throw new MismatchedSizeException("DataRowCollection must have same number of rows as the DataFrame.");

      // The column's type comes from the DataColumn. Each value is added to that typed column.
      IDFColumn col = DFColumn.Parse(column);
      for (int j = 0; j < rows.Count; j++)
        col.Add(rows[j].ItemArray[0]);
      this.AddColumn(col);

      return this;
    }
    /// <summary>
    /// Adds a <see cref="IDFColumn"/> column into this dataframe.
    /// </summary>
    /// <param name="col">The <see cref="IDFColumn"/> to add.</param>
    /// <returns>A new data frame.</returns>
    public DataFrame AddColumn(IDFColumn col)
    {
      CheckColumn(col);
      columns_.Add(col);
      return this;
    }

    /// <summary>
    /// Add an existing set of columns to a data frame.  If the
    /// table already contains data, use
    /// AddColumns(DataColumnCollection,DataRowCollection) overload.
    /// </summary>
    /// <param name="columns">The <see cref="DataColumnCollection"/> to add.</param>
    public DataFrame AddColumns(DataColumnCollection columns)
    {
      if (this.Rows > 0)
        throw new InvalidArgumentException("Must provide data if adding column into DataFrame that already contains rows.");
      for (int j = 0; j < columns.Count; j++)
        this.AddColumn(DFColumn.Parse(columns[j]));
      return this;
    }

    /// <summary>
    /// Add an existing set of columns, and their data, to a data frame.
    /// The values are cast to the column type specified in the DataColumn.
    /// </summary>
    /// <param name="columns">The <see cref="DataColumnCollection"/> to add.</param>
    /// <param name="rows">The <see cref="DataRowCollection"/> to add.</param>
    public DataFrame AddColumns(DataColumnCollection columns, DataRowCollection rows)
    {
      if (rows.Count == 0)
        return this.AddColumns(columns);

      // Every row must have one value per column. Only the first row is checked.
      if (columns.Count != rows[0].ItemArray.Length)
        throw new MismatchedSizeException("DataRowCollection must have same number of " +
          "columns as the DataColumnCollection.");

      if (rows.Count != this.Rows)
        throw new MismatchedSizeException("DataRowCollection must have same number of " +
          "rows as the DataFrame.");

      // Each column is built completely and then added, so the frame's length check sees the full
      // column.
      for (int colIndex = 0; colIndex < columns.Count; colIndex++) {
        IDFColumn tmp = DFColumn.Parse(columns[colIndex]);
        for (int rowIndex = 0; rowIndex < rows.Count; rowIndex++)
          tmp.Add(rows[rowIndex].ItemArray[colIndex]);
        this.AddColumn(tmp);
      }
      return this;
    }

    /// <summary>
    /// Adds the contents of another <see cref="DataFrame"/> to this dataframe,
    /// either by copying the data or pointing to the other dataframe's data, as specified.
    /// </summary>
    /// <param name="df">The data frame to copy.</param>
    /// <param name="copyData">If <c>true</c> a copy of the data is made and stored
    /// in this dataframe, otherwise this dataframe points to the data of the other
    /// dataframe.</param>
    public DataFrame AddColumns(DataFrame df, bool copyData)
    {
      // With copyData false, the columns come from SubColumn on the other frame's columns rather
      // than clones.
      if (copyData) {
        foreach (DFColumn col in df.columns_)
          this.AddColumn(col.Clone() as DFColumn);
      }
      else {
        foreach (DFColumn col in df.columns_)
          this.AddColumn(col.SubColumn(new Subset(IntArray.Index(col.Count))));
      }
      return this;
    }

    /// <summary>
    /// Adds a <see cref="DataRow"/> from System.Data at the end of the dataframe.
    /// </summary>
    /// <param name="row">The <see cref="DataRow">System.Data.DataRow</see> to add.</param>
    public DataFrame AddRow(DataRow row)
    {
      // The new key is one past the current row count, matching the one-based keys from
      // IndexRowKeys. It can repeat an existing key.
      return this.AddRow(this.Rows + 1, row.ItemArray);
    }

    /// <summary>
    /// Adds a <see cref="DataRow"/> from System.Data at the end of the dataframe.
    /// </summary>
    /// <param name="rowKey">The row key of the added row.</param>
    /// <param name="row">The <see cref="DataRow"/> to add.</param>
    public DataFrame AddRow(object rowKey, DataRow row)
    {
      return this.AddRow(rowKey, row.ItemArray);
    }

    /// <summary>
    /// Adds a <see cref="DataRow"/> from System.Data at the end of the dataframe.
    /// </summary>
    /// <param name="keyColumn">The index of the column value to use for the row key.</param>
    /// <param name="row">The <see cref="DataRow">System.Data.DataRow</see> to add.</param>
    public DataFrame AddRow(int keyColumn, DataRow row)
    {
      // There is one slot fewer than the row holds, since the key column is left out.
      object[] os = new object[row.ItemArray.Length - 1];
      int count = 0;
      for (int i = 0; i < row.ItemArray.Length; i++)
        if (i != keyColumn) {
          os[count] = row[i];
          count++;
        }

      // Values keep their order with the key column removed. For example, keyColumn 1 of {a, k, b}
      // gives key k and values {a, b}.
      return this.AddRow(row[keyColumn], os);
    }

    /// <summary>
    /// Adds a <see cref="DataRowCollection"/> from System.Data at the end of the dataframe.
    /// </summary>
    /// <param name="rows">The <see cref="DataRowCollection">System.Data.DataRowCollection</see>
    /// to add.</param>
    public DataFrame AddRows(DataRowCollection rows)
    {
      for (int i = 0; i < rows.Count; i++)
        AddRow(rows[i]);
      return this;
    }

    /// <summary>
    /// Adds a <see cref="DataRowCollection"/> from System.Data at the end of the dataframe.
    /// </summary>
    /// <param name="rowKeys">The array containing row keys for each row to add</param>
    /// <param name="rows">The <see cref="DataRowCollection">System.Data.DataRowCollection</see>
    /// to add.</param>
    public DataFrame AddRows(object[] rowKeys, DataRowCollection rows)
    {
      // Keys pair with rows by position, so the counts must agree.
      if (rowKeys.Length != rows.Count)
        throw new InvalidArgumentException("Must have the same number of row keys as rows");
      for (int i = 0; i < rows.Count; i++)
        AddRow(rowKeys[i], rows[i]);
      return this;
    }

    /// <summary>
    /// Adds a <see cref="DataRowCollection"/> from System.Data at the end of the dataframe.
    /// </summary>
    /// <param name="keyColumn">The index of the column value to use for the row key.</param>
    /// <param name="rows">The <see cref="DataRowCollection">System.Data.DataRowCollection</see>
    /// to add.</param>
    public DataFrame AddRows(int keyColumn, DataRowCollection rows)
    {
      for (int i = 0; i < rows.Count; i++)
        this.AddRow(keyColumn, rows[i]);
      return this;
    }

    /// <summary>
    /// Adds a row to the data frame.
    /// </summary>
    /// <param name="rowKey">The key value of the new row.</param>
    /// <param name="c">The items of the new row.</param>
    /// <returns>A data frame with the new row appened.</returns>
    public DataFrame AddRow(object rowKey, params object[] c)
    {
      return this.AddRow(rowKey, new ArrayList(c));
    }

    /// <summary>
    /// Adds a row to the dataframe.
    /// </summary>
    public DataFrame AddRow(object rowKey, ICollection c)
    {
      if (c.Count != Cols)
        throw new MismatchedSizeException("Invalid number of objects when adding " + 
          "row to data frame.");

      // Values are assigned to columns in the collection's enumeration order. An unordered
      // collection maps values to columns arbitrarily.
      IEnumerator e = c.GetEnumerator();
      for (int i = 0; i < Cols; i++) {
        e.MoveNext();
        // DBNull from System.Data becomes the column's own missing value, so IsMissing sees it.
        // Other overloads don't map DBNull.
        if (e.Current == DBNull.Value)
          columns_[i].Add(columns_[i].MissingValue);
        else
          columns_[i].Add(e.Current);
      }

      // The key is added last, after every column has its value.
      rowKeys_.Add(rowKey);
      return this;
    }

    public DataFrame AddRow(object rowKey, DoubleVector v)
    {
      if (v.Length != Cols)
        throw new MismatchedSizeException("Invalid number of objects when adding " +
          "row to data frame.");

      IEnumerator e = v.GetEnumerator();
      for (int i = 0; i < Cols; i++) {
        // Every column must be numeric. A failure partway leaves the earlier columns one longer
        // than the others.
        if (!(columns_[i] is DFNumericColumn))
          throw new InvalidArgumentException("Column types must be numeric to add vector to data frame.");
        e.MoveNext();
        columns_[i].Add(e.Current);
      }

      rowKeys_.Add(rowKey);
      return this;
    }

    public DataFrame AddRow(ICollection c)
    {
      // The key is one past the current count, the same rule as AddRow(DataRow).
      return this.AddRow(this.Rows + 1, c);
    }

    public DataFrame AddRow(object rowKey, IDictionary dic)
    {
      // Values are looked up by column name. A missing name and a null value both yield null and
      // are rejected.
      if (dic.Count != Cols)
        throw new MismatchedSizeException("Invalid number of objects when adding " +
          "row to data frame.");

      for (int i = 0; i < dic.Count; i++) {
        // The lookup uses the column's Name, not its Label.
        object o = dic[columns_[i].Name];
        if (o == null)
          throw new Core.NMathException("Dictionary keys do not match column names when " +
            "adding row to data frame.");
        columns_[i].Add(o);
      }

      rowKeys_.Add(rowKey);
      return this;
    }

    /// <summary>
    /// Removes any row which contains missing values.
    /// </summary>
    /// <returns>The new data frame.</returns>
    public DataFrame CleanRows()
    {
      // true marks rows to keep. The mask becomes a Subset that selects them into a new frame, and
      // this frame is not changed.
      bool[] tmp = new bool[this.Rows];
      for (int i = 0; i < Rows; i++) {
        tmp[i] = true;
        for (int j = 0; j < Cols; j++) {
          if (this[j].IsMissing(i)) {
            tmp[i] = false;
            break;
          }
        }
      }
      return this[new Subset(tmp), Slice.All];
    }

    /// <summary>
    /// Removes any row which contains missing values in place.
    /// </summary>
    /// <returns>The new data frame.</returns>
    public DataFrame CleanAndRemoveRows()
    {
      // Here true marks rows to remove. RemoveRows then deletes them from this frame in place.
      bool[] tmp = new bool[this.Rows];
      for (int i = 0; i < Rows; i++) {
        tmp[i] = false;
        for (int j = 0; j < Cols; j++) {
          if (this[j].IsMissing(i)) {
            tmp[i] = true;
            break;
          }
        }
      }
      return RemoveRows(new Subset(tmp));
    }

    /// <summary>
    /// Removes any row which contains missing values in the specified columns.
    /// </summary>
    /// <returns>The new data frame.</returns>
    public DataFrame CleanRows(params int[] colIndices)
    {
      // Indices are checked before any work, so a bad index leaves the frame as it was.
      for (int i = 0; i < colIndices.Length; i++)
        if (colIndices[i] < 0 || colIndices[i] >= columns_.Count)
          throw new IndexOutOfRangeException("Column index in CleanRows() method " +
            "must be non-negative and less than the number of columns.");

      // A row is kept only if none of the listed columns is missing in it. Other columns are
      // ignored.
      bool[] tmp = new bool[this.Rows];
      for (int i = 0; i < Rows; i++) {
        tmp[i] = true;
        for (int j = 0; j < colIndices.Length; j++) {
          if (this[colIndices[j]].IsMissing(i)) {
            tmp[i] = false;
            break;
          }
        }
      }
      return this[new Subset(tmp), Slice.All];
    }

    /// <summary>
    /// Removes any rows which contain missing valus in the specified columns
    /// in place.
    /// </summary>
    /// <returns>The new data frame.</returns>
    public DataFrame CleanAndRemoveRows(params int[] colIndices)
    {
      for (int i = 0; i < colIndices.Length; i++)
        if (colIndices[i] < 0 || colIndices[i] >= columns_.Count)
          throw new IndexOutOfRangeException("Column index in CleanRows() method " +
            "must be non-negative and less than the number of columns.");

      // A row is removed if any listed column is missing in it. Removal happens in place.
      bool[] tmp = new bool[this.Rows];
      for (int i = 0; i < Rows; i++) {
        tmp[i] = false;
        for (int j = 0; j < colIndices.Length; j++) {
          if (this[colIndices[j]].IsMissing(i)) {
            tmp[i] = true;
            break;
          }
        }
      }
      return this.RemoveRows(new Subset(tmp));
    }

    /// <summary>
    /// Removes any column which containes missing values.
    /// </summary>
    /// <returns>The new data frame.</returns>
    public DataFrame CleanCols()
    {
      // true marks columns to keep, for a new frame that shares the row keys.
      bool[] tmp = new bool[this.Cols];
      for (int i = 0; i < Cols; i++) {
        tmp[i] = true;
        for (int j = 0; j < Rows; j++) {
          if (this[i].IsMissing(j)) {
            tmp[i] = false;
            break;
          }
        }
      }
      return this[Slice.All, new Subset(tmp)];
    }

    /// <summary>
    /// Removse any column which contains missing values in place.
    /// </summary>
    /// <returns>The new data frame.</returns>
    public DataFrame CleanAndRemoveCols()
    {
      // true marks columns to remove from this frame in place.
      bool[] tmp = new bool[this.Cols];
      for (int i = 0; i < Cols; i++) {
        tmp[i] = false;
        for (int j = 0; j < Rows; j++) {
          if (this[i].IsMissing(j)) {
            tmp[i] = true;
            break;
          }
        }
      }
      return this.RemoveColumns(new Subset(tmp));
    }

    /// <summary>
    /// Removes any column which containes missing values in the designated rows.
    /// </summary>
    /// <returns>The new data frame.</returns>
    public DataFrame CleanCols(params int[] rowIndices)
    {
      for (int i = 0; i < rowIndices.Length; i++)
        if (rowIndices[i] < 0 || rowIndices[i] >= rowKeys_.Count)
          throw new IndexOutOfRangeException("Row index in CleanCols() method " +
            "must be non-negative and less than the number of rows.");

      // A column is kept only if it has no missing value in the listed rows.
      bool[] tmp = new bool[this.Cols];
      for (int i = 0; i < Cols; i++) {
        tmp[i] = true;
        for (int j = 0; j < rowIndices.Length; j++) {
          if (this[i].IsMissing(rowIndices[j])) {
            tmp[i] = false;
            break;
          }
        }
      }
      return this[Slice.All, new Subset(tmp)];
    }

    /// <summary>
    /// Removes any column which containes missing values in the designated rows
    /// in place.
    /// </summary>
    /// <returns>The new data frame.</returns>
    public DataFrame CleanAndRemoveCols(params int[] rowIndices)
    {
      for (int i = 0; i < rowIndices.Length; i++)
        if (rowIndices[i] < 0 || rowIndices[i] >= rowKeys_.Count)
          throw new IndexOutOfRangeException("Row index in CleanCols() method " +
            "must be non-negative and less than the number of rows.");

      // A column is removed if it is missing in any listed row.
      bool[] tmp = new bool[this.Cols];
      for (int i = 0; i < Cols; i++) {
        tmp[i] = false;
        for (int j = 0; j < rowIndices.Length; j++) {
          if (this[i].IsMissing(rowIndices[j])) {
            tmp[i] = true;
            break;
          }
        }
      }
      return this.RemoveColumns(new Subset(tmp));
    }

    /// <summary>
    /// Clears the <c>DataFrame</c> of all its columns.
    /// </summary>
    /// <returns>The data frame with all columns and rows removed.</returns>
    public DataFrame Clear()
    {
      // Fresh lists are created rather than cleared, so frames or callers holding the old lists
      // still see them.
      columns_ = new DFColumnList();
      rowKeys_ = new ArrayList();
      return this;
    }

    /// <summary>
    /// Makes a deep copy of this <c>DataFrame</c>
    /// </summary>
    /// <returns>A new data frame.</returns>
    public object Clone()
    {
      DataFrame newDf = new DataFrame();

      // Each column is cloned on its own, so edits to the copy don't reach this frame. The row
      // keys get a shallow ArrayList clone.
      for (int i = 0; i < Cols; i++)
        newDf.columns_.Add(columns_[i].Clone() as DFColumn);
      newDf.rowKeys_ = rowKeys_.Clone() as ArrayList;
      newDf.creationDate_ = creationDate_;
      newDf.rowKeyHeader_ = rowKeyHeader_;
      return newDf;
    }

    /// <summary>
    /// Indicates whether the <c>DataFrame</c> contains a column
    /// named <i>colName</i>.
    /// </summary>
    /// <param name="colName">string -- the column name</param>
    /// <returns>bool -- true, if column exists, false otherwise</returns>
    public bool ContainsColumn(string colName)
    {
      foreach (DFColumn col in columns_)
        if (col.Name == colName)
          return true;
      return false;
    }

    /// <summary>
    /// Indicates whether the <c>DataFrame</c> contains a row
    /// with key <i>rowKey</i>.
    /// </summary>
    /// <param name="rowKey">the row key to check.</param>
    /// <returns><c>True</c> if a row exists with the specified key,
    /// <c>false</c> otherwise</returns>
    public bool ContainsRow(object rowKey)
    {
      return rowKeys_.Contains(rowKey);
    }

    /// <summary>
    /// Returns a dictionary of the values in the <i>col</i> column.  The
    /// keys of the dictionary are the row keys.
    /// </summary>
    /// <param name="columnName">The column to return, by name.</param>
    /// <returns>Hashtable -- Keys are row keys, values are column values</returns>
    public IDictionary GetColumnDictionary(string columnName)
    {
      return this.GetColumnDictionary(this.IndexOfColumn(columnName));
    }

    /// <summary>
    /// Returns a dictionary of the values in the <i>column</i> column.  The
    /// keys of the dictionary are the row keys.
    /// </summary>
    /// <param name="colIndex">The column to return, by index.</param>
    /// <returns>Hashtable -- Keys are row keys, values are column values</returns>
    public IDictionary GetColumnDictionary(int colIndex)
    {
      Dictionary dic = new Dictionary();
      for (int i = 0; i < Rows; i++)
        dic.Add(rowKeys_[i].ToString(), columns_[colIndex][i]);
      return dic;
    }

    public IDictionary GetColumnDictionary(int keyColIndex, int valColIndex)
    {
      Dictionary dic = new Dictionary();
      for (int rowIndex = 0; rowIndex < this.Rows; rowIndex++)
        dic.Add(this.columns_[keyColIndex][rowIndex], this.columns_[valColIndex][rowIndex]);
      return dic;
    }

    /// <summary>
    /// Creates a new data frame from a slice of the columns of this data frame.
    /// </summary>
    /// <param name="colSlice">The slice of columns to use.</param>
    /// <returns>A new data frame.</returns>
    public DataFrame GetColumns(Slice colSlice)
    {
      Subset colSubset = new Subset(IntArray.Index(colSlice.Begin(this.Cols), colSlice.Length(this.Cols), colSlice.Stride));
      return this.GetColumns(colSubset);
    }

    /// <summary>
    /// Creates a new data frame from columns of this data frame.
    /// </summary>
    /// <param name="colSubset">The columns to use in the returned data frame.</param>
    /// <returns>A new data frame.</returns>
    public DataFrame GetColumns(Subset colSubset)
    {
      DataFrame df = new DataFrame();

      df.rowKeyHeader_ = this.rowKeyHeader_;
      // The new frame gets its own key list. Columns are cloned, not shared.
      df.rowKeys_ = this.rowKeys_.Clone() as ArrayList;

      int[] colIndices = colSubset.Indices;
      foreach (int i in colIndices)
        df.AddColumn(columns_[i].Clone() as DFColumn);

      return df;
    }

    /// <summary>
    /// Cast a column into a <see cref="Factor"/>.
    /// </summary>
    /// <param name="colIndex">The index of the column to cast.</param>
    /// <returns>A <see cref="Factor"/>.</returns>
    public Factor GetFactor(int colIndex)
    {
      return this.columns_[colIndex].GetFactor();
    }

    /// <summary>
    /// Cast a column into a <see cref="Factor"/>.
    /// </summary>
    /// <param name="colName">The string name of the column to cast.</param>
    /// <returns>A <see cref="Factor"/>.</returns>
    public Factor GetFactor(string colName)
    {
      return this.GetFactor(this.IndexOfColumn(colName));
    }

    /// <summary>
    /// Cast a column into a <see cref="Factor"/> with an array of specified levels.
    /// </summary>
    /// <param name="colIndex">The index of the column to cast.</param>
    /// <param name="levels">The array of levels to use for the factor.</param>
    /// <returns>A <see cref="Factor"/>.</returns>
    public Factor GetFactor(int colIndex, object[] levels)
    {
      return this.columns_[colIndex].GetFactor(levels);
    }

    /// <summary>
    /// Cast a column into a <see cref="Factor"/> with an array of specified levels.
    /// </summary>
    /// <param name="colName">The string name of the column to cast.</param>
    /// <param name="levels">The array of levels to use for the factor.</param>
    /// <returns>A <see cref="Factor"/>.</returns>
    public Factor GetFactor(string colName, object[] levels)
    {
      return this.GetFactor(this.IndexOfColumn(colName), levels);
    }

    /// <summary>
    /// Retrieves the <see cref="DataFrame"/> object with all its information, when the object is serialized.
    /// </summary>
    /// <param name="info">Serialization information.</param>
    /// <param name="context">Streaming context.</param>
    public void GetObjectData(
      SerializationInfo info, StreamingContext context)
    {
      // These key names must match the serialization constructor.
      info.AddValue("Name", name_);
      info.AddValue("CreateDate", creationDate_);
      info.AddValue("RowKeyHeader", rowKeyHeader_);
      info.AddValue("RowKeys", rowKeys_);
      info.AddValue("Columns", columns_);
    }

    /// <summary>
    /// Given a row index, this method returns an array of objects representing
    /// the values of the row.
    /// </summary>
    /// <param name="rowIndex">Non-negative row index less than the number of rows.</param>
    /// <returns>The <see cref="Array"/> of objects.</returns>
    public object[] GetRow(int rowIndex)
    {
      object[] tmp = new object[this.Cols];
      for (int i = 0; i < tmp.Length; i++)
        tmp[i] = this[rowIndex, i];
      return tmp;
    }

    /// <summary>
    /// Given a row key, this method returns an array of objects representing
    /// the values of the row.
    /// </summary>
    /// <param name="rowKey">The key of the row to return.</param>
    /// <returns>The <see cref="Array"/> of objects.</returns>
    public object[] GetRow(object rowKey)
    {
      return this.GetRow(this.IndexOfKey(rowKey));
    }

    /// <summary>
    /// Given a row key, this method returns an <see cref="IDictionary"/> representing
    /// the values of the row.  The keys of the <see cref="IDictionary"/> are the
    /// names of the columns.
    /// </summary>
    /// <param name="rowIndex">Non-negative row index less than the number of rows.</param>
    /// <returns>The <see cref="IDictionary"/> containing the data.</returns>
    public IDictionary GetRowDictionary(int rowIndex)
    {
      Dictionary dic = new Dictionary();
      foreach (DFColumn col in columns_)
        dic.Add(col.Name, col[rowIndex]);
      return dic;
    }

    /// <summary>
    /// Given a row key, this method returns an <see cref="IDictionary"/> representing
    /// the values of the row.  The keys of the <see cref="IDictionary"/> are the
    /// names of the columns.
    /// </summary>
    /// <param name="rowKey">The key of the row to return.</param>
    /// <returns>The <see cref="IDictionary"/> containing the data.</returns>
    public IDictionary GetRowDictionary(object rowKey)
    {
      return this.GetRowDictionary(this.IndexOfKey(rowKey));
    }

    /// <summary>
    /// Creates a new data frame with a slice of the rows of this data frame.
    /// </summary>
    /// <param name="rowSlice">The slice of rows to include in the returned data frame.</param>
    /// <returns>A new data frame.</returns>
    public DataFrame GetRows(Slice rowSlice)
    {
      Subset rowSubset = new Subset(IntArray.Index(rowSlice.Begin(this.Rows), rowSlice.Length(this.Rows), rowSlice.Stride));
      return this.GetRows(rowSubset);
    }

    /// <summary>
    /// Creates a new data frame with a subset of the rows of this data frame.
    /// </summary>
    /// <param name="rowSubset">The subset of rows to include in the returned data frame.</param>
    /// <returns>A new data frame.</returns>
    public DataFrame GetRows(Subset rowSubset)
    {
      DataFrame df = new DataFrame();

      df.rowKeyHeader_ = this.rowKeyHeader_;
      df.rowKeys_ = new ArrayList();
      // The rows are chosen by SubColumn, while the keys are copied into a new list in the same
      // subset order.
      df.rowKeys_.AddRange(Functions.SubList(this.rowKeys_, rowSubset));
      foreach (DFColumn col in columns_)
        df.AddColumn(col.SubColumn(rowSubset));

      return df;
    }

    /// <summary>
    /// Given a row index, this method returns an array of objects representing
    /// the values of the row, for a given slice of columns.
    /// </summary>
    /// <param name="rowIndex">Non-negative row index less than the number of rows.</param>
    /// <param name="colSlice">The slice of columns to return.</param>
    /// <returns>The <see cref="Array"/> of objects.</returns>
    public object[] GetSubRow(int rowIndex, Slice colSlice)
    {
      Subset colSubset = new Subset(IntArray.Index(colSlice.Begin(this.Cols), colSlice.Length(this.Cols), colSlice.Stride));
      return GetSubRow(rowIndex, colSubset);
    }

    /// <summary>
    /// Given a row index, this method returns an array of objects representing
    /// the values of the row, for a given list of columns.
    /// </summary>
    /// <param name="rowIndex">Non-negative row index less than the number of rows.</param>
    /// <param name="colSubset">The set of columns to return.</param>
    /// <returns>The <see cref="Array"/> of objects.</returns>
    public object[] GetSubRow(int rowIndex, Subset colSubset)
    {
      int[] indices = colSubset.Indices;
      object[] tmp = new object[indices.Length];
      for (int i = 0; i < tmp.Length; i++)
        tmp[i] = this[rowIndex, indices[i]];
      return tmp;
    }

    /// <summary>
    /// Returns the index of the first cell in column <paramref name="colIndex"/> with
    /// value <paramref name="val"/>.
    /// </summary>
    /// <param name="colIndex">The index of the column.</param>
    /// <param name="val">The value we're looking for.</param>
    /// <returns>The index, or <c>-1</c> if the value was not found.</returns>
    public int IndexOf(int colIndex, object val)
    {
      IDFColumn col = columns_[colIndex];
      // Cells are compared with Equals on the cell, so a null cell throws. A boxed int never
      // equals a boxed double with the same value.
      for (int i = 0; i < col.Count; i++)
        if (col[i].Equals(val))
          return i;
      return -1;
    }

    /// <summary>
    /// Returns the index of the column with name <paramref name="colName"/>, or <c>-1</c>
    /// if the column doesn't exist.
    /// </summary>
    /// <param name="colName">The string name of the column.</param>
    /// <returns>The index, or <c>-1</c> if the name was not found.</returns>
    public int IndexOfColumn(string colName)
    {
      for (int i = 0; i < columns_.Count; i++)
        if (columns_[i].Name == colName)
          return i;
      return -1;
    }

    /// <summary>
    /// Returns the index of the first row with key value equal to <paramref name="rowKey"/>.
    /// </summary>
    /// <param name="rowKey">The key to look for.</param>
    /// <returns>The index of the key, or -1 if the key does not exist.</returns>
    public int IndexOfKey(object rowKey)
    {
      // When keys repeat, only the first match is found. -1 means absent, and the key-based
      // indexers throw on it.
      return rowKeys_.IndexOf(rowKey);
    }

    /// <summary>
    /// Use this instead of <see cref="DataFrame.SetRowKeys"/> to set the
    /// row keys to consecutive non-negative integers.
    /// </summary>
    /// <returns>The data frame with row keys indexed.</returns>
    public DataFrame IndexRowKeys()
    {
      // Keys are one-based: row 0 gets key 1.
      for (int i = 0; i < rowKeys_.Count; i++)
        rowKeys_[i] = i + 1;
      return this;
    }

    /// <summary>
    /// Returns an array containing indices of all cells in column <paramref name="colIndex"/>
    /// with value <paramref name="val"/>.
    /// </summary>
    /// <param name="colIndex">The index of the column.</param>
    /// <param name="val">The value we're looking for.</param>
    /// <returns>The array containing the indices.</returns>
    public int[] IndicesOf(
      int colIndex,
      object val)
    {
      IntList il = new IntList();
      IDFColumn col = columns_[colIndex];
      for (int i = 0; i < col.Count; i++)
        if (col[i].Equals(val))
          il.Add(i);

      return il.ToArray();
    }

    /// <summary>
    /// Returns an array containing the indices of the column with name <paramref name="colName"/>.
    /// </summary>
    /// <param name="colName">The string name of the column.</param>
    /// <returns>The index, or <c>-1</c> if the name does not exist.</returns>
    public int[] IndicesOfColumn(string colName)
    {
      IntList il = new IntList();
      for (int i = 0; i < columns_.Count; i++)
        if (columns_[i].Name == colName)
          il.Add(i);
      return il.ToArray();
    }

    /// <summary>
    /// Returns an array containing the indices of the row with key value equal to <paramref name="rowKey"/>.
    /// </summary>
    /// <param name="rowKey">The key to look for.</param>
    /// <returns>The array of indices containing the row key.</returns>
    public int[] IndicesOfKey(object rowKey)
    {
      IntList il = new IntList();
      // Equals is called on each stored key, so a null key throws here.
      for (int i = 0; i < rowKeys_.Count; i++)
        if (rowKeys_[i].Equals(rowKey))
          il.Add(i);
      return il.ToArray();
    }

    /// <summary>
    /// Inserts a <see cref="DFColumn"/> at the specified index in the dataframe, moving all
    /// columns following the specified column one to the right.
    /// </summary>
    /// <param name="colIndex">The index to insert.</param>
    /// <param name="col">The column to insert.</param>
    /// <returns>The new data frame.</returns>
    public DataFrame InsertColumn(int colIndex, IDFColumn col)
    {
      CheckColumn(col);
      columns_.Insert(colIndex, col);
      return this;
    }

    /// <summary>
    /// Inserts a <see cref="ICollection"/> at the specified index in the dataframe, moving all
    /// rows following the specified index forward one.  If the dataframe is currently empty,
    /// the data is added as the first row.
    /// </summary>
    /// <param name="rowIndex">The index to insert.</param>
    /// <param name="dic">The collection to insert.</param>
    /// <returns>The new data frame.</returns>
    public DataFrame InsertRow(int rowIndex, object rowKey,  ICollection c)
    {
      if (c.Count != Cols)
        throw new MismatchedSizeException("Invalid number of objects when adding rows.");

      IEnumerator e = c.GetEnumerator();
      for (int i = 0; i < Cols; i++) {
        e.MoveNext();
        // Values go in enumeration order with no DBNull mapping, unlike AddRow. The key is
        // inserted last.
        columns_[i].Insert(rowIndex, e.Current);
      }

      rowKeys_.Insert(rowIndex, rowKey);
      return this;
    }

    /// <summary>
    /// Inserts a <see cref="DoubleVector"/> at the specified index in the dataframe, moving all
    /// rows following the specified index forward one.  If the dataframe is currently empty,
    /// the data is added as the first row.
    /// </summary>
    /// <param name="rowIndex">The index to insert.</param>
    /// <param name="dic">The <see cref="DoubleVector"/> to insert.</param>
    /// <returns>The new data frame.</returns>
    public DataFrame InsertRow(int rowIndex, object rowKey, DoubleVector v)
    {
      if (v.Length != Cols)
        throw new MismatchedSizeException("Invalid number of objects when adding row.");

      IEnumerator e = v.GetEnumerator();
      for (int i = 0; i < Cols; i++) {
        // Every column must be numeric. A failure partway leaves the earlier columns longer.
        if (!(columns_[i] is DFNumericColumn))
          throw new InvalidArgumentException("Column types must be numeric to add vector to data frame.");
        e.MoveNext();
        columns_[i].Insert(rowIndex, e.Current);
      }

      rowKeys_.Insert(rowIndex, rowKey);
      return this;
    }

    /// <summary>
    /// Inserts a <see cref="IDictionary"/> at the specified index in the dataframe, moving all
    /// rows following the specified index forward one.  If the dataframe is currently empty,
    /// the data is added as the first row.
    /// </summary>
    /// <param name="rowIndex">The index to insert.</param>
    /// <param name="dic">The <see cref="IDictionary"/> to insert.</param>
    /// <returns>The new data frame.</returns>
    public DataFrame InsertRow(int rowIndex, object rowKey, IDictionary dic)
    {
      if (dic.Count != Cols)
        throw new MismatchedSizeException("Invalid number of objects when adding " +
          "row to data frame.");

      // Values are looked up by column name. A missing name inserts null.
      for (int i = 0; i < dic.Count; i++)
        columns_[i].Insert(rowIndex, dic[columns_[i].Name]);

      rowKeys_.Insert(rowIndex, rowKey);
      return this;
    }

    /// <summary>
    /// Opens a save file dialog and, after a file name has been chosen,
    /// exports the data frame to a tab-delimited text file.
    /// </summary>
    public void LaunchSaveFileDialog()
    {
      // Create a SaveFileDialog to request a path and 
      // file name to save to.
      SaveFileDialog saveFileDialog1 = new SaveFileDialog();

      // Initialize the SaveFileDialog to specify the text extension
      // for the file.
      saveFileDialog1.Title = "Save as text file";
      // The filter has two entries, text files first, which becomes the default.
      saveFileDialog1.Filter = "Text files(*.txt)|*.txt|" + "All files(*.*)|*.*";

      // Determine whether the user selected a file name from the 
      // saveFileDialog1.               
      if (saveFileDialog1.ShowDialog() == DialogResult.OK) {
        this.Save(saveFileDialog1.FileName);
      }

      // Clean up.
      saveFileDialog1.Dispose();
    }

    /// <summary>
    /// This method saves the dataframe to a default location on disk and to open the
    /// file in notepad.
    /// </summary>
    public void OpenInEditor()
    {
      string temp = "c:\\temp";

      DirectoryInfo di = new DirectoryInfo(temp);
      if (!di.Exists) {
        di.Create();
      }

      // The file name is the frame's name plus ".txt", or "DataFrame.txt" when no name is set. An
      // existing file is overwritten by Save.
      string filePath = di.FullName + @"\" + ((name_ == null) ? "DataFrame" : name_) + ".txt";
      this.Save(filePath);
      // Opening the file uses its associated application. If that fails, explorer opens the path
      // instead.
      try {
        Process myProcess = new Process();
        myProcess.StartInfo = new ProcessStartInfo(filePath);
        myProcess.Start();
      }
      catch (Exception) {
        Process myProcess = new Process();

        myProcess.StartInfo = new ProcessStartInfo("explorer", filePath);
        myProcess.Start();
      }
    }

    /// <summary>
    /// Permutes the columns based on the specified permutation.
    /// </summary>
    /// 
    /// <param name="colIndices">
    /// The permutation array used to permute the columns.
    /// </param>
    public DataFrame PermuteColumns(params int[] colIndices)
    {
      // There must be exactly one destination per column. Unique entries stop two columns landing
      // in one slot.
      if (colIndices.Length != this.Cols)
        throw new InvalidArgumentException("Number of column indices in permutation array " +
          "must equal the number of data frame columns.");

      if (IntArray.Unique(colIndices).Length != colIndices.Length)
        throw new InvalidArgumentException("Permutation array of column indices " +
          "must contain unique indices.");

      DFColumnList tmp = new DFColumnList();
      tmp.AddRange(columns_);
      for (int i = 0; i < this.Cols; i++)
        tmp[colIndices[i]] = columns_[i];
      columns_ = tmp;

      return this;
    }

    /// <summary>Permutes the rows based on the specified permutation.</summary>
    /// <param name="rowIndices">
    /// The permutation array used to permute the rows.
    /// </param>
    public DataFrame PermuteRows(params int[] rowIndices)
    {
      if (rowIndices.Length != this.Rows)
        throw new InvalidArgumentException("Number of row indices in permutation array " +
          "must equal the number of data frame rows.");

      // There must be one unique destination per row. The range of each index is not checked here.
      if (IntArray.Unique(rowIndices).Length != rowIndices.Length)
        throw new InvalidArgumentException("Permutation array of row indices " +
          "must contain unique indices.");

      // The columns are permuted in place before the keys, and both use the same destination
      // mapping.
      foreach (DFColumn col in columns_)
        col.Permute(rowIndices);

      // Row keys are moved with the same rule the columns use: rowIndices[i] is where row i goes.
      // For example, {2, 0, 1} sends the key at 0 to position 2. Writing into a clone keeps the
      // old keys readable while the new order is built.
      ArrayList tmp = rowKeys_.Clone() as ArrayList;
      int i;
      for (i = 0; i < rowIndices.Length; i++)
        tmp[rowIndices[i]] = rowKeys_[i];
      rowKeys_ = tmp;
      return this;
    }

    /// <summary>
    /// Removes all columns.
    /// </summary>
    /// <returns>The new data frame.</returns>
    public DataFrame RemoveAllColumns()
    {
      // Only the columns are dropped. The row keys stay, and the next column must match their
      // count or they are regenerated.
      columns_ = new DFColumnList();
      return this;
    }

    /// <summary>
    /// Removes the specified column from the data frame.
    /// </summary>
    /// <param name="colIndex">Index of column to remove</param>
    public DataFrame RemoveColumn(int colIndex)
    {
      columns_.RemoveAt(colIndex);
      return this;
    }

    /// <summary>
    /// Remove all columns with the specified name.
    /// </summary>
    /// <param name="columnName">String name of column(s) to remove.</param>
    public DataFrame RemoveColumn(string columnName)
    {
      int[] indices = IndicesOfColumn(columnName);
      // Columns are removed from the highest index down, so the indices not yet removed still
      // point at the same columns.
      for (int i = indices.Length - 1; i >= 0; i--)
        this.RemoveColumn(indices[i]);
      return this;
    }

    /// <summary>
    /// Removes a slice of columns from the data frame.
    /// </summary>
    /// <param name="colSlice">The slice of columns to remove.</param>
    /// <returns>The new data frame.</returns>
    public DataFrame RemoveColumns(Slice colSlice)
    {
      Subset colSubset = new Subset(IntArray.Index(colSlice.Begin(this.Cols), colSlice.Length(this.Cols), colSlice.Stride));
      this.RemoveColumns(colSubset);
      return this;
    }

    /// <summary>
    /// Removes a subset of columns from the data frame.
    /// </summary>
    /// <param name="colSubset">Removes columns in the order specified by the subset.</param>
    public DataFrame RemoveColumns(Subset colSubset)
    {
      // Every removal moves the later columns one slot left, so each stored index is reduced by
      // the number already removed. For example, subset {1, 3} removes column 1 and then column 3
      // - 1 = 2. This holds only when the subset indices are ascending.
      for (int i = 0; i < colSubset.Length; i++) {
        RemoveColumn(colSubset[i] - i);
      }
      return this;
    }

    /// <summary>
    /// Removes all rows from the data frame.
    /// </summary>
    public DataFrame RemoveAllRows()
    {
      // Each pass removes row 0 until no rows remain. The columns themselves are kept.
      while (this.Rows > 0) {
        RemoveRow(0);
      }
      return this;
    }

    /// <summary>
    /// Removes the row at the specified index from the data frame.
    /// </summary>
    /// <param name="rowIndex">The row index</param>
    public DataFrame RemoveRow(int rowIndex)
    {
      // The key and every column drop the same index, so they stay aligned.
      rowKeys_.RemoveAt(rowIndex);
      for (int i = 0; i < Cols; i++)
        columns_[i].RemoveAt(rowIndex);
      return this;
    }

    /// <summary>
    /// Removes all the rows that match the given key from the data frame.
    /// </summary>
    /// <param name="rowKey">The row key to remove.</param>		
    public DataFrame RemoveRow(object rowKey)
    {
      // Walking backward keeps the lower indices valid while matching rows are removed. Every row
      // with this key goes, not just the first.
      for (int i = Rows - 1; i >= 0; i--)
        if (rowKeys_[i].Equals(rowKey))
          this.RemoveRow(i);
      return this;
    }

    /// <summary>
    /// Removes the designated slice of rows in the dataframe.
    /// </summary>
    /// <param name="rowSlice">The slice of rows to remove.</param>
    /// <returns>The new data frame.</returns>
    public DataFrame RemoveRows(Slice rowSlice)
    {
      Subset rowSubset = new Subset(IntArray.Index(rowSlice.Begin(Rows), rowSlice.Length(Rows), rowSlice.Stride));
      this.RemoveRows(rowSubset);
      return this;
    }

    /// <summary>
    /// Removes the designated subset of rows in the dataframe.
    /// </summary>
    /// <param name="rowSubset">The row indices to remove.</param>
    /// <returns>The new data frame.</returns>
    public DataFrame RemoveRows(Subset rowSubset)
    {
      // The same shift applies to rows. For example, subset {0, 2, 5} removes rows 0, 1 and 3 of
      // the shrinking frame. The indices must be ascending and unique.
      for (int i = 0; i < rowSubset.Length; i++) {
        RemoveRow(rowSubset[i] - i);
      }
      return this;
    }

    /// <summary>
    /// Writes the <c>DataFrame</c> to a text file.  The file uses tabs (\t)
    /// as separators, and row and column names will be included.
    /// </summary>
    /// <param name="filename">File to write to, must be writeable.</param>
    public void Save(string filename)
    {
      this.Save(filename, true, true, "\t");
    }

    /// <summary>
    /// Writes the <c>DataFrame</c> to a text file.  The file uses tabs (\t)
    /// as separators.
    /// </summary>
    /// <param name="filename">File to write to, must be writeable</param>
    /// <param name="exportHeader">Specifys whether to export the header</param>
    /// <param name="exportRowKeys">Specifys whether to export row keys</param>
    /// <param name="delimiter">The string used to delimit the fields in the ascii representation.</param>
    public void Save(string filename, bool exportHeader, bool exportRowKeys, string delimiter)
    {
      this.ToTable(exportHeader, exportRowKeys).Save(filename, delimiter);
    }

    /// <summary>
    /// Sets the row key at the specified index.  No checking is done to
    /// make sure that the keys are unique.
    /// </summary>
    /// <param name="rowIndex">index of key</param>
    /// <param name="key">the new key</param>		
    public DataFrame SetRowKey(int rowIndex, object key)
    {
      // Duplicate keys are allowed. Lookups by key then see only the first.
      rowKeys_[rowIndex] = key;
      return this;
    }

    /// <summary>Replaces all the row keys.</summary>
    /// <param name="c">The new list of row keys.</param>
    public DataFrame SetRowKeys(ICollection c)
    {
      // An empty frame takes any number of keys. Otherwise the count must stay equal to the column
      // lengths.
      if (rowKeys_ == null || rowKeys_.Count == 0) {
        rowKeys_ = new ArrayList(c);
        return this;
      }

      if (rowKeys_.Count != c.Count)
        throw new MismatchedSizeException("Unequal length when setting row keys in " +
          "data frame.");

      rowKeys_ = new ArrayList(c);
      return this;
    }

    /// <summary>
    /// Sorts the rows of the dataframe by the specified columns:
    /// the sorting occurs first on the first column, then ties are
    /// broken by sorting on the second column, and so forth.
    /// </summary>
    /// <param name="colIndices">An array of column indices dictating the sorting
    /// order for the rows</param>
    public DataFrame SortRows(params int[] colIndices)
    {
      SortingType[] sortingTypes = new SortingType[colIndices.Length];
      for (int i = 0; i < sortingTypes.Length; i++)
        sortingTypes[i] = SortingType.Ascending;
      return this.SortRows(colIndices, sortingTypes);
    }

    /// <summary>
    /// Sorts the rows of the dataframe by the specified columns:
    /// the sorting occurs first on the first column, then ties are
    /// broken by sorting on the second column, and so forth.
    /// </summary>
    /// <param name="sortingTypes">An array of <see cref="SortingType"/>s.</param>
    public DataFrame SortRows(int[] colIndices, SortingType[] sortingTypes)
    {
      DFComparer dfc = new DFComparer(this, colIndices, sortingTypes);

      int[] indices = IntArray.Index(this.Rows);
      Array.Sort(indices, dfc);

      // Array.Sort leaves indices in sorted order, so indices[i] is the old row that belongs at
      // position i. PermuteRows wants the opposite mapping, from old row to new position, so this
      // inverts it. For example, values {30, 10, 20} sort to indices {1, 2, 0}, which gives
      // newOrder {2, 0, 1}.
      int[] newOrder = new int[indices.Length];
      for (int i = 0; i < indices.Length; i++)
        newOrder[indices[i]] = i;

      this.PermuteRows(newOrder);

      return this;
    }

    /// <summary>
    /// Sorts rows in ascending order by the row keys.  The
    /// keys must be comparable to sort.
    /// </summary>		
    public DataFrame SortRowsByKeys()
    {
      return SortRowsByKeys(SortingType.Ascending);
    }

    /// <summary>
    /// Sorts rows by the row keys.  The
    /// keys must be comparable to sort.
    /// </summary>
    /// <param name="sortingType"><see cref="SortingType.Ascending"/> or 
    /// <see cref="SortingType.Descending"/> sorting.</param>
    public DataFrame SortRowsByKeys(SortingType sortingType)
    {
      try {
        // The ranks serve directly as destination positions for PermuteRows. For example, keys
        // {"c", "a", "b"} ranked ascending put row 0 at position 2. Passing true asks for
        // descending ranks.
        int[] keyRanks =
          IntArray.Rank(this.rowKeys_, (sortingType == SortingType.Ascending ? false : true));
        this.PermuteRows(keyRanks);
      }
      catch (InvalidOperationException) {
        // Ranking keys of mixed types raises InvalidOperationException; it is rethrown here with a
        // hint to reorder by hand.
        throw new Core.NMathException("Row keys in data frame must be of the same type " +
          "to be sorted. Use PermuteRows() to manually reorder.");
      }
      return this;
    }

    /// <summary>
    /// Swaps the positions of the two columns in place.
    /// </summary>
    /// <param name="colIndex1">The index of the first column.</param>
    /// <param name="colIndex2">The index of the second column.</param>
    public DataFrame SwapColumns(int colIndex1, int colIndex2)
    {
      if (colIndex1 < 0 ||
        colIndex1 >= columns_.Count ||
        colIndex2 < 0 ||
        colIndex2 >= columns_.Count)
        throw new IndexOutOfRangeException("Index in SwapColumns() method must be non-negative " +
          "and less than the number of columns.");

      // Swapping a column with itself would change nothing, so it returns early.
      if (colIndex1 == colIndex2)
        return this;

      IDFColumn col = columns_[colIndex1];
      columns_[colIndex1] = columns_[colIndex2];
      columns_[colIndex2] = col;

      return this;
    }

    /// <summary>
    /// Swaps the positions of the two rows in place.
    /// </summary>
    /// <param name="rowIndex1">The index of the first row.</param>
    /// <param name="rowIndex2">The index of the second row.</param>
    public DataFrame SwapRows(int rowIndex1, int rowIndex2)
    {
      if (rowIndex1 < 0 ||
        rowIndex1 >= rowKeys_.Count ||
        rowIndex2 < 0 ||
        rowIndex2 >= rowKeys_.Count)
        throw new IndexOutOfRangeException("Index in SwapRows() method must be non-negative " +
          "and less than the number of rows.");

      // The keys and all column cells swap together, so each row stays intact.
      if (rowIndex1 == rowIndex2)
        return this;

      object o = rowKeys_[rowIndex1];
      rowKeys_[rowIndex1] = rowKeys_[rowIndex2];
      rowKeys_[rowIndex2] = o;

      for (int i = 0; i < columns_.Count; i++)
        columns_[i].Swap(rowIndex1, rowIndex2);

      return this;
    }

    #region Tabulate methods

    public DataFrame Tabulate(
      string factorColName,
      string dataColName,
      StatsFunctions.IntIDFColumnFunction function)
    {
      int factorColIndex = this.IndexOfColumn(factorColName);
      int dataColIndex = this.IndexOfColumn(dataColName);
      if (factorColIndex == -1 || dataColIndex == -1)
        throw new InvalidArgumentException("Invalid column name in data frame tabulation.");

      return this.Tabulate(factorColIndex, dataColIndex, function);
    }

    public DataFrame Tabulate(
      int factorColIndex,
      int dataColIndex,
      StatsFunctions.IntIDFColumnFunction function)
    {
      Factor factor = this.GetFactor(factorColIndex);

      // There is one row subset per factor level, in the order of factor.Levels. The row key of
      // each result row is its level.
      Subset[] levelGroupings = Subset.GetGroupings(factor);

      DataFrame result = new DataFrame();
      result.AddColumn(new DFIntColumn(this.tabulateResultsName_));
      for (int i = 0; i < factor.NumberOfLevels; i++) {
        result.AddRow(factor.Levels[i], function.Invoke(this[dataColIndex, levelGroupings[i]]));
      }
      // The last row applies the function to the entire data column, under the key "Overall".
      result.AddRow(this.tabulateSummaryName_, function.Invoke(this[dataColIndex]));
      return result;
    }

    public DataFrame Tabulate(
      string factorAColName,
      string factorBColName,
      string dataColName,
      StatsFunctions.IntIDFColumnFunction function) {      
      int factorAColIndex = this.IndexOfColumn(factorAColName);
      int factorBColIndex = this.IndexOfColumn(factorBColName);
      int dataColIndex = this.IndexOfColumn(dataColName);
      if (factorAColIndex == -1 || factorBColIndex == -1 || dataColIndex == -1)
        throw new InvalidArgumentException("Invalid column name in data frame tabulation.");

      return this.Tabulate(factorAColIndex, factorBColIndex, dataColIndex, function);

    }

    public DataFrame Tabulate(
      int factorAColIndex,
      int factorBColIndex,
      int dataColIndex,
      StatsFunctions.IntIDFColumnFunction function)
    {
      Factor factorA = this.GetFactor(factorAColIndex);
      Factor factorB = this.GetFactor(factorBColIndex);

      // Marginals come from each level's own grouping, not from combining the cell results. The
      // function need not be additive, such as a mean or median, so cell results can't be summed.
      Subset[] levelAResults = Subset.GetGroupings(factorA);//needed for correctness in marginal sums
      Subset[] levelBResults = Subset.GetGroupings(factorB);
      Subset[,] levelABResults = Subset.GetGroupings(factorA, factorB);

      // The result has factorA levels as row keys and factorB levels as columns, then an "Overall"
      // column of row margins and an "Overall" row of column margins. For example, 2 A levels and
      // 3 B levels give a 3 x 4 frame.
      DataFrame result = new DataFrame();

      for (int j = 0; j < factorB.NumberOfLevels; j++) {

        DFIntColumn tempCol = new DFIntColumn(factorB.Levels[j].ToString()); //factorB is columns

        for (int i = 0; i < factorA.NumberOfLevels; i++) {

          tempCol.Add(function.Invoke(this[dataColIndex, levelABResults[i, j]])); //factorA is rows
        }

        result.AddColumn(tempCol);
      }

      // By now CheckColumn has given the result one generated key per A level. SetRowKeys replaces
      // those keys with the level values, keeping the same count.
      result.SetRowKeys(factorA.Levels);

      //summarize A
      DFIntColumn AColSummary = new DFIntColumn(this.tabulateSummaryName_);

      for (int i = 0; i < factorA.NumberOfLevels; i++) {
        AColSummary.Add(function.Invoke(this[dataColIndex, levelAResults[i]])); //factorA is rows
      }
      result.AddColumn(AColSummary);

      //summarize B

      int[] BSummary = new int[result.Cols];

      for (int j = 0; j < factorB.NumberOfLevels; j++) {

        BSummary[j] = function.Invoke(this[dataColIndex, levelBResults[j]]); //factorB is columns        
      }

      BSummary[BSummary.Length - 1] = function.Invoke(this[dataColIndex]);
      // The margin row is added after the "Overall" column, so its length matches Cols.
      result.AddRow(this.tabulateSummaryName_, BSummary);

      return result;
    }

    public DataFrame Tabulate(
      string factorColName,
      string dataColName,
      StatsFunctions.DoubleIDFColumnFunction function)
    {
      int factorColIndex = this.IndexOfColumn(factorColName);
      int dataColIndex = this.IndexOfColumn(dataColName);
      if (factorColIndex == -1 || dataColIndex == -1)
        throw new InvalidArgumentException("Invalid column name in data frame tabulation.");

      return this.Tabulate(factorColIndex, dataColIndex, function);
    }

    public DataFrame Tabulate(
      int factorColIndex,
      int dataColIndex,
      StatsFunctions.DoubleIDFColumnFunction function)
    {
      // There is one result row per level plus a final "Overall" row for the whole column.
      Factor factor = this.GetFactor(factorColIndex);

      Subset[] levelGroupings = Subset.GetGroupings(factor);

      DataFrame result = new DataFrame();
      result.AddColumn(new DFNumericColumn(this.tabulateResultsName_));
      for (int i = 0; i < factor.NumberOfLevels; i++) {
        result.AddRow(factor.Levels[i],
          function.Invoke(this[dataColIndex, levelGroupings[i]]));
      }
      result.AddRow(this.tabulateSummaryName_, function.Invoke(this[dataColIndex]));
      return result;
    }

    public DataFrame Tabulate(
      string factorAColName,
      string factorBColName,
      string dataColName,
      StatsFunctions.DoubleIDFColumnFunction function)
    {
      int factorAColIndex = this.IndexOfColumn(factorAColName);
      int factorBColIndex = this.IndexOfColumn(factorBColName);
      int dataColIndex = this.IndexOfColumn(dataColName);
      if (factorAColIndex == -1 || factorBColIndex == -1 || dataColIndex == -1)
        throw new InvalidArgumentException("Invalid column name in data frame tabulation.");

      return this.Tabulate(factorAColIndex, factorBColIndex, dataColIndex, function);
    }

    public DataFrame Tabulate(
      int factorAColIndex,
      int factorBColIndex,
      int dataColIndex,
      StatsFunctions.DoubleIDFColumnFunction function)
    {
      Factor factorA = this.GetFactor(factorAColIndex);
      Factor factorB = this.GetFactor(factorBColIndex);

      // Marginals come from whole level groupings rather than cell results, which would give wrong
      // values for non-additive functions.
      Subset[] levelAResults = Subset.GetGroupings(factorA);//needed for correctness in marginal sums
      Subset[] levelBResults = Subset.GetGroupings(factorB);
      Subset[,] levelABResults = Subset.GetGroupings(factorA, factorB);

      // The layout is factorA levels as rows and factorB levels as columns, with an "Overall"
      // column and an "Overall" row added last.
      DataFrame result = new DataFrame();

      for (int j = 0; j < factorB.NumberOfLevels; j++) {

        DFNumericColumn tempCol = new DFNumericColumn(factorB.Levels[j].ToString());

        for (int i = 0; i < factorA.NumberOfLevels; i++) {

          tempCol.Add(function.Invoke(this[dataColIndex, levelABResults[i, j]])); //factorA is rows
        }

        result.AddColumn(tempCol);
      }

      result.SetRowKeys(factorA.Levels);

      //summarize A
      DFNumericColumn AColSummary = new DFNumericColumn(this.tabulateSummaryName_);

      for (int i = 0; i < factorA.NumberOfLevels; i++) {
        AColSummary.Add(function.Invoke(this[dataColIndex, levelAResults[i]])); //factorA is rows
      }
      result.AddColumn(AColSummary);

      //summarize B

      double[] BSummary = new double[result.Cols];

      for (int j = 0; j < factorB.NumberOfLevels; j++) {

        BSummary[j] = function.Invoke(this[dataColIndex, levelBResults[j]]); //factorB is columns        
      }

      BSummary[BSummary.Length - 1] = function.Invoke(this[dataColIndex]);
      result.AddRow(this.tabulateSummaryName_, BSummary);

      return result;
    }

    public DataFrame Tabulate(
      string factorColName,
      string dataColName,
      StatsFunctions.LogicalIDFColumnFunction function)
    {
      int factorColIndex = this.IndexOfColumn(factorColName);
      int dataColIndex = this.IndexOfColumn(dataColName);
      if (factorColIndex == -1 || dataColIndex == -1)
        throw new InvalidArgumentException("Invalid column name in data frame tabulation.");

      return this.Tabulate(factorColIndex, dataColIndex, function);
    }

    public DataFrame Tabulate(
      int factorColIndex,
      int dataColIndex,
      StatsFunctions.LogicalIDFColumnFunction function)
    {
      // There is one result row per level plus a final "Overall" row for the whole column.
      Factor factor = this.GetFactor(factorColIndex);

      Subset[] levelGroupings = Subset.GetGroupings(factor);

      DataFrame result = new DataFrame();
      result.AddColumn(new DFBoolColumn(this.tabulateResultsName_));
      for (int i = 0; i < factor.NumberOfLevels; i++) {
        result.AddRow(factor.Levels[i],
          function.Invoke(this[dataColIndex, levelGroupings[i]]));
      }
      result.AddRow(this.tabulateSummaryName_, function.Invoke(this[dataColIndex]));
      return result;
    }

    public DataFrame Tabulate(
      string factorAColName,
      string factorBColName,
      string dataColName,
      StatsFunctions.LogicalIDFColumnFunction function)
    {
      int factorAColIndex = this.IndexOfColumn(factorAColName);
      int factorBColIndex = this.IndexOfColumn(factorBColName);
      int dataColIndex = this.IndexOfColumn(dataColName);
      if (factorAColIndex == -1 || factorBColIndex == -1 || dataColIndex == -1)
        throw new InvalidArgumentException("Invalid column name in data frame tabulation.");

      return this.Tabulate(factorAColIndex, factorBColIndex, dataColIndex, function);
    }

    public DataFrame Tabulate(
      int factorAColIndex,
      int factorBColIndex,
      int dataColIndex,
      StatsFunctions.LogicalIDFColumnFunction function)
    {
      Factor factorA = this.GetFactor(factorAColIndex);
      Factor factorB = this.GetFactor(factorBColIndex);

      // Marginals are computed from the full level groupings, not combined from the cells.
      Subset[] levelAResults = Subset.GetGroupings(factorA);//needed for correctness in marginal sums
      Subset[] levelBResults = Subset.GetGroupings(factorB);
      Subset[,] levelABResults = Subset.GetGroupings(factorA, factorB);

      DataFrame result = new DataFrame();

      for (int j = 0; j < factorB.NumberOfLevels; j++) {

        DFBoolColumn tempCol = new DFBoolColumn(factorB.Levels[j].ToString());

        for (int i = 0; i < factorA.NumberOfLevels; i++) {

          tempCol.Add(function.Invoke(this[dataColIndex, levelABResults[i, j]])); //factorA is rows
        }

        result.AddColumn(tempCol);
      }

      result.SetRowKeys(factorA.Levels);

      //summarize A
      DFBoolColumn AColSummary = new DFBoolColumn(this.tabulateSummaryName_);

      for (int i = 0; i < factorA.NumberOfLevels; i++) {
        AColSummary.Add(function.Invoke(this[dataColIndex, levelAResults[i]])); //factorA is rows
      }
      result.AddColumn(AColSummary);

      //summarize B

      bool[] BSummary = new bool[result.Cols];

      for (int j = 0; j < factorB.NumberOfLevels; j++) {

        BSummary[j] = function.Invoke(this[dataColIndex, levelBResults[j]]); //factorB is columns        
      }

      BSummary[BSummary.Length - 1] = function.Invoke(this[dataColIndex]);
      result.AddRow(this.tabulateSummaryName_, BSummary);

      return result;
    }

    public DataFrame Tabulate(
      string factorColName,
      string dataColName,
      StatsFunctions.StringIDFColumnFunction function)
    {
      int factorColIndex = this.IndexOfColumn(factorColName);
      int dataColIndex = this.IndexOfColumn(dataColName);
      if (factorColIndex == -1 || dataColIndex == -1)
        throw new InvalidArgumentException("Invalid column name in data frame tabulation.");

      return this.Tabulate(factorColIndex, dataColIndex, function);
    }

    public DataFrame Tabulate(
      int factorColIndex,
      int dataColIndex,
      StatsFunctions.StringIDFColumnFunction function)
    {
      // There is one result row per level plus a final "Overall" row for the whole column.
      Factor factor = this.GetFactor(factorColIndex);

      Subset[] levelGroupings = Subset.GetGroupings(factor);

      DataFrame result = new DataFrame();
      result.AddColumn(new DFStringColumn(this.tabulateResultsName_));
      for (int i = 0; i < factor.NumberOfLevels; i++) {
        result.AddRow(factor.Levels[i],
          function.Invoke(this[dataColIndex, levelGroupings[i]]));
      }
      result.AddRow(this.tabulateSummaryName_, function.Invoke(this[dataColIndex]));
      return result;
    }

    public DataFrame Tabulate(
      string factorAColName,
      string factorBColName,
      string dataColName,
      StatsFunctions.StringIDFColumnFunction function) {
      int factorAColIndex = this.IndexOfColumn(factorAColName);
      int factorBColIndex = this.IndexOfColumn(factorBColName);
      int dataColIndex = this.IndexOfColumn(dataColName);
      if (factorAColIndex == -1 || factorBColIndex == -1 || dataColIndex == -1)
        throw new InvalidArgumentException("Invalid column name in data frame tabulation.");

      return this.Tabulate(factorAColIndex, factorBColIndex, dataColIndex, function);

    }

    public DataFrame Tabulate(
      int factorAColIndex,
      int factorBColIndex,
      int dataColIndex,
      StatsFunctions.StringIDFColumnFunction function)
    {
      Factor factorA = this.GetFactor(factorAColIndex);
      Factor factorB = this.GetFactor(factorBColIndex);

      // Marginals are computed from the full level groupings, not combined from the cells.
      Subset[] levelAResults = Subset.GetGroupings(factorA);//needed for correctness in marginal sums
      Subset[] levelBResults = Subset.GetGroupings(factorB);
      Subset[,] levelABResults = Subset.GetGroupings(factorA, factorB);

      DataFrame result = new DataFrame();

      for (int j = 0; j < factorB.NumberOfLevels; j++) {

        DFStringColumn tempCol = new DFStringColumn(factorB.Levels[j].ToString()); //factorB is columns

        for (int i = 0; i < factorA.NumberOfLevels; i++) {

          tempCol.Add(function.Invoke(this[dataColIndex, levelABResults[i, j]])); //factorA is rows
        }

        result.AddColumn(tempCol);
      }

      result.SetRowKeys(factorA.Levels);

      //summarize A
      DFStringColumn AColSummary = new DFStringColumn(this.tabulateSummaryName_);

      for (int i = 0; i < factorA.NumberOfLevels; i++) {
        AColSummary.Add(function.Invoke(this[dataColIndex, levelAResults[i]])); //factorA is rows
      }
      result.AddColumn(AColSummary);

      //summarize B

      string[] BSummary = new string[result.Cols];

      for (int j = 0; j < factorB.NumberOfLevels; j++) {

        BSummary[j] = function.Invoke(this[dataColIndex, levelBResults[j]]); //factorB is columns        
      }

      BSummary[BSummary.Length - 1] = function.Invoke(this[dataColIndex]);
      result.AddRow(this.tabulateSummaryName_, BSummary);

      return result;
    }

    public DataFrame Tabulate(
      string factorColName,
      string dataColName,
      StatsFunctions.DateTimeIDFColumnFunction function)
    {
      int factorColIndex = this.IndexOfColumn(factorColName);
      int dataColIndex = this.IndexOfColumn(dataColName);
      if (factorColIndex == -1 || dataColIndex == -1)
        throw new InvalidArgumentException("Invalid column name in data frame tabulation.");

      return this.Tabulate(factorColIndex, dataColIndex, function);
    }

    public DataFrame Tabulate(
      int factorColIndex,
      int dataColIndex,
      StatsFunctions.DateTimeIDFColumnFunction function)
    {
      // There is one result row per level plus a final "Overall" row for the whole column.
      Factor factor = this.GetFactor(factorColIndex);

      Subset[] levelGroupings = Subset.GetGroupings(factor);

      DataFrame result = new DataFrame();
      result.AddColumn(new DFDateTimeColumn(this.tabulateResultsName_));
      for (int i = 0; i < factor.NumberOfLevels; i++) {
        result.AddRow(factor.Levels[i],
          function.Invoke(this[dataColIndex, levelGroupings[i]]));
      }
      result.AddRow(this.tabulateSummaryName_, function.Invoke(this[dataColIndex]));
      return result;
    }

    public DataFrame Tabulate(
      string factorAColName,
      string factorBColName,
      string dataColName,
      StatsFunctions.DateTimeIDFColumnFunction function)
    {
      int factorAColIndex = this.IndexOfColumn(factorAColName);
      int factorBColIndex = this.IndexOfColumn(factorBColName);
      int dataColIndex = this.IndexOfColumn(dataColName);
      if (factorAColIndex == -1 || factorBColIndex == -1 || dataColIndex == -1)
        throw new InvalidArgumentException("Invalid column name in data frame tabulation.");

      return this.Tabulate(factorAColIndex, factorBColIndex, dataColIndex, function);
    }

    public DataFrame Tabulate(
      int factorAColIndex,
      int factorBColIndex,
      int dataColIndex,
      StatsFunctions.DateTimeIDFColumnFunction function)
    {
      Factor factorA = this.GetFactor(factorAColIndex);
      Factor factorB = this.GetFactor(factorBColIndex);

      // Marginals are computed from the full level groupings, not combined from the cells.
      Subset[] levelAResults = Subset.GetGroupings(factorA);//needed for correctness in marginal sums
      Subset[] levelBResults = Subset.GetGroupings(factorB);
      Subset[,] levelABResults = Subset.GetGroupings(factorA, factorB);

      DataFrame result = new DataFrame();

      for (int j = 0; j < factorB.NumberOfLevels; j++) {

        DFDateTimeColumn tempCol = new DFDateTimeColumn(factorB.Levels[j].ToString()); //factorB is columns

        for (int i = 0; i < factorA.NumberOfLevels; i++) {

          tempCol.Add(function.Invoke(this[dataColIndex, levelABResults[i, j]])); //factorA is rows
        }

        result.AddColumn(tempCol);
      }

      result.SetRowKeys(factorA.Levels);

      //summarize A
      DFDateTimeColumn AColSummary = new DFDateTimeColumn(this.tabulateSummaryName_);

      for (int i = 0; i < factorA.NumberOfLevels; i++) {
        AColSummary.Add(function.Invoke(this[dataColIndex, levelAResults[i]])); //factorA is rows
      }
      result.AddColumn(AColSummary);

      //summarize B

      DateTime[] BSummary = new DateTime[result.Cols];

      for (int j = 0; j < factorB.NumberOfLevels; j++) {

        BSummary[j] = function.Invoke(this[dataColIndex, levelBResults[j]]); //factorB is columns        
      }

      BSummary[BSummary.Length - 1] = function.Invoke(this[dataColIndex]);
      result.AddRow(this.tabulateSummaryName_, BSummary);

      return result;
    }

    public DataFrame Tabulate(
      string factorColName,
      string dataColName,
      StatsFunctions.GenericIDFColumnFunction function)
    {
      int factorColIndex = this.IndexOfColumn(factorColName);
      int dataColIndex = this.IndexOfColumn(dataColName);
      if (factorColIndex == -1 || dataColIndex == -1)
        throw new InvalidArgumentException("Invalid column name in data frame tabulation.");

      return this.Tabulate(factorColIndex, dataColIndex, function);
    }

    public DataFrame Tabulate(
      int factorColIndex,
      int dataColIndex,
      StatsFunctions.GenericIDFColumnFunction function)
    {
      // There is one result row per level plus a final "Overall" row for the whole column.
      Factor factor = this.GetFactor(factorColIndex);

      Subset[] levelGroupings = Subset.GetGroupings(factor);

      DataFrame result = new DataFrame();
      result.AddColumn(new DFGenericColumn(this.tabulateResultsName_));
      for (int i = 0; i < factor.NumberOfLevels; i++) {
        result.AddRow(factor.Levels[i],
          function.Invoke(this[dataColIndex, levelGroupings[i]]));
      }
      result.AddRow(this.tabulateSummaryName_, function.Invoke(this[dataColIndex]));
      return result;
    }

    public DataFrame Tabulate(
      string factorAColName,
      string factorBColName,
      string dataColName,
      StatsFunctions.GenericIDFColumnFunction function) {
      int factorAColIndex = this.IndexOfColumn(factorAColName);
      int factorBColIndex = this.IndexOfColumn(factorBColName);
      int dataColIndex = this.IndexOfColumn(dataColName);
      if (factorAColIndex == -1 || factorBColIndex == -1 || dataColIndex == -1)
        throw new InvalidArgumentException("Invalid column name in data frame tabulation.");

      return this.Tabulate(factorAColIndex, factorBColIndex, dataColIndex, function);
    }

    public DataFrame Tabulate(
      int factorAColIndex,
      int factorBColIndex,
      int dataColIndex,
      StatsFunctions.GenericIDFColumnFunction function)
    {
      Factor factorA = this.GetFactor(factorAColIndex);
      Factor factorB = this.GetFactor(factorBColIndex);

      // Marginals are computed from the full level groupings, not combined from the cells.
      Subset[] levelAResults = Subset.GetGroupings(factorA);//needed for correctness in marginal sums
      Subset[] levelBResults = Subset.GetGroupings(factorB);
      Subset[,] levelABResults = Subset.GetGroupings(factorA, factorB);

      DataFrame result = new DataFrame();

      for (int j = 0; j < factorB.NumberOfLevels; j++) {

        DFGenericColumn tempCol = new DFGenericColumn(factorB.Levels[j].ToString()); //factorB is columns

        for (int i = 0; i < factorA.NumberOfLevels; i++) {

          tempCol.Add(function.Invoke(this[dataColIndex, levelABResults[i, j]])); //factorA is rows
        }

        result.AddColumn(tempCol);
      }

      result.SetRowKeys(factorA.Levels);

      //summarize A
      DFGenericColumn AColSummary = new DFGenericColumn(this.tabulateSummaryName_);

      for (int i = 0; i < factorA.NumberOfLevels; i++) {
        AColSummary.Add(function.Invoke(this[dataColIndex, levelAResults[i]])); //factorA is rows
      }
      result.AddColumn(AColSummary);

      //summarize B

      object[] BSummary = new object[result.Cols];

      for (int j = 0; j < factorB.NumberOfLevels; j++) {

        BSummary[j] = function.Invoke(this[dataColIndex, levelBResults[j]]); //factorB is columns        
      }

      BSummary[BSummary.Length - 1] = function.Invoke(this[dataColIndex]);
      result.AddRow(this.tabulateSummaryName_, BSummary);

      return result;
    }
    #endregion

    /// <summary>
    /// Returns a .NET <see cref="System.Data.DataTable"/> containing the data of this
    /// <c>DataFrame</c>.
    /// </summary>
    public DataTable ToDataTable()
    {
      // With no name set, the table is named after the runtime type name.
      DataTable dt = 
        new DataTable((name_ == null) ? this.GetType().ToString() : name_);

      // Column 0 holds the row keys as object, so keys of mixed types fit. Data columns start at
      // index 1.
      DataColumn dc = dt.Columns.Add(RowKeyHeader, typeof(object));
      dc.Caption = rowKeyHeader_;
      // Row keys may repeat, so the column is not marked unique.
      dc.Unique = false;

      for (int i = 0; i < Cols; i++) {
        dc = dt.Columns.Add(columns_[i].Name, columns_[i].ColumnType);
        dc.Caption = columns_[i].Label;
        dc.Unique = false;
      }

      DataRow dr;
      for (int i = 0; i < Rows; i++) {
        dr = dt.NewRow();
        dr[0] = rowKeys_[i];
        for (int j = 0; j < Cols; j++)
          dr[j + 1] = this[i, j];
        dt.Rows.Add(dr);
      }

      return dt;
    }

    /// <summary>
    /// Returns the double precision data as a <c>DoubleMatrix</c>.  If
    /// there are non-numeric columns, the values are mapped to the
    /// corresponding double using the overloaded
    /// <c>ConvertToDouble</c> functions of the class
    /// <see cref="StatsFunctions">StatsFunctions</see>.  Furthermore,
    /// columns which cannont be converted to double are left out.
    /// </summary>
    public DoubleMatrix ToDoubleMatrix()
    {
      DoubleMatrix A = new DoubleMatrix(Rows, Cols);
      // j counts only the columns written so far, so the matrix columns are packed with no gaps. A
      // column whose conversion throws is skipped. Any values it partly wrote are overwritten by
      // the next converted column.
      int j = 0;
      for (int i = 0; i < Cols; i++)
        if (this[i] is DFNumericColumn) {
          for (int k = 0; k < Rows; k++)
            A[k, j] = (double)this[k, i];
          j++;
        }
        else if (this[i] is DFIntColumn) {
          // The cast to int unboxes the stored value before it widens to double. Unboxing needs
          // the exact boxed type.
          for (int k = 0; k < Rows; k++)
            A[k, j] = (int)this[k, i];
          j++;
        }
        else {
          try {
            // A missing cell becomes NaN instead of being passed to ConvertToDouble.
            for (int k = 0; k < Rows; k++)
              if (this[i].IsMissing(k))
                A[k, j] = double.NaN;
              else
                A[k, j] = StatsFunctions.ConvertToDouble(this[k, i]);
            j++;
          }
          catch (Exception) {
          }
        }

      // The full Rows x Cols matrix is trimmed to the j columns that were filled. For example, 4
      // columns with one failing give columns 0..2.
      return A[Slice.All, new Range(0, j - 1)];
    }

    /// <summary>
    /// Calls <c>ToTable(true, true).ToString("\t")</c>.
    /// </summary>	
    public override string ToString()
    {
      // Lines are separated by Environment.NewLine and fields by tabs, with header and keys, the
      // same layout Load reads by default.
      return ToTable(true, true).ToString(Environment.NewLine, "\t");
    }

    /// <summary>
    ///  <see cref="Table.ToString(string, string)">Table.ToString()</see>
    /// returns a string
    /// representation of the <c>DataFrame</c> given "\n" and "\t" delimiters.
    /// </summary>
    /// <param name="exportHeader">Specifys whether to export the header.</param>
    /// <param name="exportRowKeys">Specifys whether to export row keys.</param>
    /// <param name="delimiter">The string used to delimit the fields in the
    /// ascii representation.
    /// </param>
    public string ToString(bool exportHeader, bool exportRowKeys, string delimiter)
    {
      return this.ToTable(exportHeader, exportRowKeys).ToString(Environment.NewLine, delimiter);
    }
    #endregion

    #region Private methods
    private void CheckColumn(IDFColumn col)
    {
      // The first column added to a frame with no columns decides the row count. If the existing
      // keys don't match its length, they are replaced by a generated index sequence. Every later
      // column must have the same length as the existing ones.
      if (columns_.Count == 0 && col.Count != rowKeys_.Count) {
        rowKeys_.Clear();
        rowKeys_.AddRange(IntArray.Index(1, col.Count));
      }
      else
        for (int i = 0; i < columns_.Count; i++)
          if (columns_[i].Count != col.Count)
            throw new MismatchedSizeException("Unequal length of columns when constructing " +
              "DataFrame.");
    }

    private Table ToTable(bool exportHeader, bool exportRowKeys)
    {
      // The data columns go in first. The header row goes on top, then the key column on the left,
      // so the key column's header cell lines up with the header row.
      Table tbl = new Table();

      foreach (DFColumn col in columns_)
        tbl.Add(DirectionType.Right, col.ToStringArray());

      if (exportHeader)
        tbl.Add(DirectionType.Top, ColumnHeaders);

      if (exportRowKeys) {
        ArrayList arr = new ArrayList(rowKeys_);
        // The key header fills the top-left cell only when a header row exists.
        if (exportHeader)
          arr.Insert(0, rowKeyHeader_);
        tbl.Add(DirectionType.Left, arr);
      }

      return tbl;
    }
    #endregion

    #region Static methods
    /// <summary>
    /// Create a <c>DataFrame</c> from a tab delimited file.
    /// Loads header and assumes that the first column is a
    /// row key. Uses parsing with best-case.
    /// </summary>
    /// <param name="filename">Filepath to file to load.</param>
    /// <returns>The new <c>DataFrame</c>.</returns>
    public static DataFrame Load(string filename)
    {
      return Load(filename, true, true, "\t", true);
    }

    /// <summary>
    /// Loads a <c>DataFrame</c> from a delimited text file.
    /// </summary>
    /// <param name="filename">The file containing a table of data.</param>
    /// <param name="hasHeader">True if the first row contains column names.</param>
    /// <param name="hasRowKeys">True if the first column contains row keys.</param>
    /// <param name="delimiter">The string used to delimit the fields.</param>
    /// <param name="parse">Whether to attempt to parse the strings in the
    /// columns and convert to strongly-typed data. Use false to 
    /// store all columns as strings.
    /// </param>
    /// <returns>The new <c>DataFrame</c>.</returns>
    public static DataFrame Load(string filename, bool hasHeader, bool hasRowKeys, string delimiter, bool parse)
    {
      try {
        DataFrame df = new DataFrame(Table.Load(filename, delimiter), hasHeader, hasRowKeys, parse);
        FileInfo fi = new FileInfo(filename);
        string name = fi.Name;
        // The name drops the last extension only. For example, "data.v2.txt" becomes "data.v2". A
        // name with no dot is used whole.
        int len = name.LastIndexOf(".");
        if (len >= 0)
          df.name_ = fi.Name.Substring(0, len);
        else
          df.name_ = name;
        return df;
      }
      catch (IOException ex) {
        throw new NMathException("Can't import data frame: I/O error: " + ex.Message);
      }
      catch (Exception ex) {
        throw new NMathException("Can't import data frame: Invalid format: " + ex.Message);
      }
    }
    #endregion

    #region Private classes

    #region DFComparer

    /// <summary>
    /// Used by the <see cref="SortRows(int[])"/> method.
    /// </summary>
    private class DFComparer : IComparer
    {
      private int[] sortingIndices_;
      private SortingType[] sortingTypes_;
      private DataFrame df_;

      public DFComparer(DataFrame df, int[] sortingIndices, SortingType[] sortingTypes)
      {
        df_ = df;
        sortingIndices_ = sortingIndices;
        sortingTypes_ = sortingTypes;
      }

      #region IComparer members

      /// <summary>
      /// The comparer sorts row indices, not values. Each listed column breaks the ties left by the
      /// one before it. Every compared cell must implement IComparable.
      /// </summary>
      public int Compare(object o1, object o2)
      {
        int c1 = (int)o1;
        int c2 = (int)o2;
        for (int i = 0; i < sortingIndices_.Length; i++) {
          int column = sortingIndices_[i];
          IComparable cObj1 = (IComparable)df_[c1, column];
          IComparable cObj2 = (IComparable)df_[c2, column];
          // If the cells differ in type, CompareTo may throw. Array.Sort wraps that as
          // InvalidOperationException.
          int comparisonResult = cObj1.CompareTo(cObj2);
          if (comparisonResult != 0)
            return sortingTypes_[i] == SortingType.Ascending ? comparisonResult : -1*comparisonResult;
        }
        return 0;
      }
      #endregion
    }
    #endregion
    #endregion
  }
}
