/*
 * Holds one data cleansing step: its type, target column, caption, description and an untyped
 * options object, plus per-run progress and an internal list of changes. RestRows clears the run
 * state so the same step can be applied again. Equality and hashing look only at the type, column,
 * caption and description, so two steps that differ only in options or progress compare equal.
 */
using System;
using System.Collections.Generic;

namespace Quest.Toad.DataCleansing
{
    /// <summary>
    /// XmlInclude names the types that Options, declared as object, may hold, so XmlSerializer can
    /// write and read them.
    /// </summary>
    [Serializable()]
    [System.Xml.Serialization.XmlInclude(typeof(ActiproSoftware.SyntaxEditor.FindReplaceOptions))]
    [System.Xml.Serialization.XmlInclude(typeof(Quest.Toad.DataCleansing.Utilities.Grouping[]))]
    [System.Xml.Serialization.XmlInclude(typeof(Quest.Toad.DataCleansing.CleansingControls.Duplicates.DuplicateOptions))]
    public class CleansingAction
    {
        #region constructors

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to recreate the object;
        /// strings then start empty and Options starts null.
        /// </summary>
        public CleansingAction()
        {

        }

        public CleansingAction(CleansingTypes cleansingtype, string col, string cap, string desc, object cleansingoptions)
        {
            cleansingType = cleansingtype;
            column = col;
            caption = cap;
            description = desc;
            options = cleansingoptions;
        }

        #endregion

        #region Properties

        CleansingTypes cleansingType;
        public CleansingTypes CleansingType
        {
            get { return cleansingType; }
            set { cleansingType = value; }
        }

        string column = string.Empty;
        public string Column
        {
            get { return column; }
            set { column = value; }
        }

        string caption = string.Empty;
        public string Caption
        {
            get { return caption; }
            set { caption = value; }
        }

        string description = string.Empty;
        public string Description
        {
            get { return description; }
            set { description = value; }
        }


        /// <summary>
        /// Not used by Equals or GetHashCode, so actions that differ only in their options count as
        /// the same action.
        /// </summary>
        object options;
        public object Options 
        {
            get { return options; }
            set { options = value; } 
        }

        string applysummary = string.Empty;
        public string ApplySummary
        {
            get { return applysummary; }
            set { applysummary = value; }
        }

        long rownum;
        public long RowNum
        {
            get { return rownum; }
            set { rownum = value; }
        }

        long rowsprocessed;
        public long RowsProcessed
        {
            get { return rowsprocessed; }
            set { rowsprocessed = value; }
        }

        /// <summary>
        /// Internal, so XmlSerializer, which writes only public members, leaves it out; RestRows
        /// does not clear it either.
        /// </summary>
        private List<CleansingChanges> changes = new List<CleansingChanges>();
        internal List<CleansingChanges> Changes
        {
            get { return changes; }
            set { changes = value; }
        }        

        #endregion

        #region Public Methods

        /// <summary>
        /// Clears the progress counters and the summary but keeps the definition and the Changes
        /// list.
        /// </summary>
        public void RestRows()
        {
            rownum = 0;
            rowsprocessed = 0;
            applysummary = string.Empty;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Starts from Int32.MaxValue and XORs in each non-null field. Column is lowercased
        /// invariantly to match Equals, so "Name" and "NAME" hash alike. Every hashed field is
        /// settable, so changing one while the object is a key in a hashed collection leaves it
        /// stored under its old hash.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = Int32.MaxValue;
            hash = hash ^ cleansingType.GetHashCode();
            if (column != null) hash = hash ^ column.ToLowerInvariant().GetHashCode();
            if (caption != null) hash = hash ^ caption.GetHashCode();
            if (description != null) hash = hash ^ description.GetHashCode();
            return hash;
        }

        /// <summary>
        /// Equality compares the same fields that are hashed, with Column compared without regard
        /// to case; objects of other types never compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Null and objects of any other type fail the cast, and the method returns false.
            CleansingAction other = obj as CleansingAction;
            if (other == null) return false;
            return Equals(cleansingType, other.cleansingType)
                && string.Equals(column == null ? null : column.ToLowerInvariant(), other.column == null ? null : other.column.ToLowerInvariant())
                && string.Equals(caption, other.caption)
                && string.Equals(description, other.description);
        }
        #endregion
    }
}
