/*
 * Forms the root of the comparison tree for one pair of MySQL databases. Fill creates six pair
 * collections and loads the source and target databases. It then pairs their tables, functions,
 * procedures, views, triggers and server users one kind at a time through FillPairColl, advancing
 * a shared PLProgress and logging each stage. The root manager is set from outside, and the
 * parameterless Fill builds its progress object from it. GetItems exposes the paired collections
 * to the tree.
 */
using System;

using Quest.Compare.Schema.Common.Pl;
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.MySQL.DBModel
{
    public class CNSMPairDatabase : CNSMPairNode, IDCRootPairNode
    {
        //IDCRootPairNode fields begin
        private ICNSPairTreeCollection m_icnsopaircolTables, m_icnsopaircolFunctions, m_icnsopaircolProcedures,
                                        m_icnsopaircolViews, m_icnsopaircolTriggers, m_icnsopaircolServerUsers;
        //IDCRootPairNode fields end

        private ICNSRootManager m_iRootManager;

        //IDCRootPairNode properties begin
        public override ICNSRootManager RootManager
        {
            // GetRootPair in CNSMRootManager sets this to itself right after creating the pair.
            get{return m_iRootManager;}
            set{m_iRootManager = value;}
        }

        public ICNSPairTreeCollection Tables
        {
            get{return m_icnsopaircolTables;}
        }
        public ICNSPairTreeCollection Functions
        {
            get{return m_icnsopaircolFunctions;}
        }
        public ICNSPairTreeCollection Procedures
        {
            get{return m_icnsopaircolProcedures;}
        }
        public ICNSPairTreeCollection Views
        {
            get{return m_icnsopaircolViews;}
        }
        public ICNSPairTreeCollection Triggers
        {
            get{return m_icnsopaircolTriggers;}
        }
        public ICNSPairTreeCollection ServerUsers
        {
            get{return m_icnsopaircolServerUsers;}
        }
        //IDCRootPairNode properties end

        public override void Fill()
        {
            this.Fill(new PLProgress(RootManager));
        }

        /// <summary>
        /// Each call first replaces all six collections with new empty ones. After the first call
        /// the properties are therefore never null, even when the pair has no source or target.
        /// </summary>
        public void Fill(PLProgress plProgress)
        {
            //Init
            //Init - Collections
            m_icnsopaircolTables = new CNSPairTreeCollection(this,
                Settings.PairsTree_TablesCollection_Name, this.GetOwnerCollection(), SQLObject.Table);
            m_icnsopaircolFunctions = new CNSPairTreeCollection(this,
                Settings.PairsTree_FunctionsCollection_Name, this.GetOwnerCollection(), SQLObject.Function);
            m_icnsopaircolProcedures = new CNSPairTreeCollection(this,
                Settings.PairsTree_ProceduresCollection_Name, this.GetOwnerCollection(), SQLObject.Procedure);
            m_icnsopaircolViews = new CNSPairTreeCollection(this,
                Settings.PairsTree_ViewsCollection_Name, this.GetOwnerCollection(), SQLObject.View);
            m_icnsopaircolTriggers = new CNSPairTreeCollection(this,
                Settings.PairsTree_TriggersCollection_Name, this.GetOwnerCollection(), SQLObject.Trigger);
            m_icnsopaircolServerUsers = new CNSPairTreeCollection(this,
                Settings.PairsTree_UsersCollection_Name, this.GetOwnerCollection(), SQLObject.DBUser);

            CNSMDatabase cnmsdbAl = (CNSMDatabase)this.Source;
            CNSMDatabase cnmsdbB = (CNSMDatabase)this.Target;
            // If either side is missing, the method stops here and leaves the six collections
            // created but empty.
            if (cnmsdbAl == null || cnmsdbB == null)
            {
                return;
            }
            // Both databases load their own objects before any pairing, and both report through
            // the same progress object.
            cnmsdbAl.Fill(plProgress);
            cnmsdbB.Fill(plProgress);
            //PLProgress Control
            int nStep2 = (int)CNSMDatabase.s_nProgressForAssembling / 6;

            //Assemble tree of objects
            Settings.LogInfoRes("Log__AssemblingTree_Started");
            plProgress.Caption = Settings.GetResString("Loader_cap_Assembling_Tree");

            //Tables
            plProgress.Message = Settings.GetResString("Loader_msg_Assembling_Tables");
            plProgress.Step = 10;
            Settings.LogInfoRes("Log__AssemblingTables");
            FillPairColl(typeof(CNSMPairTable),
                m_icnsopaircolTables, cnmsdbAl.Tables, cnmsdbB.Tables, false);

            // The assembling share of progress is divided into sixths by integer division. Tables
            // advance two sixths, and functions, procedures and views one sixth each. With a share
            // of 60, nStep2 is 10, so Index grows by 20 and then by 10 three times. Triggers and
            // users add nothing.
            plProgress.Index += 2 * nStep2;
            plProgress.Refresh();
            //Functions
            plProgress.Message = Settings.GetResString("Loader_msg_Assembling_Functions");
            plProgress.Step = 9;
            Settings.LogInfoRes("Log__AssemblingFunctions");
            FillPairColl(typeof(CNSMPairFunction),
                m_icnsopaircolFunctions, cnmsdbAl.Functions, cnmsdbB.Functions, false);

            plProgress.Index += nStep2;
            plProgress.Refresh();
            //Procedures
            plProgress.Message = Settings.GetResString("Loader_msg_Assembling_Procedures");
            plProgress.Step = 7;
            Settings.LogInfoRes("Log__AssemblingProcedures");
            FillPairColl(typeof(CNSMPairProcedure),
                m_icnsopaircolProcedures, cnmsdbAl.Procedures, cnmsdbB.Procedures, false);

            plProgress.Index += nStep2;
            plProgress.Refresh();
            //Views
            plProgress.Message = Settings.GetResString("Loader_msg_Assembling_Views");
            plProgress.Step = 8;
            Settings.LogInfoRes("Log__AssemblingViews");
            FillPairColl(typeof(CNSMPairView),
                m_icnsopaircolViews, cnmsdbAl.Views, cnmsdbB.Views, false);

            plProgress.Index += nStep2;
            plProgress.Refresh();
            //Triggers
            plProgress.Message = Settings.GetResString("Loader_msg_Assembling_Triggers");
            plProgress.Step = 11;
            Settings.LogInfoRes("Log__AssemblingTriggers");
            FillPairColl(typeof(CNSMPairTrigger),
                m_icnsopaircolTriggers, cnmsdbAl.Triggers, cnmsdbB.Triggers, false);

            //ServerUsers
            plProgress.Message = Settings.GetResString("Loader_msg_Assembling_Users");
            plProgress.Step = 2;
            Settings.LogInfoRes("Log__AssemblingUsers");
            // Users are paired with the generic CNSPairNode type rather than a MySQL-specific pair
            // class.
            FillPairColl(typeof(CNSPairNode),
                m_icnsopaircolServerUsers, cnmsdbAl.ServerUsers, cnmsdbB.ServerUsers, false);

            //EndProgress
            plProgress.Caption = string.Empty;
            // The caption is cleared so that only the completion message is left.
            plProgress.Message = Settings.GetResString("Loader_msg_Assembling_Completed");
            Settings.LogInfoRes("Log__AssemblingTree_Completed");
        }

        /// <summary>
        /// Lists tables, functions, procedures, views and triggers in that order, and the
        /// ServerUsers collection is not included. Before Fill has run, the entries added are null.
        /// </summary>
        public override ICNSItemsList GetItems()
        {
            ICNSItemsList iNSItemsList = new CNSItemsList();
            iNSItemsList.Add(this.Tables);
            iNSItemsList.Add(this.Functions);
            iNSItemsList.Add(this.Procedures);
            iNSItemsList.Add(this.Views);
            iNSItemsList.Add(this.Triggers);
            return iNSItemsList;
        }
    }
}
