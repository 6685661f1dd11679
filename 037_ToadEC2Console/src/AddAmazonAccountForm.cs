/*
 * Shows a modal dialog that collects an account name, access key and secret key, and closes with
 * OK only after all three pass its checks. The three public properties read and write the text
 * boxes directly, so a caller reads them after ShowDialog returns OK. The three-argument
 * constructor fills the boxes for editing and remembers the starting name, so keeping that name is
 * not treated as a clash.
 */
using System;
using System.Linq;
using TelroRia.ModelExtensions;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Util;

namespace Toad.EC2.Console
{
   public partial class AddAmazonAccountForm : BaseForm
   {
      public AddAmazonAccountForm()
      {
         InitializeComponent();
      }

      /// <summary>
      /// Chains to the parameterless constructor first, because the property setters write into
      /// text boxes that exist only after InitializeComponent. The caption set afterwards replaces
      /// the one applied from resources.
      /// </summary>
      public AddAmazonAccountForm(String name, String accessKey, String secretKey) : this()
      {
         AccountName = name;
         AccessKey = accessKey;
         SecretKey = secretKey;
         originalName = name;
         this.Text = "Edit Credentials";
      }

      /// <summary>
      /// Null when adding. When editing, it holds the name the dialog opened with, which lets
      /// btnOK_Click accept that name unchanged.
      /// </summary>
      private String originalName;

      public String AccountName
      {
         get { return txtAccountName.Text; }
         set { txtAccountName.Text = value; }
      }

      public String AccessKey
      {
         get { return txtAccessKey.Text; }
         set { txtAccessKey.Text = value; }
      }

      public String SecretKey
      {
         get { return txtSecretKey.Text; }
         set { txtSecretKey.Text = value; }
      }

      /// <summary>
      /// The checks run in order: all three fields non-empty, the name not already taken, then
      /// ValidateAccount. The first failure shows a message and leaves the dialog open. A field
      /// holding only spaces passes the first check.
      /// </summary>
      private void btnOK_Click(object sender, EventArgs e)
      {
         if (!(String.IsNullOrEmpty(AccountName) || String.IsNullOrEmpty(AccessKey) || String.IsNullOrEmpty(SecretKey)))
         {
            AmazonAccount acct = new AmazonAccount(AccountName, AccessKey, SecretKey);
            // The name match is exact and case-sensitive, against every stored account other than the one being edited.
            if (acct.AccountName == originalName || !AmazonAccount.GetAllAccounts().Where(o => o.AccountName == acct.AccountName).Any())
            {
               if (acct.ValidateAccount())
               {
                  this.DialogResult = System.Windows.Forms.DialogResult.OK;
               }
               else
               {
                  ConfirmationForm.Show(Global.GetString(typeof(AddAmazonAccountForm), "Those credentials do not appear to be valid."), new ConfParam[] { new ConfButtons(ConfirmationButtons.OK), new ConfCaption(Global.GetString(typeof(AddAmazonAccountForm), "Invalid Account details.")), new ConfIcon(System.Windows.Forms.MessageBoxIcon.Exclamation) });
               }
            }
            else
            {
               String msg = Global.GetString(typeof(AddAmazonAccountForm), "There is already Amazon Credentials with the name {0}.", acct.AccountName);
               ConfirmationForm.Show(msg, new ConfParam[] { new ConfButtons(ConfirmationButtons.OK), new ConfCaption(Global.GetString(typeof(AddAmazonAccountForm), "Duplicate name.")), new ConfIcon(System.Windows.Forms.MessageBoxIcon.Exclamation) });
            }
         }
         else
         {
            ConfirmationForm.Show(Global.GetString(typeof(AddAmazonAccountForm), "All fields must contain a value."), new ConfParam[] { new ConfButtons(ConfirmationButtons.OK), new ConfCaption(Global.GetString(typeof(AddAmazonAccountForm), "Missing Value.")), new ConfIcon(System.Windows.Forms.MessageBoxIcon.Exclamation) });
         }
      }

      private void btnCancel_Click(object sender, EventArgs e)
      {
         this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      }
   }
}
