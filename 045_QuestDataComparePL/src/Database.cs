/*
 * Models one database as named collections of its objects (tables, schemas, functions, procedures,
 * views, triggers), plus server-level collections for engines, charsets, collations, variables and
 * users. OnCreated builds each collection through DictionaryList's object-type constructor, which
 * makes its keys case-insensitive. Fill is the load path: FillDBDataSet reads the requested
 * objects into a DataSet, then FillDBModel turns that DataSet into the model. Both steps report to
 * the same progress object. In this class those hooks return null or do nothing, so derived
 * classes provide the real loading.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Quest.DataCompare.PL.Enumerators;
using Quest.DataCompare.PL.Progress;

namespace Quest.DataCompare.PL
{
    public class Database : DatabaseEntity
    {
        protected DictionaryList m_itreecollTables;
        protected DictionaryList m_itreecollFunctions;
        protected DictionaryList m_itreecollProcedures;
        protected DictionaryList m_itreecollViews;
        protected DictionaryList m_itreecollTriggers;        
        //global
        protected DictionaryList m_itreecollServerEngines;
        protected DictionaryList m_itreecollServerCharsets;
        protected DictionaryList m_itreecollServerCollations;
        protected DictionaryList m_itreecollServerVariables;
        protected DictionaryList m_itreecollServerUsers;

        protected DictionaryList m_itreecollSchemas;
        /// <summary>
        /// This class never sets it; whoever loads the model records the read time here.
        /// </summary>
        protected DateTime m_dtReadTime;
        public DateTime ReadTime
        {
            get { return m_dtReadTime; }
            set { m_dtReadTime = value; }
        }

        public DictionaryList Tables
        {
            get { return m_itreecollTables; }
        }

        public DictionaryList Schemas
        {
            get { return m_itreecollSchemas; }
        }

        public DictionaryList Functions
        {
            get { return m_itreecollFunctions; }
        }

        public DictionaryList Procedures
        {
            get { return m_itreecollProcedures; }
        }

        public DictionaryList Views
        {
            get { return m_itreecollViews; }
        }

        public DictionaryList Columns
        {
            get { return m_itreecollTriggers; }
        }

        public DictionaryList ServerEngines
        {
            get { return m_itreecollServerEngines; }
        }

        public DictionaryList ServerCharsets
        {
            get { return m_itreecollServerCharsets; }
        }

        public DictionaryList ServerCollations
        {
            get { return m_itreecollServerCollations; }
        }

        public DictionaryList ServerVariables
        {
            get { return m_itreecollServerVariables; }
        }

        public DictionaryList ServerUsers
        {
            get { return m_itreecollServerUsers; }
        }

        /// <summary>
        /// Overload without an object list; Fill only calls the list overload.
        /// </summary>
        virtual protected DataSet FillDBDataSet(ICommandProgress plProgress)
        {
            return null;
        }

        virtual protected DataSet FillDBDataSet(ICommandProgress plProgress, List< DatabaseObject> ObjectList)
        {
            return null;
        }

        /// <summary>
        /// The base does nothing; Fill passes it whatever FillDBDataSet returned, which is null
        /// with the base versions.
        /// </summary>
        virtual protected void FillDBModel(DataSet dsDatabase, ICommandProgress plProgress)
        {
        }

        /// <summary>
        /// The base returns an empty list, so callers get no statements rather than null.
        /// </summary>
        public virtual List<string> ScriptDisableDDLTriggers()
        {
            return new List<string>();
        }

        public virtual List<string> ScriptEnableDDLTriggers()
        {
            return new List<string>();
        }

        public void Fill(ICommandProgress progress,List<DatabaseObject> ObjectList)
        {
            // The data must be read before the model is built from it, and ds may be null when the
            // hooks are not overridden.
            DataSet ds = FillDBDataSet(progress, ObjectList);
            FillDBModel(ds, progress);
        }


        public override Enumerators.SQLObject ItemType
        {
            get
            {
                return Enumerators.SQLObject.Database;
            }
        }

        public override void OnCreated()
        {
            // The base initialisation runs first, and then each collection is created empty.
            base.OnCreated();
            m_itreecollTables = new DictionaryList(SQLObject.Tables );
            m_itreecollSchemas = new DictionaryList(SQLObject.Schemas);
            m_itreecollFunctions = new DictionaryList(SQLObject.Functions );
            m_itreecollProcedures = new DictionaryList(SQLObject.Procedures);

            m_itreecollViews = new DictionaryList(SQLObject.Views);
            m_itreecollTriggers = new DictionaryList(SQLObject.Triggers);

            // Server-level collections are created per database object, one for each kind.
            m_itreecollServerEngines = new DictionaryList(SQLObject.Engines);
            m_itreecollServerCharsets = new DictionaryList(SQLObject.Charsets);
            m_itreecollServerCollations = new DictionaryList(SQLObject.Collations);
            m_itreecollServerVariables = new DictionaryList(SQLObject.Variables);
            m_itreecollServerUsers = new DictionaryList(SQLObject.Users);
        }

        protected static readonly String s_sParentColName = "table";


    }
}
