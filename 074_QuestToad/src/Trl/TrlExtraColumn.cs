using System.Collections.Generic;
using Quest.Toad.Db;
using Quest.FastData;

namespace Quest.Toad.Trl
{
    /// <summary>
    /// An extra column to be added to the default display for a <see cref="TrlReference"/> when it can't be derived directly from the transitional result set.
    /// </summary>
    /// <remarks>
    /// TrlExtraColumns permits a column to be built up from a combination of database metadata calls, reference to the underlying underlying data or other calculations.
    /// It's important to remember that this should be done with efficiency in mind because the number of calls may be huge so caching of data retrieved by these column calculations will
    /// avoid unnceccesary couplings in some cases.
    /// <example>
    /// List&lt;TrlGrid.ExtraColumn&lt; columns = new List&lt;TrlGrid.ExtraColumn&gt;();
    /// columns.Add(new TrlGrid.ExtraColumn("Database Name", typeof(GetDatabaseName), null, null));
    /// </example>
    /// </remarks>
    public abstract class TrlExtraColumn
    {
        /// <summary>
        /// Name for the heading. May not always be same as the column name.
        /// </summary>
        private string caption;

        /// <summary>
        /// Whether the column is shown by default in object browsers; set by the two-argument
        /// constructor or later.
        /// </summary>
        private bool showInBrowser;

        /// <summary>
        /// Get the value for object
        /// </summary>
        /// <remarks>
        /// It is possible to chain extra column information along the path of a connection and, to do so,we implement a linked-list type setup.
        /// Although this is somewhat confusing for most, it enables us to chain a class of extra columns, followed by see displaying another seperate
        /// set of columns, followed by simply displaying the original query.<br/>
        /// 
        /// Because the search for a value provider is often dependent on the number of columns currently inside the display, we've included the
        /// current index.<br/>
        /// 
        /// In general, this implementation only needs to override this method. At the arguments are provide you with a great deal of information
        /// for doing so.  In the example included with <see cref="TrlExtraColumn"/>, we can observe two cases.
        /// 
        ///   (1) There are no additional columns base upon the underlying object type.  Since the underlying object is a database schema type, we can rule
        ///   out obvious example of objects whose structure does not match this extra column.  By overriding this method and supplying a return value
        ///   which is solely query upon the trl and returning the schemaName, we have displayed a new column to the user.
        ///   
        ///   (2) It is the DatabaseSeletorTrl type that this extra column must be applied to.  By inheriting DefaultGridQueryExtraInformation, we
        ///   are actually not respondinb to any call requests until this inner-list parent routine is called.  DefaulGridQueryExtraInformation performs
        ///   some behind-the-scenes work to generate the appropriate column setup for the supplied database connection.  With that information, the
        ///   internal code will supply the correct information to you when it is available in this current run.
        /// </remarks>
        /// <param name="trl">Underlying query or connection to generate.</param>
        /// <param name="row">Current row for the underlying query.</param>
        /// <param name="currentExtraColumnIndex">Column in the display, including the current column range.</param>
        /// <returns></returns>
        public abstract object GetColumnValue(ITrl trl, FastRow row, int currentExtraColumnIndex);

        /// <summary>
        /// Caption to be display in the header for this extra column.
        /// </summary>
        public string Caption
        {
            get { return caption; }
        }

        /// <summary>
        /// Returns null unless a subclass supplies SQL text for this column.
        /// </summary>
        public virtual string GetSqlColumn()
        {
            return null;
        }

        /// <summary>
        /// Returns null unless a subclass maps the column to a source column in the result set.
        /// </summary>
        public virtual FastColumn SourceColumn
        {
            get { return null; }
        }

        /// <summary>
        /// Returns zero unless a subclass reports how many display columns it adds.
        /// </summary>
        public virtual int NumberOfColumns
        {
            get { return 0; }
        }

        public bool ShowInBrowser
        {
            get { return showInBrowser; }
            set { showInBrowser = value; }
        }

        /// <summary>
        /// Caption is fixed at construction; there is no setter.
        /// </summary>
        public TrlExtraColumn(string caption)
        {
            this.caption = caption;
        }

        /// <summary>
        /// showByDefault only sets the initial value of ShowInBrowser.
        /// </summary>
        public TrlExtraColumn(string caption, bool showByDefault)
        {
            this.caption = caption;
            this.showInBrowser = showByDefault;
        }
    }
}
