/*
 * Runs menu and toolbar actions as handler objects created by reflection from each action entry's
 * type. Execute creates one handler per selected data TRL that fits the handler's TrlType, sets
 * its connection, TRL and the static InitialExecution flag, and calls Run. It asks for
 * confirmation once, before the first run, and gathers the results into one warning or success
 * message. Without data TRLs, and for create-object items, a single handler runs against a context
 * TRL taken from the invocation point or the calling control. Subclasses supply
 * SetObjectModelConnection, Run and the message properties.
 */
using System;
using System.Windows.Forms;

using DevExpress.XtraBars;

using Quest.Toad.ActionManagement;
using Quest.Toad.Db;
using Quest.Toad.Gui;
using Quest.Toad.Trl;
using Quest.Toad.Util.Extensions;

namespace Quest.Toad.Util
{
    /// <summary>
    /// This is the base class for handling the actions (menuing, toolbar, etc.) that occur
    /// within the Toad plugin directory. 
    /// </summary>
    public abstract class BaseObjectModelActionHandler
    {
        #region Fields
        /// <summary>
        /// Shared by all handlers and set by Execute; starts true.
        /// </summary>
        private static bool initialExecution = true;
        #endregion

        #region Private Fields
        private Db.IConnection connection;
        private ITrl trl;
        private ActionEntry entry;
        #endregion

        #region Public static methods
        public static void Execute(object sender, ItemClickEventArgs e)
        {
            // An item with no UI action entry does nothing.
            UIActionEntry uiEntry = UIActionEntry.GetUIActionEntry(e.Item);

            if (uiEntry != null)
            {
                ActionEntry actionEntry = uiEntry.InvocationPoint.Action;
                object instance = uiEntry.Instance;
                System.Collections.Specialized.StringCollection messages = new System.Collections.Specialized.StringCollection();
                bool bFirst = true;
                string successMessage = "";
                ITrl[] dataTrls = uiEntry.UIInvocationPoint.GetDataTrls();

                if (dataTrls != null && dataTrls.Length > 0)
                {
                    // This local shadows the static field and tracks whether the first matching
                    // TRL has been reached; the static InitialExecution is set from it.
                    bool initialExecution = true;
                    foreach (ITrl thisTrl in dataTrls)
                    {
                        // A new handler is created for every TRL, so per-object state does not
                        // carry over between objects.
                        BaseObjectModelActionHandler action = CreateClass(actionEntry);
                        Type trlType = action.TrlType;
                        action.Entry = actionEntry;

                        // Calls IsInstanceOfType on TrlType, so handlers used here must override
                        // TrlType with a non-null type; non-matching TRLs are skipped.
                        if (trlType.IsInstanceOfType(thisTrl))
                        {
                            if (initialExecution)
                            {
                                InitialExecution = true;
                                initialExecution = false;
                            }
                            else
                            {
                                InitialExecution = false;
                            }

                            IConnectionControl control;
                            {
                                control = instance as IConnectionControl;
                            }

                            // TRLs are only processed when the invoking control provides a
                            // connection; otherwise nothing runs for them.
                            if (control != null)
                            {
                                action.connection = control.Connection;
                                action.Trl = thisTrl;

                                action.SetObjectModelConnection(action.connection);

                                // The prompt appears once, for the first processed object;
                                // cancelling it stops the whole loop before anything has run, so
                                // no message follows.
                                if (bFirst)
                                {
                                    if (action.ShowConfirmation(thisTrl) == false)
                                    {
                                        break;
                                    }
                                }

                                // An error text counts only when Run returns false and the text is
                                // non-empty; a false result with empty error text takes the else
                                // branch. Duplicate errors are kept once, so three objects that
                                // all fail with "A" produce a single line "A".
                                if (action.Run() == false && action.ErrorMessage.Length > 0)
                                {
                                    if (messages.Contains(action.ErrorMessage) == false)
                                    {
                                        messages.Add(action.ErrorMessage);
                                    }
                                }
                                else
                                {
                                    if (action.SuccessMessage.Length > 0)
                                    {
                                        // When several runs report success, the last non-empty
                                        // success message is the one shown.
                                        successMessage = action.SuccessMessage;
                                    }
                                }

                                bFirst = false;
                            }
                        }
                    }

                    // Errors take precedence: if any were collected, the success message is not
                    // shown.
                    if (messages.Count > 0)
                    {
                        System.Text.StringBuilder sb = new System.Text.StringBuilder();

                        foreach (string stringThisMessage in messages)
                        {
                            sb.Append(stringThisMessage);
                            sb.Append("\n");
                        }

                        Gui.Confirmations.ConfirmationForm.Show(System.Drawing.SystemIcons.Warning, sb.ToString());
                    }
                    else if (successMessage.Length > 0)
                    {
                        // Shown with an identifier that lets the user switch off further "action
                        // completed" messages.
                        Gui.Confirmations.ConfirmationForm.Show(successMessage, new Gui.Confirmations.ConfIdentifier(Gui.Confirmations.Confirmations.ActionCompletedSuccessfully, Global.GetString(typeof(BaseObjectModelActionHandler), "Do not show any \"action completed\" messages")), new Gui.Confirmations.ConfButtons(Gui.Confirmations.ConfirmationButtons.OK), new Gui.Confirmations.ConfCaption(Global.GetString(typeof(BaseObjectModelActionHandler), "Toad")));
                    }
                }
                else
                {
                    ActionWithoutObjectHelper(uiEntry);
                }
            }
        }

        /// <summary>
        /// Runs one handler with no selected objects. The connection comes from the invoking
        /// control, or from Global.CurrentConnection as a fallback. There is no confirmation prompt
        /// and no success message here, and InitialExecution is not changed.
        /// </summary>
        private static void ActionWithoutObjectHelper(UIActionEntry uiEntry)
        {
            if (uiEntry == null)
                return;

            ActionEntry actionEntry = uiEntry.InvocationPoint.Action;
            object instance = uiEntry.Instance;
            System.Collections.Specialized.StringCollection messages = new System.Collections.Specialized.StringCollection();

            BaseObjectModelActionHandler action = CreateClass(actionEntry);

            action.Entry = actionEntry;

            IConnectionControl control = instance as IConnectionControl;

            if (control != null)
            {
                action.connection = control.Connection;
            }
            else
            {
                action.connection = Global.CurrentConnection;
            }

            action.SetObjectModelConnection(action.connection);

            ITrl trl = null;
            // The context TRL is looked up in order: invocation point, then instance, as
            // IContextSimpleExtensible, then a BaseTrl built from an ILocalSchemaContext's current
            // type location; otherwise null is passed.
            IContextSimpleExtensible pIContextSimpleExtensible = uiEntry.UIInvocationPoint as IContextSimpleExtensible;

            if (pIContextSimpleExtensible == null)
                pIContextSimpleExtensible = instance as IContextSimpleExtensible;

            if (pIContextSimpleExtensible != null)
            {
                trl = pIContextSimpleExtensible.GetContextTrl();
            }
            else
            {
                ILocalSchemaContext pILocalSchemaContext = instance as ILocalSchemaContext;

                if (pILocalSchemaContext != null)
                    trl = new Trl.BaseTrl(pILocalSchemaContext.CurrentTypeTrl.Location, action.connection);
            }

            // Run(ITrl) calls Run() by default, so the context TRL is only used by handlers that
            // override it.
            if (action.Run(trl) == false)
            {
                if (action.ErrorMessage.Length > 0 && messages.Contains(action.ErrorMessage) == false)
                {
                    messages.Add(action.ErrorMessage);
                }
            }

            if (messages.Count > 0)
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();

                foreach (string stringThisMessage in messages)
                {
                    sb.Append(stringThisMessage);
                    sb.Append("\n");
                }

                Gui.Confirmations.ConfirmationForm.Show(System.Drawing.SystemIcons.Warning, sb.ToString());
            }
        }

        /// <summary>
        /// Create-object items always take the path with no selected objects, even when data TRLs
        /// exist.
        /// </summary>
        public static void ExecuteCreateObject(object sender, ItemClickEventArgs e)
        {
            UIActionEntry uiEntry = UIActionEntry.GetUIActionEntry(e.Item);
            ActionWithoutObjectHelper(uiEntry);
        }

        /// <summary>
        /// The action type needs a public parameterless constructor, because
        /// GetConstructor(Type.EmptyTypes) finds only those and a null result makes the Invoke call
        /// fail.
        /// </summary>
        protected static BaseObjectModelActionHandler CreateClass(ActionEntry entry)
        {
            System.Reflection.ConstructorInfo constructorInfo = entry.Invoker.ActionType.GetConstructor(Type.EmptyTypes);
            BaseObjectModelActionHandler action = (BaseObjectModelActionHandler)constructorInfo.Invoke(new object[] { });
            return action;
        }
        #endregion

        #region Public methods
        public virtual bool Run(ITrl contextTrl)
        {
            return Run();
        }

        public abstract void SetObjectModelConnection(Db.IConnection conn);

        /// <summary>
        /// Returns false by default; the Execute path above never calls it.
        /// </summary>
        public virtual bool Run(TrlCollection trls)
        {
            return false;
        }

        public abstract bool Run();
        #endregion

        #region Properties and events
        /// <summary>
        /// Determines if this is the first object executed from the action.
        /// This can be used to optimize code that should run once for collections of objects.
        /// </summary>
        public static bool InitialExecution
        {
            get { return initialExecution; }
            set { initialExecution = value; }
        }

        /// <summary>
        /// Falls back to the connection's TypeTrl when no TRL was set, and to null when there is no
        /// connection either.
        /// </summary>
        protected virtual ITrl Trl
        {
            get
            {
                if (trl != null)
                    return trl;
                if (connection != null)
                    return connection.TypeTrl;
                else
                    return null;
            }
            set { trl = value; }
        }

        protected virtual Type TrlType
        {
            get { return null; }
        }

        protected virtual ActionEntry Entry
        {
            get { return entry; }
            set { entry = value; }
        }

        protected virtual string PromptMessage
        {
            get { return ""; }
        }

        protected virtual Gui.Confirmations.Confirmations MessageConfirmation
        {
            get { return Gui.Confirmations.Confirmations.Generic; }
        }

        protected virtual string SuccessMessage
        {
            get { return ""; }
        }

        protected virtual string ErrorMessage
        {
            get { return ""; }
        }

        /// <summary>
        /// Prompts only when PromptMessage is non-empty; any result other than OK, including Cancel
        /// or closing the dialog, stops the action.
        /// </summary>
        protected virtual bool ShowConfirmation(ITrl trl)
        {
            if (PromptMessage.Length > 0)
            {
                DialogResult result = Gui.Confirmations.ConfirmationForm.Show(MessageConfirmation, Gui.Confirmations.ConfirmationButtons.OKCancel, Global.ApplicationTitle, PromptMessage);
                if (result != DialogResult.OK)
                {
                    return false;
                }
            }

            return true;
        }
        #endregion
    }
}
