/*
 * Specializes CNSInstance for MySQL. The constructor passes the host control and the
 * CNSMRootManager type to the base. GetInstance and LinkParameters hide the base members and
 * return the narrower CNSMInstance and Parameters types by casting.
 */
using System;
using System.Security.Principal;
using System.Windows.Forms;
using Quest.Compare.Schema.Common.Pl;
using Quest.Compare.General.Sys;
using DevExpress.XtraEditors;

using Quest.Compare.General.SysInterfaces;
using Quest.Compare.Schema.MySQL.DBModel;
using Quest.Compare.General.UI;
using System.Xml.Serialization;
using DevExpress.XtraBars;

namespace Quest.Compare.Schema.MySQL.UI
{
    public class CNSMInstance : CNSInstance, IDisposable
    {
        #region " Constructor "
        public CNSMInstance(Control cntl)
            : base(cntl, typeof(Quest.Compare.Schema.MySQL.DBModel.CNSMRootManager))
        {
        }
        #endregion


        #region " GetInstance "
        public static new CNSMInstance GetInstance(Control cntl)
        {
            // Throws InvalidCastException when the base returns some other CNSInstance subtype; a
            // null result stays null.
            return (CNSMInstance)CNSInstance.GetInstance(cntl);
        }
        #endregion

        public new Parameters LinkParameters
        {
            get
            {
                // The cast fails at run time if the base holds link parameters of another type.
                return (Parameters)base.LinkParameters;
            }

            set
            {
                base.LinkParameters = value;
            }
        }
    }
}
