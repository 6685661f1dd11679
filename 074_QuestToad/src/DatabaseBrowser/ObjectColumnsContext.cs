/*
 * Wraps a column-list object as a WPF context object. The constructor stores the object, and
 * GetContextTrl hands it back cast to ITrl. A dependency property holds explain-index data that
 * bindings can read and set.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using Quest.Toad.ActionManagement;
using Quest.Toad.ExplainPlan;
using Quest.Toad.Trl;

namespace Quest.Toad.DatabaseBrowser
{
    /// <summary>
    /// ObjectColumns Context
    /// </summary>
    public class ObjectColumnsContext : DependencyObject, IContextSimpleExtensible, Torritix.Common.Services.IAbstractContext
    {
        /// <summary>
        /// Set only by the constructor. GetContextTrl casts it to ITrl, so a non-null object that
        /// does not also implement ITrl makes that cast throw.
        /// </summary>
        private ITrlColumnList _trlObject;

        ///<summary>
        ///Constructor
        ///</summary>
        public ObjectColumnsContext(ITrlColumnList trlObject)
        {
            _trlObject = trlObject;
        }

        #region public doject

        public IEnumerable<ExplainIndexInfo> ExplainIndexes
        {
            [DebuggerStepThrough]
            get { return (IEnumerable<ExplainIndexInfo>)GetValue(ExplainIndexesProperty); }
            [DebuggerStepThrough]
            set { SetValue(ExplainIndexesProperty, value); }
        }

        /// <summary>
        /// Using a DependencyProperty as the backing store for ExplainIndexes.  This enables animation, styling, binding, etc...
        /// </summary>
        public static readonly DependencyProperty ExplainIndexesProperty =
            DependencyProperty.Register("ExplainIndexes", typeof(IEnumerable<ExplainIndexInfo>), typeof(ObjectColumnsContext));

        #endregion

        #region public methods

        public ITrl GetContextTrl()
        {
            return (ITrl)_trlObject;
        }

        #endregion

    }
}
