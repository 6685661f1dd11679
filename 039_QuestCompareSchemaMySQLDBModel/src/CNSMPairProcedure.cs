/*
 * Pairs a stored procedure from each compared schema. It builds CREATE and DROP PROCEDURE scripts
 * and lays out the procedure's DDL followed by its permission pairs. Fill builds the child
 * permission pairs from both sides' Permissions collections. GetCompareStatus compares the two
 * procedure texts after removing each side's schema name. GetSyncMessages warns when the source
 * server version is below "5" or when a permission names a user missing from the source database's
 * server users.
 */
using System;
using System.Collections;
using System.Linq;
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.Schema.Common.PlInterfaces;
using Quest.Compare.Schema.Common.Pl;




namespace Quest.Compare.Schema.MySQL.DBModel
{
    /// <summary>
    /// Description of CNSMPairProcedure.
    /// </summary>
    public class CNSMPairProcedure: CNSMPairSchemaNode
    {
        #region Scripts

        /// <summary>
        /// Text is prefixed with "CREATE ", so it must hold the definition without that keyword.
        /// </summary>
        public override string ScriptCreate(IScriptBuilder scriptBuilder)
        {
            scriptBuilder.InitBuilder();

            var targetNode = (CNSMProcedure) GetTarget(scriptBuilder.Direction);

            if (targetNode == null)
                return string.Empty;

            var scriptsToReplace = targetNode.Text;

            // Outside alter mode, ReplaceScript is called on the target text with the target
            // database name followed by the source database name. The backtick is removed from the
            // quote list first.
            if (scriptBuilder.GenerationMode != ScriptGenerationMode.scgmAlter)
            {
                // Get names
                var dbNameSource = ((INamedObject)Parent.GetSource(scriptBuilder.Direction)).Name;

                // Get names
                var dbNameTarget = ((INamedObject)Parent.GetTarget(scriptBuilder.Direction)).Name;

                var sm = new CNSMScriptMachine(RootManager);
                var quotes = sm.GetQuotasList();
                var n1 = quotes.IndexOf('`');
                if (n1 >= 0)
                    quotes.RemoveAt(n1);

                // replace database names..
                scriptsToReplace = sm.ReplaceScript(scriptsToReplace, dbNameTarget, dbNameSource, quotes);
            }

            scriptBuilder.BlockAppend("CREATE " + scriptsToReplace);
            scriptBuilder.BlockAppend(Settings.s_sBlockEnd);
            // While the permission scripts are appended, the builder runs in scbtName mode. It is
            // set back to scbtAll before BuiltScript is read.
            scriptBuilder.BuildMode = ScriptBuildMode.scbtName;

            if (scriptBuilder.GenerationMode != ScriptGenerationMode.scgmAlter)
            {
                // Permission grants are added only outside alter mode.
                foreach (CNSPairNode permission in Permissions)
                {
                    permission.ScriptCreate(scriptBuilder);
                }
            }

            scriptBuilder.BuildMode = ScriptBuildMode.scbtAll;
            return scriptBuilder.BuiltScript;
        }

        /// <summary>
        /// Does nothing when Docs is null. Otherwise all layout happens between BeginUpdate and
        /// EndUpdate: first the procedure block marked FirstBlock, then a region end, then the
        /// permissions if there are any.
        /// </summary>
        public override void ScriptsDDL(ICNSComparedDocs Docs)
        {
            if (Docs == null)
                return;

            Docs.BeginUpdate();

            ICNSOffsetBlock_States states = ICNSOffsetBlock_States.FirstBlock | ICNSOffsetBlock_States.Apply_Margin_Function;

            ScriptsDDL(Docs, states);

            this.BlockEndRegion(Docs);

            if (Permissions.Count > 0)
            {
                // Only the first permission block gets m_external; later blocks get just
                // Apply_Margin_Function. CollapseRegion is added to every permission block when
                // the AddPermission setting is on.
                states = ICNSOffsetBlock_States.m_external | ICNSOffsetBlock_States.Apply_Margin_Function;
                if (RootManager.PlSettings.GetBoolean(PlOptionIdx.AddPermission))
                {
                    states |= ICNSOffsetBlock_States.CollapseRegion;
                }

                foreach (CNSPairNode pair in Permissions)
                {
                    pair.ScriptsDDL(Docs, states);
                    states = ICNSOffsetBlock_States.Apply_Margin_Function;

                    if (RootManager.PlSettings.GetBoolean(PlOptionIdx.AddPermission))
                    {
                        states |= ICNSOffsetBlock_States.CollapseRegion;
                    }
                }
                // The permission blocks get their own region end after the procedure's region end.
                this.BlockEndRegion(Docs);
            }

            Docs.EndUpdate();
        }

        public override string ScriptDrop(IScriptBuilder scriptBuilder)
        {
            scriptBuilder.InitBuilder();

             var srcNode = (CNSMProcedure)GetSource(scriptBuilder.Direction);

            if (srcNode == null)
                return string.Empty;


            var strDBName = Parent.GetSource(scriptBuilder.Direction).NameQuoted;

            // The database name comes from the source for the current Direction, and the procedure
            // is named by its quoted name.
            scriptBuilder.BlockAppend(string.Format("DROP PROCEDURE {0}.{1}", strDBName,
                                                      srcNode.NameQuoted));


            scriptBuilder.BlockAppend(Settings.s_sBlockEnd);

            return scriptBuilder.BuiltScript;
        }


        #endregion

        #region Properties

        #region Query

        public override SQLObject ItemType
        {
            get { return SQLObject.dbRoutine; }
        }



        #endregion

        #endregion


        #region Methods.

        /// <summary>
        /// Permissions are listed as child items only when the AddPermission setting is off.
        /// </summary>
        public override ICNSItemsList GetItems()
        {
            ICNSItemsList items = new CNSItemsList();

            ICNSPlSettings settings = RootManager.PlSettings;
            if (settings.GetBoolean(PlOptionIdx.AddPermission) == false)
                items.Add(Permissions);
            return items;
        }

        /// <summary>
        /// A missing side passes a null collection, so FillPairColl gets one-sided permission lists
        /// for procedures that exist only on one side.
        /// </summary>
        public override void Fill()
        {
            var srcProc = (CNSMProcedure)Source;
            var trgProc = (CNSMProcedure)Target;

            FillPairColl(typeof(CNSMPairPermission), Permissions,
                          srcProc == null ? null : srcProc.Permissions,
                          trgProc == null ? null : trgProc.Permissions, false);
        }

        /// <summary>
        /// The result is cached like other pairs: a missing Source gives csAddRightOnly and a
        /// missing Target gives csAddLeftOnly.
        /// </summary>
        public override CompareStatus GetCompareStatus()
        {
            if (m_CompareStatus != CompareStatus.csUncknown)
                return m_CompareStatus;

            if (Source == null)
                return m_CompareStatus = CompareStatus.csAddRightOnly;

            if (Target == null)
                return m_CompareStatus = CompareStatus.csAddLeftOnly;

            var prSrc = (CNSMProcedure)Source;
            var prTrt = (CNSMProcedure)Target;

            var sm = new CNSMScriptMachine(RootManager);
            var quotes = sm.GetQuotasList();
            var n1 = quotes.IndexOf('`');
            if (n1 >= 0)
                quotes.RemoveAt(n1);

            // Each text has its own schema's name replaced by a space before IsTexstsEqual
            // compares them. This lets two procedures that differ only in that schema name compare
            // as equal.
            var strSrcProc = sm.ReplaceScript(prSrc.Text, ((INamedObject)prSrc.ParentSchema).Name,  " ", quotes);

            var strTrgProc = sm.ReplaceScript(prTrt.Text, ((INamedObject)prTrt.ParentSchema).Name, " ", quotes);

            if (!sm.IsTexstsEqual(strSrcProc, strTrgProc))
                return m_CompareStatus = CompareStatus.csUnequal;

            return m_CompareStatus = CompareStatus.csEqual;
        }

        public override ArrayList GetSyncMessages(bool Direction)
        {
            var syncMessages = new ArrayList();

            var source = (CNSMProcedure)GetSource(Direction);
            var target = (CNSMProcedure)GetTarget(Direction);

            //-5.0.0-
            if (target != null)
            {
                // CompareTo compares the version as a string, so "4.1.22" sorts before "5" and
                // triggers the message, while "5.0.1" does not.
                if (GetSourceServerVersion(Direction).CompareTo("5") < 0)
                {
                    syncMessages.Add(new CNSMSyncMessage(MySyncMsgId.cnsmsgidUnsupportedProcedure, target.NameQuoted));
                }

            }

            if (target != null)
            {
                // Any exception in this block is swallowed. Messages added before the exception
                // are still returned.
                try
                {
                    var loginsArray = new ArrayList();

                    foreach (ICNSPairNode permission in Permissions)
                    {
                        var targetPermission = (CNSMPermission)permission.GetTarget(Direction);

                        if (targetPermission == null)
                            continue;

                        var dblist = (ICNSCollection)((CNSMDatabase)Parent.GetSource(Direction)).ServerUsers;
                        if (dblist.ContainsKey(targetPermission.User.Name))
                            continue;

                        // loginsArray ensures each missing user is reported once, even when the
                        // user has several permissions.
                        if (loginsArray.Contains(targetPermission.User.Name))
                            continue;

                        syncMessages.Add(new CNSMSyncMessage(MySyncMsgId.cnsmsgidInvalidPermissionsObjectUser,
                                                             Settings.GetResString("SQLObject_" + ((CNSNamedCollection.Element)target).ItemType).ToLower(), target.NameQuoted,
                                                             targetPermission.User.NameQuoted));
                        loginsArray.Add(targetPermission.User.Name);
                    }

                }
                catch
                {
                }
            }

            return syncMessages;
        }

        #endregion
    }
}
