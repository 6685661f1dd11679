/*
 * Lists the stored Amazon accounts, lets the user add, edit or remove them, and loads the regions
 * of the chosen account into a drop-down. The caller reads SelectedAccount and SelectedRegion
 * after an OK result. Adding and editing both go through AddAmazonAccountForm, whose name and keys
 * are passed to AmazonAccount.AddNewAccount. Picking an account enables the edit and remove
 * buttons and reloads the regions, so any regions shown belong to the account last selected. When
 * the store holds no accounts, filling the list opens the add form straight away, even from the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelroRia.ModelExtensions;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Processing;
using Quest.Toad.Util;

namespace Toad.EC2.Console {
    /// <summary>
    /// This dialog provides a place to select AWS accounts and AWS regions.
    /// </summary>
    public partial class SelectCredentialsDialog : BaseForm {
        /// <summary>
        /// Constructor.
        /// </summary>
        public SelectCredentialsDialog() {
            InitializeComponent();
            // Edit and remove stay disabled until lstAccounts_SelectedIndexChanged sees an account
            // selected.
            btnRemoveCredential.Enabled = false;
            btnEdit.Enabled = false;
            FillAccountList();
        }

        /// <summary>
        /// Reloads the list from AmazonAccount.GetAllAccounts, discarding the current items and
        /// selection. If nothing is stored, AddCredential runs, so a user who cancels that form is
        /// left with an empty list.
        /// </summary>
        private void FillAccountList() {
            lstAccounts.Items.Clear();
            AmazonAccount[] accounts = AmazonAccount.GetAllAccounts().ToArray();
            if (accounts != null) {
                // BeginUpdate and EndUpdate batch the range add into one repaint. The finally
                // block makes EndUpdate run even if AddRange throws.
                lstAccounts.BeginUpdate();
                try {
                    lstAccounts.Items.AddRange(accounts);
                }
                finally {
                    lstAccounts.EndUpdate();
                }
            }
            if (lstAccounts.Items.Count == 0) {
                AddCredential();
            }
        }

        private void lstAccounts_SelectedIndexChanged(object sender, EventArgs e) {
            // The cast yields null when the selection is cleared, and in that case the buttons and
            // regions are left as they were.
            AmazonAccount account = lstAccounts.SelectedItem as AmazonAccount;
            if (account != null) {
                btnRemoveCredential.Enabled = true;
                btnEdit.Enabled = true;
                RefreshRegionList(account);
            }
        }

        private void RefreshRegionList(AmazonAccount acct) {
            // Busy wraps the region lookup, which takes the chosen account as input. The old items
            // are cleared first, so a previous account's regions are not left behind.
            using (new Busy()) {
                lstRegions.Properties.Items.Clear();
                lstRegions.Properties.BeginUpdate();
                try {
                    lstRegions.Properties.Items.AddRange(TelroRia.ModelExtensions.Region.GetRegions(acct).ToArray());
                }
                finally {
                    lstRegions.Properties.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Gets the selected <see cref="AmazonAccount"/>;
        /// </summary>
        public AmazonAccount SelectedAccount { get { return lstAccounts.SelectedItem as AmazonAccount; } }

        /// <summary>
        /// Gets the <see cref="Region"/> that the user selected.
        /// </summary>
        public Region SelectedRegion { get { return lstRegions.SelectedItem as Region; } }

        /// <summary>
        /// Closing with OK needs both an account and a region. Otherwise an information message is
        /// shown and the dialog stays open.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e) {
            if (SelectedAccount != null) {
                if (SelectedRegion != null) {
                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                }
                else {
                    ConfirmationForm.Show(Global.GetString(typeof(SelectCredentialsDialog), "No region selected"), new ConfParam[] { new ConfCaption(Global.GetString(typeof(SelectCredentialsDialog), "No Region")), new ConfButtons(ConfirmationButtons.OK), new ConfIcon(System.Windows.Forms.MessageBoxIcon.Asterisk) });
                }
            }
            else {
                ConfirmationForm.Show(Global.GetString(typeof(SelectCredentialsDialog), "No credentials selected"), new ConfParam[] { new ConfCaption(Global.GetString(typeof(SelectCredentialsDialog), "No Credentials")), new ConfButtons(ConfirmationButtons.OK), new ConfIcon(System.Windows.Forms.MessageBoxIcon.Asterisk) });
            }
        }

        private void btnAddCredential_Click(object sender, EventArgs e) {
            AddCredential();
        }
        /// <summary>
        /// The new account is appended to the end of the list but not selected, so its regions are
        /// not loaded until the user picks it.
        /// </summary>
        private void AddCredential() {
            AddAmazonAccountForm frmAmazonAccount = new AddAmazonAccountForm();
            if (frmAmazonAccount.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                var newAccount = AmazonAccount.AddNewAccount(frmAmazonAccount.AccountName, frmAmazonAccount.AccessKey, frmAmazonAccount.SecretKey);
                lstAccounts.Items.Add(newAccount);
            }
        }

        private void btnEdit_Click(object sender, EventArgs e) {
            AmazonAccount account = lstAccounts.SelectedItem as AmazonAccount;
            if (account != null) {
                AddAmazonAccountForm frmAmazonAccount = new AddAmazonAccountForm(account.AccountName,
                                                                 account.AccessKey,
                                                                 account.SecretKey);
                // The stored account is replaced only on OK: the old one is removed and a new one
                // is built from the edited fields. In the list, the new entry is appended at the
                // end and then selected.
                if (frmAmazonAccount.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                    AmazonAccount.RemoveAccount(account);
                    AmazonAccount newAccount = AmazonAccount.AddNewAccount(frmAmazonAccount.AccountName,
                                                                 frmAmazonAccount.AccessKey,
                                                                 frmAmazonAccount.SecretKey);
                    lstAccounts.Items.Remove(account);
                    lstAccounts.Items.Add(newAccount);
                    lstAccounts.SelectedItem = newAccount;
                }
            }
        }

        /// <summary>
        /// Asks for Yes/No confirmation before removing. With no selection, it only shows a prompt
        /// to select a credential.
        /// </summary>
        private void btnRemoveCredential_Click(object sender, EventArgs e) {
            AmazonAccount account = lstAccounts.SelectedItem as AmazonAccount;
            if (account != null) {
                String msg = Global.GetString(typeof(SelectCredentialsDialog), "Are you sure you want to remove the credential \"{0}\"?", account.AccountName);
                System.Windows.Forms.DialogResult res = ConfirmationForm.Show(msg, new ConfParam[] { new ConfButtons(ConfirmationButtons.YesNo), new ConfCaption(Global.GetString(typeof(SelectCredentialsDialog), "Remove Credential")), new ConfIcon(System.Windows.Forms.MessageBoxIcon.Question) });
                if (res == System.Windows.Forms.DialogResult.Yes) {
                    AmazonAccount.RemoveAccount(account);
                    // After the reload, the selection and the region drop-down, including its
                    // displayed text, are cleared. SelectedAccount and SelectedRegion then return
                    // null until the user picks again.
                    FillAccountList();
                    lstAccounts.SelectedIndex = -1;
                    lstRegions.Properties.Items.Clear();
                    lstRegions.Text = String.Empty;
                }
            }
            else {
                ConfirmationForm.Show(Global.GetString(typeof(SelectCredentialsDialog), "Select a credential to remove."), new ConfParam[] { new ConfButtons(ConfirmationButtons.OK), new ConfCaption(Global.GetString(typeof(SelectCredentialsDialog), "Select credential.")), new ConfIcon(System.Windows.Forms.MessageBoxIcon.Exclamation) });
            }
        }
    }
}
