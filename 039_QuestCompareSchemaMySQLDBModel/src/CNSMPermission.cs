/*
 * Records one grant as a set of MySQL privileges stored as bit flags in a single int. The grantee
 * is kept as a node index resolved through GetNode and SetNode. AddPermissions parses a
 * comma-separated privilege list into those bits, and HasPermission tests them. GetPermissionsList
 * turns the bits back into readable text, adding a column suffix for column-level grants. The
 * static GetColumnsPermissionsList groups the permissions of many columns by permission name and
 * privilege.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.Schema.Common.PlInterfaces;
using Quest.Compare.Schema.Common.Pl;

namespace Quest.Compare.Schema.MySQL.DBModel
{
	/// <summary>
	/// Description of CNSMPermission.
	/// </summary>
	public class CNSMPermission : CNSMNode
	{
        #region Members

        private int m_nUserIdx = -1;
        private int m_nPermissions;

        #endregion


        #region Properties

        #region Common

        /// <summary>
        /// The level depends on the parent: 2 for a column, 0 for a database and 1 for anything
        /// else.
        /// </summary>
        public override int Level
        {
            get
            {
                if (Parent is CNSMColumn)
                    return 2;
                if (Parent is CNSMDatabase)
                    return 0;

                return 1;
            }
        }

        #endregion


        public CNSMUser User
        {
            get
            {
                return (CNSMUser) GetNode(m_nUserIdx);
            }

            set
            {
                m_nUserIdx = SetNode(value);
            }
        }

        public int PermissionsInd
        {
            get
            {
                return m_nPermissions;
            }
        }

        #endregion


        #region Methods

       public void AddPermission(MySQLPermissionType PrivilegeType)
        {
            // The flags are OR-ed in, so adding the same privilege twice changes nothing.
            m_nPermissions |= (int)PrivilegeType;
        }

        public void AddPermissions(string PermissionsList)
        {
            if (PermissionsList == null || PermissionsList == string.Empty)
                return;

            // Each run of characters between commas is one token. Tokens are not trimmed and must
            // match a case label exactly, so " Insert" or "select" is ignored, as is any unlisted
            // name.
            var matches = Regex.Matches(PermissionsList, @"[^,]+", RegexOptions.Compiled);

            foreach(Match match in matches)
                switch (match.Value)
                {
                    case "Select":
                        AddPermission(MySQLPermissionType.SELECT);
                        break;
                    case "Insert":
                        AddPermission(MySQLPermissionType.INSERT);
                        break;
                    case "Update":
                        AddPermission(MySQLPermissionType.UPDATE);
                        break;
                    case "Delete":
                        AddPermission(MySQLPermissionType.DELETE);
                        break;
                    case "Create":
                        AddPermission(MySQLPermissionType.CREATE);
                        break;
                    case "Drop":
                        AddPermission(MySQLPermissionType.DROP);
                        break;
                    case "Grant":
                        AddPermission(MySQLPermissionType.GRANT_OPTION);
                        break;
                    case "References":
                        AddPermission(MySQLPermissionType.REFERENCES);
                        break;
                    case "Index":
                        AddPermission(MySQLPermissionType.INDEX);
                        break;
                    case "Alter":
                        AddPermission(MySQLPermissionType.ALTER);
                        break;
                    case "Execute":
                        AddPermission(MySQLPermissionType.EXECUTE);
                        break;
                    case "Alter Routine":
                        AddPermission(MySQLPermissionType.ALTER_ROUTINE);
                        break;
                }
        }

       public bool HasPermission(MySQLPermissionType PrivilegeType)
       {
           // PRIVILEGE_UNKNOWN counts as held only when no bits are set. For any other type, every
           // bit of that type must be set.
           if (PrivilegeType == MySQLPermissionType.PRIVILEGE_UNKNOWN) 
               return m_nPermissions == 0;
           return (m_nPermissions & (int)PrivilegeType) == (int)PrivilegeType;
       }

        public string GetPermissionsList()
        {
            var strResult = string.Empty;

            if (m_nPermissions == 0)
                return strResult;
            
            const string delimiter = ", ";
            
            var colDelimiter = delimiter;
            // For a column-level grant, each privilege is followed by "(column), " instead of ",
            // ".
            if (Level == (int)SQLLevel.slLevelColumn)
                colDelimiter = "(" + Parent.NameQuoted + "), ";

            // Bits 2^0 through 2^26 are checked in order, so privileges are listed in ascending
            // bit order.
            for (var i = 0; i < 27; i++)
            {
                var m = Convert.ToInt32(Math.Pow(2, i));

                if (HasPermission((MySQLPermissionType)m))
                    strResult += ((MySQLPermissionType)m).ToString().Replace('_', ' ') + colDelimiter;
            }

            // TrimEnd removes trailing commas and spaces. For example, "SELECT, INSERT, " becomes
            // "SELECT, INSERT", and at column level "SELECT(c), " becomes "SELECT(c)".
            return strResult.TrimEnd(delimiter.ToCharArray());
        }

        /// <summary>
        /// The result maps each permission Name to a SortedList keyed by privilege type. Each value
        /// is an ArrayList of the columns that hold that privilege. Every one of the 27 bit values
        /// gets an entry, even when its list is empty.
        /// </summary>
        public static SortedList GetColumnsPermissionsList(ICNSTreeCollection Columns)
        {
            if (Columns == null || Columns.Count == 0)
                return new SortedList();

            var perms = new SortedList();

            for (var i = 0; i < Columns.Count; i++)
            {
                var column = (CNSMNode)Columns[i];
                for (var j = 0; j < column.Permissions.Count; j++)
                {
                    var perm = (CNSMPermission)column.Permissions[j];

                    if (!perms.ContainsKey(perm.Name))
                        perms.Add(perm.Name, new SortedList());

                    for (var k = 0; k < 27; k++)
                    {
                        var m = Convert.ToInt32(Math.Pow(2, k));

                        if (!((SortedList)perms[perm.Name]).ContainsKey((MySQLPermissionType)m))
                            ((SortedList)perms[perm.Name]).Add(((MySQLPermissionType)m), new ArrayList());

                        if (perm.HasPermission((MySQLPermissionType)m))
                            ((ArrayList)((SortedList)perms[perm.Name])[(MySQLPermissionType)m]).Add(column);
                    }
                }

            }

            return perms;
        }


        #endregion


        /// <summary>
        /// Reports this node as a permission.
        /// </summary>
        public override SQLObject ItemType
		{
			get { return SQLObject.dbPermission; }
		}
	}
}
