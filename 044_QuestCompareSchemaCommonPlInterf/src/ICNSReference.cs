using System;

namespace Quest.Compare.Schema.Common.PlInterfaces
{
    /// <summary>
    /// Contains a standard interface to represent standalone reference to SchemaItem. No Parent!
    /// </summary>        
    public interface ICNSReference
    {
        // Properties
        #region Properties

        /// <summary>
        /// Specifies the reference item's type
        /// </summary>
        SchemaReferenceType ReferenceType { get; set; }

        /// <summary>
        /// Specifies the underlying SQL object type. (Table/Function/Index...)
        /// </summary>
        SQLObject RefItemType { get; set; }

        /// <summary>
        /// Specifies the reference's schema 
        /// </summary>
        string RefSchema { get; set; }

        /// <summary>
        /// Specifies the reference's name
        /// </summary>
        string RefName { get; set; }

        /// <summary>
        /// Specifies the associated reference's object
        /// </summary>
        ICNSNode RefObject { get; set; }
        #endregion
    }
}
