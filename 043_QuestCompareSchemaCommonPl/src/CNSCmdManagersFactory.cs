/*
 * Holds up to two command managers in named slots, first and second, and is the one place that
 * creates, swaps, closes and drops them. GetCommandManager builds a new CNSCommandManager for a
 * slot from a root manager type and a string, closing whatever manager that slot held before, or
 * just returns the slot's current manager. Modify rearranges or empties the slots. Both slots are
 * private fields shared by every method, so a manager handed out earlier may later be closed by a
 * Create, Remove, Release, SwitchToLast, FreeAll or Clear call on this factory.
 */
using System;
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.Common.Pl
{
    public class CNSCmdManagersFactory : ICNSCmdManagersFactory
    {
        /// <summary>
        /// First slot; null until a CreateFirst call or a switch fills it, and null again after a
        /// remove, release or clear.
        /// </summary>
        ICNSCommandManager m_icnscmdersmngrFirst;
        ICNSCommandManager m_icnscmdersmngrSecond;
        /// <summary>
        /// Used in place of a null type argument when a manager is created; it may itself be null,
        /// since the parameterless constructor passes null.
        /// </summary>
        Type m_typeRootMngerDefault;

        public CNSCmdManagersFactory()
            : this(null)
        {
        }

        /// <param name="sqlsrvstypesDefault"></param>
        public CNSCmdManagersFactory(Type sqlsrvstypesDefault)
        {
            this.m_typeRootMngerDefault = sqlsrvstypesDefault;
        }

        #region ICNSCmdManagersFactory Members

        /// <summary>
        /// Closes and drops both managers without forcing a garbage collection.
        /// </summary>
        public virtual void Clear()
        {
            this.Clear(false);
        }

        /// <param name="bRunGC"></param>
        public virtual void Clear(bool bRunGC)
        {
            // The second slot is closed before the first. Each closed slot is set to null so that
            // a later Clear or Remove does not close the same manager twice.
            if (this.m_icnscmdersmngrSecond != null)
            {
                this.m_icnscmdersmngrSecond.Close();
                this.m_icnscmdersmngrSecond = null;
            }
            if (this.m_icnscmdersmngrFirst != null)
            {
                this.m_icnscmdersmngrFirst.Close();
                this.m_icnscmdersmngrFirst = null;
            }
            // The collect, wait, collect sequence lets the second pass reclaim objects that stayed
            // alive only until their finalizers ran. Within this class, only FreeAll asks for it.
            if (bRunGC)
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
            }
        }

        /// <summary>
        /// Changing the default affects only managers created afterwards; managers already in the
        /// slots keep the type they were built with.
        /// </summary>
        public  virtual Type DefaultRootManagerType
        {
            get { return this.m_typeRootMngerDefault; }
            set { this.m_typeRootMngerDefault = value; }
        }

        /// <param name="action"></param>
        /// <param name="oParam1"></param>
        /// <param name="oParam2"></param>
        /// <returns></returns>
        public virtual ICNSCommandManager GetCommandManager(CNSCmdManagersAction action, Object oParam1, Object oParam2)
        {
            // Actions not handled here, such as the switch and remove actions, fall through to
            // return null.
            switch (action)
            {
                case CNSCmdManagersAction.CreateFirst:
                    {
                        if (this.m_icnscmdersmngrFirst != null)
                        {
                            this.m_icnscmdersmngrFirst.Close();
                        }
                        // Example: CreateFirst with oParam1 null and oParam2 "a" builds a manager
                        // from DefaultRootManagerType and "a". A non-null oParam1 that is not a
                        // Type throws InvalidCastException after the old manager has already been
                        // closed, but before the slot is replaced.
                        Type typeFirst = oParam1 == null ? this.m_typeRootMngerDefault : (Type)oParam1;
                        this.m_icnscmdersmngrFirst = new CNSCommandManager(typeFirst, (String)oParam2);
                        return this.m_icnscmdersmngrFirst;
                    }

                // Returns the slot as it is, which is null before any CreateFirst and after a
                // remove.
                case CNSCmdManagersAction.GetFirst:
                    {
                        return this.m_icnscmdersmngrFirst;
                    }

                case CNSCmdManagersAction.CreateSecond:
                    {
                        if (this.m_icnscmdersmngrSecond != null)
                        {
                            this.m_icnscmdersmngrSecond.Close();
                        }
                        Type typeSecond = oParam1 == null ? this.m_typeRootMngerDefault : (Type)oParam1;

                        this.m_icnscmdersmngrSecond = new CNSCommandManager(typeSecond, (String)oParam2);
                        return this.m_icnscmdersmngrSecond;
                    }
                case CNSCmdManagersAction.GetSecond:
                    {
                        return this.m_icnscmdersmngrSecond;
                    }
            }

            return null;
        }

        /// <param name="action"></param>
        public virtual void Modify(CNSCmdManagersAction action)
        {
            // Actions not listed, including the create and get actions, are ignored.
            switch (action)
            {
                case CNSCmdManagersAction.SwitchFirstSecond:
                    {
                        // Swaps the slots without closing either one; this also works when one or
                        // both slots are null.
                        ICNSCommandManager icnscmdersmngr = this.m_icnscmdersmngrFirst;
                        this.m_icnscmdersmngrFirst = this.m_icnscmdersmngrSecond;
                        this.m_icnscmdersmngrSecond = icnscmdersmngr;
                        break;
                    }
                case CNSCmdManagersAction.RemoveFirst:
                    {
                        if (this.m_icnscmdersmngrFirst != null)
                        {
                            this.m_icnscmdersmngrFirst.Close();
                        }
                        this.m_icnscmdersmngrFirst = null;
                    }
                    break;

                // Same effect as RemoveFirst: the manager is closed if present, and then the slot
                // is cleared.
                case CNSCmdManagersAction.ReleaseFirst:
                    {
                        if (this.m_icnscmdersmngrFirst != null)
                        {
                            this.m_icnscmdersmngrFirst.Close();
                        }
                        this.m_icnscmdersmngrFirst = null;
                    }
                    break;

                case CNSCmdManagersAction.RemoveSecond:
                    {
                        if (this.m_icnscmdersmngrSecond != null)
                        {
                            this.m_icnscmdersmngrSecond.Close();
                        }
                        this.m_icnscmdersmngrSecond = null;
                    }
                    break;

                case CNSCmdManagersAction.ReleaseSecond:
                    {
                        if (this.m_icnscmdersmngrSecond != null)
                        {
                            this.m_icnscmdersmngrSecond.Close();
                        }
                        this.m_icnscmdersmngrSecond = null;
                    }
                    break;
                // The last (second) manager takes the place of the first, which is closed.
                case CNSCmdManagersAction.SwitchToLast:
                case CNSCmdManagersAction.SwitchToLastWCR:
                    // With an empty second slot nothing changes, so the first manager stays open.
                    // Example: first = A and second = B gives first = B and second = null, with A
                    // closed.
                    if (this.m_icnscmdersmngrSecond != null)
                    {
                        if (this.m_icnscmdersmngrFirst != null)
                        {
                            this.m_icnscmdersmngrFirst.Close();
                        }
                        this.m_icnscmdersmngrFirst = this.m_icnscmdersmngrSecond;
                        this.m_icnscmdersmngrSecond = null;
                    }
                    break;
                // Closes both slots and forces a garbage collection through Clear(true).
                case CNSCmdManagersAction.FreeAll:
                    this.Clear(true);
                    break;

            }

        }
        #endregion

    }
}
