/*
 * Supplies the constructor and event handlers of the ConnectMySQL connection control, centred on
 * refreshing its database list. Clicking Refresh runs DoRefresh, which asks the FillDBItems
 * handler to load the combo from the current ConnectParameters. When loading fails or no handler
 * is attached, DoRefresh clears the combo to EmptyDBText, and it then raises DataChanged. The
 * constructor must run InitializeComponent before MyInitializeComponents, because the latter hooks
 * an event on the combo that the former creates.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors;
using Quest.Compare.General.UI;
using Quest.Compare.General.SysInterfaces;
using DevExpress.XtraEditors.Repository;
using Quest.Compare.General.Sys;
using Quest.Compare.Schema.Common.Pl;
using Quest.Compare.Schema.MySQL.DBModel;

using Collection=System.Collections.Generic;

namespace Quest.Compare.Schema.MySQL.UI.Connect
{
    public delegate void RegisterServerEventHandler(object sender, RegisterServerEventArgs args);

    partial class ConnectMySQL : UCBaseDC
    {
        public ConnectMySQL()
        {
            InitializeComponent();
            MyInitializeComponents();
        }

        #region Interface methods


        // Raise this event when an options' visibility changes
        private void RaiseOptionsVisibleChanged(bool bvisible)
        {
            if (OptionsChanged != null)
            {
                ConnectOptionsEventArgs parms = new ConnectOptionsEventArgs();
                parms.ShowAdvOptions = bvisible;

                // The control is made visible or hidden before subscribers run, so OptionsChanged
                // handlers already see the new state. Both steps happen only when OptionsChanged
                // has subscribers.
                connectOptions1.Visible = bvisible;
                OptionsChanged(this, parms);
            }
        }

        #endregion

        #region All event handlers

        private void btn_Refresh_Click(object sender, EventArgs e)
        {
            DoRefresh();
        }

        private void cbe_Database_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
        {
            
        }

        private void DoRefresh()
        {
            if (!FillDBComboBox(cbe_Database))
            {
                ClearDBComboBox(cbe_Database);
            }

            OnDataChanged(false);
        }

        private bool FillDBComboBox(ComboBoxEdit sender)
        {
            bool bSuccess = false;
            
            if (FillDBItems != null)
            {
                string previousDB = sender.Text;
                ComboEventArgs parms = new ComboEventArgs();
                parms.ComboBox = sender;
                // Reading ConnectParameters first copies the current control values into the
                // shared ConnectParams, so the handler gets what the user has typed.
                parms.ConnectParameters = this.ConnectParameters;


                try
                {
                    FillDBItems(this, parms);

                    // The handler reports success through ReturnState. False makes DoRefresh clear
                    // the combo.
                    bSuccess = parms.ReturnState;
                }
                catch
                {
                    // The list is cleared before rethrowing, so a failed fetch leaves no stale
                    // entries while the exception still reaches the caller.
                    ClearDBComboBox(sender);
                    throw;
                }

                // If the new list contains the database shown before the fetch, that entry is
                // reselected; for example "sales" stays selected if it is still among the names.
                // Otherwise the text is left as the handler set it.
                int index = sender.Properties.Items.IndexOf(previousDB);
                if (index >= 0)
                {
                    sender.SelectedIndex = index;
                }

            }

            return bSuccess;
        }

        private void ClearDBComboBox(ComboBoxEdit sender)
        {
            sender.Properties.Items.Clear();
            sender.Text = this.EmptyDBText;
            // ConnectParameters first refreshes itself from the controls, and then its Database is
            // overwritten with EmptyDBText.
            this.ConnectParameters.Database = this.EmptyDBText;
        }


        #endregion
    }
}
