/*
 * Models one role, user or application role as a name and type carrying an image, a read-only flag
 * and a list of Permission entries. The two queries scan that list and stop at the first entry
 * that is set or that differs from its initial values. CompareTo orders objects by Name, so sorted
 * lists come out alphabetical.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils
{
    public class PermissionObject : IComparable
    {
        #region "fields"

        private PermissionObjectTypes m_Type;
        private string m_Name;
        private Image m_Image;
        private bool m_ReadOnlyPermissions = false;
        /// <summary>
        /// Starts empty; the Permissions setter replaces it with the caller's list reference.
        /// </summary>
        private List<Permission> m_Permissions = new List<Permission>();

        #endregion

        #region "properties"

        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }
        public PermissionObjectTypes PermissionType
        {
            get
            {
                return m_Type;
            }
        }
        public bool ReadOnly
        {
            get
            {
                return m_ReadOnlyPermissions;
            }
            set
            {
                m_ReadOnlyPermissions = value;
            }
        }
        public string StringType
        {
            get
            {
                // Maps the type to a localized label; any other type value yields null.
                if (m_Type == PermissionObjectTypes.Role) return Resources.ProjectStrings.FieldNameRole;
                else if (m_Type == PermissionObjectTypes.User) return Resources.ProjectStrings.FieldNameUser;
                else if (m_Type == PermissionObjectTypes.ApplicationRole) return Resources.ProjectStrings.FieldNameApplicationRole;
                else return null;
            }
        }
        public List<Permission> Permissions
        {
            get
            {
                return m_Permissions;
            }
            set
            {
                m_Permissions = value;
            }
        }
        public System.Drawing.Image Image
        {
            get
            {
                return m_Image;
            }
            set
            {
                m_Image = value;
            }
        }

        #endregion

        #region "methods"

        public PermissionObject(string Name, PermissionObjectTypes Type)
        {
            m_Name = Name;
            m_Type = Type;
            m_Permissions.Clear();
        }

        /// <summary>
        /// True as soon as one entry has Allow or Deny set; false for an empty list.
        /// </summary>
        public bool IsAnyPermissionSet()
        {
            foreach (Permission perm in Permissions) if (perm.IsAnyPermissionSet()) return true;
            return false;
        }
        /// <summary>
        /// True when any entry differs from its initial values; false for an empty list.
        /// </summary>
        public bool IsAnyPermissionWasChanged()
        {
            foreach (Permission perm in Permissions) if (perm.IsPermissionWasChanged()) return true;
            return false;
        }
        /// <summary>
        /// Uses string.CompareTo, which is culture-sensitive; obj must be a PermissionObject for
        /// the Name lookup to succeed.
        /// </summary>
        public int CompareTo(object obj)
        {
            return this.Name.CompareTo((obj as PermissionObject).Name);
        }

        #endregion
    }
}
