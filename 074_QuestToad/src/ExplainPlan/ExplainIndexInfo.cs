/*
 * Abstract WPF base holding descriptive data for one index in an explain plan. Database, schema,
 * parent name, parent column list, column names and description are backed by dependency
 * properties, so bindings see changes to them. ID and TabPageNumber are ordinary CLR members that
 * raise no change notification. ToString joins the tab page number and the description for
 * display.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;

using Quest.Toad.Trl;

namespace Quest.Toad.ExplainPlan
{
    public abstract class ExplainIndexInfo : DependencyObject
    {

        #region DependencyProperties

        /// <summary>
        /// Registered without metadata, so each property defaults to null and no change callback
        /// runs.
        /// </summary>
        public static readonly DependencyProperty DescriptionProperty =
            DependencyProperty.Register("Description", typeof(String), typeof(ExplainIndexInfo));

        public static readonly DependencyProperty DatabaseNameProperty =
            DependencyProperty.Register("DatabaseName", typeof(String), typeof(ExplainIndexInfo));

        public static readonly DependencyProperty SchemaNameProperty =
            DependencyProperty.Register("SchemaName", typeof(String), typeof(ExplainIndexInfo));

        public static readonly DependencyProperty ParentNameProperty =
            DependencyProperty.Register("ParentName", typeof(String), typeof(ExplainIndexInfo));

        public static readonly DependencyProperty ParentTrlProperty =
            DependencyProperty.Register("ParentTrl", typeof(ITrlColumnList), typeof(ExplainIndexInfo));

        public static readonly DependencyProperty ColumnNamesProperty =
            DependencyProperty.Register("ColumnNames", typeof(IEnumerable<String>), typeof(ExplainIndexInfo));

        #endregion

        #region ID as Extended Property 
        /// <summary>
        /// Untyped key with no notification; callers store whatever identifier they use and must
        /// cast it back.
        /// </summary>
        private object _oID = null;

        public object ID
        {
            get
            {
                return _oID;
            }
            set
            {
                _oID = value;
            }
        }
        #endregion

        #region TabPageNumber
        /// <summary>
        /// Plain auto-property, so a binding to it does not refresh when it changes; ToString uses
        /// it as the prefix.
        /// </summary>
        public int TabPageNumber { get; set; }
        #endregion

        #region Description
        /// <summary>
        /// Virtual so derived index types can supply their own text; bindings only see values that
        /// go through DescriptionProperty.
        /// </summary>
        public virtual string Description
        {
            // DebuggerStepThrough on each accessor keeps the debugger from stepping into these
            // one-line wrappers.
            [DebuggerStepThrough]
            get { return (String)GetValue(DescriptionProperty); }
            [DebuggerStepThrough]
            set { SetValue(DescriptionProperty, value); }
        }
        #endregion

        #region Database Name
        public String DatabaseName
        {
            [DebuggerStepThrough]
            get { return (String)GetValue(DatabaseNameProperty); }
            [DebuggerStepThrough]
            set { SetValue(DatabaseNameProperty, value); }
        }
        #endregion

        #region Schema Name
        public String SchemaName
        {
            [DebuggerStepThrough]
            get { return (String)GetValue(SchemaNameProperty); }
            [DebuggerStepThrough]
            set { SetValue(SchemaNameProperty, value); }
        }
        #endregion

        #region Parent Name
        public String ParentName
        {
            [DebuggerStepThrough]
            get { return (String)GetValue(ParentNameProperty); }
            [DebuggerStepThrough]
            set { SetValue(ParentNameProperty, value); }
        }
        #endregion

        #region Parent Trl
        public ITrlColumnList ParentTrl
        {
            [DebuggerStepThrough]
            get { return (ITrlColumnList)GetValue(ParentTrlProperty); }
            [DebuggerStepThrough]
            set { SetValue(ParentTrlProperty, value); }
        }
        #endregion

        #region Column Names
        /// <summary>
        /// Held as IEnumerable, so a lazy sequence stored here is enumerated again by every reader.
        /// </summary>
        public IEnumerable<String> ColumnNames
        {
            [DebuggerStepThrough]
            get { return (IEnumerable<String>)GetValue(ColumnNamesProperty); }
            [DebuggerStepThrough]
            set { SetValue(ColumnNamesProperty, value); }
        }

        #endregion

        /// <summary>
        /// For example, TabPageNumber 2 and Description IDX_A give "2: IDX_A"; a null description
        /// yields "2: ".
        /// </summary>
        public override string ToString()
        {
            return String.Format("{0}: {1}", TabPageNumber, Description);
        }
    }
}
