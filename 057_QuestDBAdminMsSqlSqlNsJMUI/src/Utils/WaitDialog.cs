/*
 * Shows and hides a DevExpress wait form whose captions come from resource strings. The only form
 * reference is kept in a static field.
 */
using System.Windows.Forms;
using DevExpress.Utils;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils
{
    /// <summary>
    /// Contain opertion with wait dialog.
    /// </summary>
    public class WaitDialog
    {
        #region Constructors

        public WaitDialog()
        {

        }

        #endregion

        #region Properties

        private static WaitDialogForm wdf;
        
        #endregion

        #region Methods

        public static void ShowWaitDialog()
        {
            // Each call creates a new form and replaces the stored reference. HideWaitDialog then
            // acts only on the form from the latest call.
            wdf = new WaitDialogForm(PL.Settings.Resource.Utils.GetResString("msgPleaseWait"), PL.Settings.Resource.Utils.GetResString("msgLoadingData"));
           
        }

        public static void HideWaitDialog()
        {
            // Calling this before any ShowWaitDialog call does nothing, because the field is still
            // null.
            if (wdf != null)
            {
                wdf.Hide();
            }
        }

        #endregion
    }
}
