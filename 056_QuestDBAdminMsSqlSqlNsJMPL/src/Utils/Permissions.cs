/*
 * Models permission state in two families. Permission and PermissionWithGrant hold Allow, Deny and
 * WithGrant flags whose setters keep them consistent, plus initial copies. Changes are detected by
 * comparing current values against those copies and undone by ResetToOriginal. PrincipalPermission
 * keeps a baseline in its Old fields, raises change and activity events from its setters, and
 * classifies the net change in CheckChanges. Principal builds a fixed set of PrincipalPermission
 * entries for a schema or synonym, listens to their events and tracks whether it is changed and
 * active.
 */
using System;
using System.Drawing;
using System.Collections;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils
{
    #region -------------------  PRINCIPALS LIST FOR PERMISSIONS  --------------------

    /// <summary>
    /// One named permission whose Allow and Deny setters keep the two flags mutually exclusive,
    /// alongside the values it was loaded with.
    /// </summary>
    public class Permission
    {
        protected bool m_Allow = false;
        protected bool m_Deny = false;
        /// <summary>
        /// Baseline for IsPermissionWasChanged and ResetToOriginal; only InitialAllow and
        /// InitialDeny write it.
        /// </summary>
        bool m_InitialAllow = false;
        bool m_InitialDeny = false;

        private string m_Name = string.Empty;

        #region "methods"

        public Permission(string Name)
        {
            m_Name = Name;
        }
        /// <summary>
        /// Clears both flags but not the baseline, so a permission that was initially allowed or
        /// denied reports a change after Revoke.
        /// </summary>
        public virtual void Revoke()
        {
            m_Allow = m_Deny = false;
        }

        #endregion

        #region "methods"

        public virtual bool IsAnyPermissionSet()
        {
            return m_Allow || m_Deny;
        }
        public virtual bool IsPermissionWasChanged()
        {
            // Example: loaded with InitialAllow true, then Deny set true clears Allow, so both
            // flags differ from the baseline and this returns true.
            if (m_InitialAllow != m_Allow || m_InitialDeny != m_Deny) return true;
            return false;
        }
        public virtual void ResetToOriginal()
        {
            m_Allow = m_InitialAllow;
            m_Deny = m_InitialDeny;
        }

        #endregion

        #region "properties"

        public string Name { get { return m_Name; } }
        public virtual bool Allow
        {
            get
            {
                return m_Allow;
            }
            set
            {
                m_Allow = value;
                // Setting Allow true clears Deny; setting it false leaves Deny as it was.
                if (m_Allow) m_Deny = false;
            }
        }
        public virtual bool Deny
        {
            get
            {
                return m_Deny;
            }
            set
            {
                m_Deny = value;
                if (m_Deny) m_Allow = false;
            }
        }
        /// <summary>
        /// Sets baseline and current together, so loading a value is not counted as a change. These
        /// bypass the Allow and Deny setters, so no mutual clearing happens here.
        /// </summary>
        public bool InitialAllow { set { m_InitialAllow = m_Allow = value; } }
        public bool InitialDeny { set { m_InitialDeny = m_Deny = value; } }

        #endregion
    }

    /// <summary>
    /// Adds a WithGrant flag that can only be true together with Allow. Clearing Allow or setting
    /// Deny clears it, and setting it forces Allow on and Deny off. It also carries a permission
    /// type string and a grantor.
    /// </summary>
    public class PermissionWithGrant : Permission
    {
        bool m_WithGrant = false;
        bool m_InitialWithGrant = false;

        private string type;
        /// <summary>
        /// Grantor is "dbo" until the Grantor setter changes it.
        /// </summary>
        private string grantor = "dbo";

        public PermissionWithGrant(string Name, string PermissionType)
            : base(Name)
        {
            type = PermissionType;
        }

        public override bool Allow
        {
            get
            {
                return base.Allow;
            }
            set
            {
                base.Allow = value;
                // base.Allow runs first, so setting true has already cleared Deny; only false
                // needs to drop WithGrant.
                if (!value) m_WithGrant = false;
            }
        }
        public override bool Deny
        {
            get
            {
                return base.Deny;
            }
            set
            {
                base.Deny = value;
                // Deny true has cleared Allow in the base setter, and WithGrant cannot outlive
                // Allow.
                if (value) m_WithGrant = false;
            }
        }
        public bool WithGrant
        {
            get
            {
                return m_WithGrant;
            }
            set
            {
                m_WithGrant = value;
                if (value)
                {
                    // Writes the fields directly instead of going through the overridden setters;
                    // the end state is WithGrant and Allow true with Deny false.
                    m_Deny = false;
                    m_Allow = true;
                }
            }
        }
        /// <summary>
        /// Like InitialAllow, writes baseline and current together.
        /// </summary>
        public bool InitialWithGrant { get { return m_InitialWithGrant; } set { m_InitialWithGrant = m_WithGrant = value; } }
        public string Type { get { return type; } }
        public string Grantor { get { return grantor; } set { grantor = value; } }
        public override bool IsPermissionWasChanged()
        {
            return base.IsPermissionWasChanged() || m_InitialWithGrant != m_WithGrant;
        }
        /// <summary>
        /// Extends the base reset and revoke to the WithGrant flag, keeping it in step with Allow.
        /// </summary>
        public override void Revoke()
        {
            base.Revoke();
            m_WithGrant = false;
        }
        public override void ResetToOriginal()
        {
            base.ResetToOriginal();
            m_WithGrant = m_InitialWithGrant;
        }
    }

    #endregion

    #region ---------------------   PRINCIPAL MANAGER  -----------------------

    /// <summary>
    /// One principal listed against a schema or synonym, together with its fixed set of
    /// PrincipalPermission entries. It learns about edits only through the events of those entries,
    /// which loadPermissions subscribes to.
    /// </summary>
    public class Principal
    {
        private string m_Name;
        private string m_Type;
        private ArrayList m_Permissions;	//contains PrincipalPermission objects
        private bool m_IsActive = false;
        /// <summary>
        /// Moved by activity events, up on each true and down on each false; IsActive turns false
        /// only when it comes back to zero.
        /// </summary>
        private int m_ActivePermissions = 0;
        private Image m_Image;
        private PrincipalTypes m_PType;
        /// <summary>
        /// Set by any PermissionChanged event and never cleared in this class.
        /// </summary>
        private bool m_Changed = false;
        private PrincipalObjects princObject;

        public bool Changed { get { return m_Changed; } }
        public PrincipalTypes Type { get { return m_PType; } }
        public Image Image { get { return m_Image; } set { m_Image = value; } }
        public bool IsActive
        {
            get
            {
                return m_IsActive;
            }
        }
        public ArrayList Permissions
        {
            get
            {
                return m_Permissions;
            }
        }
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
        public string TypeName
        {
            get
            {
                return m_Type;
            }
            set
            {
                // Maps the one-letter code to a localized label and a PrincipalTypes value. Any
                // other code leaves both untouched, so a new instance keeps a null label and the
                // enum default.
                switch (value)
                {
                    case "S":
                        m_Type = getResString("Principals_Types_User");
                        m_PType = PrincipalTypes.User;
                        break;

                    case "R":
                        m_Type = getResString("Principals_Types_DB_Role");
                        m_PType = PrincipalTypes.DBRole;
                        break;

                    case "A":
                        m_Type = getResString("Principals_Types_AppRole");
                        m_PType = PrincipalTypes.ApplicationRole;
                        break;
                }
            }
        }
        public Principal(string Name, string Type, PrincipalObjects principalObject)
        {
            m_Name = Name;
            // Goes through the TypeName setter so the code is translated.
            this.TypeName = Type;
            m_Permissions = new ArrayList();

            princObject = principalObject;
            // Runs after princObject is assigned, since the permission set depends on it.
            loadPermissions();

        }

        private void loadPermissions()
        {
            m_Permissions.Clear();

            // Schema gets ten entries and Synonym eight, all starting in PermissionStates.None;
            // SchemaOwner and any other value get none.
            switch (princObject)
            {
                case PrincipalObjects.Schema:
                    m_Permissions.Add(new PrincipalPermission(getResString("Permissions_Alter"), PermissionStates.None));
                    m_Permissions.Add(new PrincipalPermission(getResString("Permissions_Control"), PermissionStates.None));
                    m_Permissions.Add(new PrincipalPermission(getResString("Permissions_Delete"), PermissionStates.None));
                    m_Permissions.Add(new PrincipalPermission(getResString("Permissions_Execute"), PermissionStates.None));
                    m_Permissions.Add(new PrincipalPermission(getResString("Permissions_Insert"), PermissionStates.None));
                    m_Permissions.Add(new PrincipalPermission(getResString("Permissions_References"), PermissionStates.None));
                    m_Permissions.Add(new PrincipalPermission(getResString("Permissions_Select"), PermissionStates.None));
                    m_Permissions.Add(new PrincipalPermission(getResString("Permissions_TakeOwnership"), PermissionStates.None));
                    m_Permissions.Add(new PrincipalPermission(getResString("Permissions_Update"), PermissionStates.None));
                    m_Permissions.Add(new PrincipalPermission(getResString("Permissions_ViewDefinition"), PermissionStates.None));
                    break;

                case PrincipalObjects.SchemaOwner:
                    break;

                case PrincipalObjects.Synonym:
                    m_Permissions.Add(new PrincipalPermission(getResString("Permissions_Control"), PermissionStates.None));
                    m_Permissions.Add(new PrincipalPermission(getResString("Permissions_Delete"), PermissionStates.None));
                    m_Permissions.Add(new PrincipalPermission(getResString("Permissions_Execute"), PermissionStates.None));
                    m_Permissions.Add(new PrincipalPermission(getResString("Permissions_Insert"), PermissionStates.None));
                    m_Permissions.Add(new PrincipalPermission(getResString("Permissions_Select"), PermissionStates.None));
                    m_Permissions.Add(new PrincipalPermission(getResString("Permissions_TakeOwnership"), PermissionStates.None));
                    m_Permissions.Add(new PrincipalPermission(getResString("Permissions_Update"), PermissionStates.None));
                    m_Permissions.Add(new PrincipalPermission(getResString("Permissions_ViewDefinition"), PermissionStates.None));                   
                    break;
            }

            // The two-argument PrincipalPermission constructor marks its values as saved, so every
            // later setter call on these entries raises PermissionChanged and reaches
            // Principal_PermissionChanged.
            for (int i = 0; i < m_Permissions.Count; i++)
            {
                ((PrincipalPermission)m_Permissions[i]).PermissionActivityChanged += new PrincipalPermission.PermissionActivityChangedEventHandler(Principal_PermissionActivityChanged);
                ((PrincipalPermission)m_Permissions[i]).PermissionChanged += new PrincipalPermission.PermissionChangedEventHandler(Principal_PermissionChanged);
            }
        }

        private void Principal_PermissionChanged()
        {
            m_Changed = true;
        }

        private void Principal_PermissionActivityChanged(bool isActive)
        {
            // Example: from zero, Grant true on one entry and Deny true on another bring the count
            // to 2. A later Grant false brings it to 1, and IsActive stays true.
            if (isActive)
            {
                m_ActivePermissions++;
                m_IsActive = true;
            }
            else
            {
                m_ActivePermissions--;
                if (m_ActivePermissions == 0)
                {
                    m_IsActive = false;
                }
            }
        }
        private string getResString(string key)
        {
            return Settings.Resource.Utils.GetResString(key);
        }
        /// <summary>
        /// Adds another PermissionChanged handler for the entry at that index; an index outside the
        /// list throws. The handler only sets Changed, so extra subscriptions set the same flag.
        /// </summary>
        public void HandleEvent(int permissionNumber)
        {
            ((PrincipalPermission)m_Permissions[permissionNumber]).PermissionChanged += new PrincipalPermission.PermissionChangedEventHandler(Principal_PermissionChanged);
        }
        /// <summary>
        /// Recomputes activity from the entries' current flags rather than from the counter.
        /// </summary>
        public bool IsItActive()
        {
            foreach (PrincipalPermission pp in m_Permissions) if (pp.IsActive) return true;
            return false;
        }
    }

    #endregion

    #region ----------------------  PRINCIPAL PERMISSION  -------------------------

    /// <summary>
    /// Tracks Grant, WithGrant and Deny for one permission against a baseline in the Old fields.
    /// Its setters raise events, and CheckChanges derives a ChangeType from the difference.
    /// </summary>
    public class PrincipalPermission
    {
        private bool m_OldGrant = false;
        private bool m_OldWithGrant = false;
        private bool m_OldDeny = false;
        private bool m_Grant;
        private bool m_WithGrant;
        private bool m_Deny;
        private string m_Name;
        /// <summary>
        /// A setter records its value as baseline, instead of raising PermissionChanged, only while
        /// its own saved flag, grant_saved and with_saved are all false.
        /// </summary>
        private bool grant_saved = false;
        private bool with_saved = false;
        private bool deny_saved = false;
        private bool m_Changed = false;
        private ChangeTypes m_ChangeType;

        public ChangeTypes ChangeType { get { return m_ChangeType; } }
        public bool Changed { get { return m_Changed; } }
        public bool IsActive { get { if (m_Grant || m_WithGrant || m_Deny) return true; else return false; } }
        public bool Grant
        {
            get
            {
                return m_Grant;
            }
            set
            {
                if (!grant_saved && !grant_saved && !with_saved)
                {
                    m_OldGrant = value;
                    grant_saved = true;
                }
                else
                {
                    this.OnPermissionChanged();
                }
                m_Grant = value;
                // Clearing Grant also clears WithGrant; setting it clears Deny. Activity is
                // reported on every set, whether or not the value changed.
                if (!value)
                {
                    m_WithGrant = false;
                    this.OnPermissionActivityChanged(false);
                }
                else
                {
                    m_Deny = false;
                    this.OnPermissionActivityChanged(true);
                }
            }
        }
        public bool WithGrant
        {
            get
            {
                return m_WithGrant;
            }
            set
            {
                if (!with_saved && !grant_saved && !with_saved)
                {
                    m_OldWithGrant = value;
                    with_saved = true;
                }
                else
                {
                    this.OnPermissionChanged();
                }
                m_WithGrant = value;
                // WithGrant true implies Grant, and activity is reported only when Grant flips on
                // here. Setting WithGrant false leaves Grant as it was.
                if (value)
                {
                    if (!m_Grant)
                    {
                        m_Grant = true;
                        this.OnPermissionActivityChanged(true);
                    }
                    m_Deny = false;
                }
            }
        }
        public bool Deny
        {
            get
            {
                return m_Deny;
            }
            set
            {
                if (!deny_saved && !grant_saved && !with_saved)
                {
                    m_OldDeny = value;
                    deny_saved = true;
                }
                else
                {
                    this.OnPermissionChanged();
                }
                m_Deny = value;
                // Deny true clears both grant flags and reports active; false reports inactive.
                if (value)
                {
                    m_Grant = false;
                    m_WithGrant = false;
                    this.OnPermissionActivityChanged(true);
                }
                else this.OnPermissionActivityChanged(false);
            }
        }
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

        public PrincipalPermission(string Name)
        {
            m_Name = Name;
            m_ChangeType = ChangeTypes.None;
            // All flags start false and unsaved, so the first assignments become the baseline.
            m_Changed = grant_saved = with_saved = deny_saved = m_Grant = m_WithGrant = m_Deny = false;
        }
        public PrincipalPermission(string Name, PermissionStates State)
        {
            m_Name = Name;
            m_ChangeType = ChangeTypes.None;
            m_Changed = false;
            // Baseline and current start equal, and WithGrant implies Grant, so a freshly built
            // entry has no difference for CheckChanges to find.
            switch (State)
            {
                case PermissionStates.None:
                    m_OldGrant = m_Grant = false;
                    m_OldDeny = m_Deny = false;
                    m_OldWithGrant = m_WithGrant = false;
                    break;
                case PermissionStates.Grant:
                    m_OldGrant = m_Grant = true;
                    m_OldWithGrant = m_WithGrant = false;
                    m_OldDeny = m_Deny = false;
                    break;
                case PermissionStates.WithGrant:
                    m_OldWithGrant = m_WithGrant = true;
                    m_OldGrant = m_Grant = true;
                    m_OldDeny = m_Deny = false;
                    break;
                case PermissionStates.Deny:
                    m_OldDeny = m_Deny = true;
                    m_OldWithGrant = m_WithGrant = false;
                    m_OldGrant = m_Grant = false;
                    break;
            }
            // Marks every flag as saved, so later assignments raise PermissionChanged.
            grant_saved = with_saved = deny_saved = true;
        }
        public void CheckChanges()
        {
            // Changed becomes true on any difference from the baseline and is cleared only by
            // Refresh.
            if (m_OldGrant != m_Grant || m_OldWithGrant != m_WithGrant || m_OldDeny != m_Deny) m_Changed = true;
            if (m_Changed)
            {
                // Tests run top to bottom and the first match wins. Baseline WithGrant with only
                // Grant now gives RevokeWithGrant. Baseline Grant with WithGrant now gives
                // WithGrant. Baseline WithGrant with nothing set gives RevokeAllWithGrant. If no
                // branch matches, ChangeType keeps its previous value.
                if (!m_Deny && !m_Grant && !m_WithGrant && !m_OldWithGrant) m_ChangeType = ChangeTypes.Revoke;
                else if (!m_Deny && !m_Grant && !m_WithGrant && m_OldWithGrant) m_ChangeType = ChangeTypes.RevokeAllWithGrant;
                else if (m_Deny && m_OldWithGrant) m_ChangeType = ChangeTypes.DenyWithGrant;
                else if (m_Deny && !m_OldWithGrant) m_ChangeType = ChangeTypes.Deny;
                else if (m_WithGrant && !m_OldWithGrant) m_ChangeType = ChangeTypes.WithGrant;
                else if (m_Grant && m_OldWithGrant && !m_WithGrant) m_ChangeType = ChangeTypes.RevokeWithGrant;
                else if (m_Grant && !m_OldWithGrant) m_ChangeType = ChangeTypes.Grant;
            }
            else m_ChangeType = ChangeTypes.None;
        }
        public void Refresh()
        {
            // Restores the baseline and clears Changed without raising events. ChangeType keeps
            // its value until the next CheckChanges.
            m_Grant = m_OldGrant;
            m_WithGrant = m_OldWithGrant;
            m_Deny = m_OldDeny;
            m_Changed = false;
            grant_saved = deny_saved = with_saved = true;
        }


        public delegate void PermissionChangedEventHandler();
        public event PermissionChangedEventHandler PermissionChanged;
        public delegate void PermissionActivityChangedEventHandler(bool isActive);
        public event PermissionActivityChangedEventHandler PermissionActivityChanged;

        private void OnPermissionChanged()
        {
            if (PermissionChanged != null)
                PermissionChanged();
        }
        /// <summary>
        /// Raised from the setters with true or false; Principal counts these calls to maintain its
        /// IsActive flag.
        /// </summary>
        private void OnPermissionActivityChanged(bool isActive)
        {
            if (PermissionActivityChanged != null)
                PermissionActivityChanged(isActive);
        }
    }
    #endregion

    /// <summary>
    /// Holds an owner and an object name as a value type; a default instance has both null.
    /// </summary>
    public struct DatabaseObject
    {
        private string name;
        private string owner;
        public string Owner
        {
            set
            {
                owner = value;
            }
            get
            {
                return owner;
            }
        }
        public string Name
        {
            set
            {
                name = value;
            }
            get
            {
                return name;
            }
        }
        public DatabaseObject(string Name, string Owner)
        {
            name = Name;
            owner = Owner;
        }
    }
}
