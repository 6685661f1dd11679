/*
 * Models a debugger breakpoint as a code location, an optional condition watch, a hit count and an
 * enable state, and keeps that state in step with the debug provider for the location's code.
 * Setting Location, BreakpointState, Count or ConditionWatch applies or clears the breakpoint
 * through the provider where needed and then signals a change. That signal reaches the
 * notification manager only once the breakpoint is marked Added. At a hit, LocationBreak decides
 * whether to stop by checking the condition and counting hits. Ordering is by location.
 */
using System;
using System.Collections.Generic;
using Quest.Toad.Trl;
using Quest.Toad.Exceptions;
using Quest.Toad.Util;

namespace Quest.Toad.Debugger
{
	/// <summary>
	/// Breakpoint
	/// </summary>
	public sealed class Breakpoint : EventArgs, IComparable
	{
        private CodeLocation location;
        /// <summary>
        /// The location before the latest move. It is sent with the change notification and then
        /// reset to the current location.
        /// </summary>
        private CodeLocation oldLocation;
        private Watch conditionWatch;
        /// <summary>
        /// The number of qualifying hits needed before a break. The two-argument constructors set
        /// it to 1. The location-only constructor leaves it at 0, so every hit breaks.
        /// </summary>
        private int count;
        private int currentCount;
        private BreakpointState breakpointState;
        private bool added;
        private bool temporary;

        /// <summary>
        /// The pending change notification. New changes are not sent while it is still running.
        /// </summary>
        private IAsyncResult changeAsync;

        public Breakpoint(CodeLocation location, Watch conditionWatch) : this(location, conditionWatch, 1)
        {
        }

        public Breakpoint(CodeLocation location, Watch conditionWatch, int count) : this(location, count)
        {
            this.conditionWatch = conditionWatch;
        }

        public Breakpoint(CodeLocation location, int count)
            : this(location)
        {
            this.count = count;
        }

        public Breakpoint(CodeLocation location)
        {
            // Both locations start equal, so a change notification sent before any move reports
            // the same location as old and new.
            oldLocation = this.location = location;
            breakpointState = BreakpointState.Unset;
        }

	    internal bool Added
	    {
	        get { return added; }
	        set { added = value; }
	    }

	    public bool Temporary
	    {
	        get { return temporary; }
	        set { temporary = value; }
	    }

	    public int Count
	    {
	        get { return count; }
	        set
	        {
	            if (count != value)
	            {
	                count = value;
                    SignalChange();
	            }
	        }
	    }

        public int CurrentCount
        {
            get { return currentCount; }
            set { currentCount = value; }
        }

	    public CodeLocation Location
	    {
	        get { return location; }
	        set
	        {
	            if (location != value)
	            {
	                if (breakpointState == BreakpointState.Enabled)
	                {
                         // The provider for the old location clears it. The state becomes Invalid
                         // so that the block below re-applies the breakpoint at the new location.
                         IDebugProvider provider = DebugClient.Provider(location.CodeTrl);
                         provider.ClearBreakpoint(location);
                         breakpointState = BreakpointState.Invalid;   
	                }
	                oldLocation = location;
	                location = value;
                    // The breakpoint is re-applied only if it was Enabled or already Invalid.
                    // Disabled and Unset breakpoints just move. Example: Enabled at A, moved to B,
                    // then cleared at A; it becomes Enabled if B accepts it, Disabled if not.
                    if (breakpointState == BreakpointState.Invalid) 
                    {
                        IDebugProvider provider = DebugClient.Provider(location.CodeTrl);
                        if (provider.ApplyBreakpoint(location))
                        {
                             breakpointState = BreakpointState.Enabled;
                        } else
                        {
                             breakpointState = BreakpointState.Disabled;   
                        }
                    }	                
                    SignalChange();
                    // This reset happens after the notification so that the notification still
                    // carries the previous location.
                    oldLocation = location;
	            }
	        }
	    }

	    public Watch ConditionWatch
	    {
	        get { return conditionWatch; }
            set
            {
                if (conditionWatch != value)
                {
	                conditionWatch = value;
                    SignalChange();
	            }
	        }
	    }

        public string ConditionExpression
        {
            get
            {
                if (conditionWatch == null)
                {
                    return null;
                }
                return conditionWatch.Name;
            }
        }

	    public BreakpointState BreakpointState
	    {
	        get { return breakpointState; }
            set
            {
                if (breakpointState != value)
                {
                    // The provider is chosen from the current location's code, both for clearing
                    // the old state and for applying the new one.
                    IDebugProvider provider = DebugClient.Provider(location.CodeTrl);
                    if (breakpointState == BreakpointState.Enabled)
                    {
                        provider.ClearBreakpoint(location);
                    }
	                breakpointState = value;
                    if (breakpointState == BreakpointState.Enabled)
                    {
                        // If the provider rejects the breakpoint, the state drops to Invalid
                        // instead of staying Enabled. A change is still signalled.
                        if(!provider.ApplyBreakpoint(location)) {
                            breakpointState = BreakpointState.Invalid;
                        }
                    }
                    SignalChange();
                }
            }
	    }

        /// <summary>
        /// Only Unset or Invalid breakpoints are marked Enabled, without calling the provider.
        /// Enabled and Disabled breakpoints are left alone.
        /// </summary>
        internal void SetBreakpointEnabled()
        {
            if (breakpointState == BreakpointState.Unset || breakpointState == BreakpointState.Invalid)
            {
                breakpointState = BreakpointState.Enabled;
                SignalChange();
            }
        }

        /// <summary>
        /// The condition is fetched through DebugClient.GetWatch and parsed as a bool. A false
        /// result returns at once without counting the hit. If fetching or parsing throws, a
        /// warning is shown and the hit counts as if no condition were set.
        /// </summary>
        internal bool LocationBreak(IDebugProvider provider)
        {
            try
            {
                if(conditionWatch != null) {
                    if (!Expression.Evaluator.ParseBool(DebugClient.GetWatch(location.CodeTrl, conditionWatch)))
                    {
                        return false;
                    }
                }
            }
            catch
            {
                Gui.Confirmations.ConfirmationForm.Show(Gui.Confirmations.Confirmations.InvalidBreakpoint,
                                                          Gui.Confirmations.ConfirmationButtons.OK,
                                                          Global.GetString(typeof (Breakpoint), "Invalid breakpoint"),
                                                          Global.GetString(typeof(Breakpoint), "Breakpoint watch expression invalid, ignoring it"));
            }
            // With count 3, the first two hits return false and the third resets the counter to 0
            // and returns true.
            currentCount++;

            if(currentCount >= count) {
                currentCount = 0;
                return true;
            }
            return false;
        }

	    /// <summary>
	    /// Two breakpoints are equal when their locations are equal, they share the same watch
	    /// instance, and their counts and states match. Any other object falls back to base
	    /// equality.
	    /// </summary>
	    public override bool Equals(object obj)
	    {
	        Breakpoint bp = obj as Breakpoint;
	        if (bp != null)
	        {
	            return bp.location.Equals(location) &&
	                   bp.conditionWatch == conditionWatch &&
	                   bp.count == count &&
	                   bp.breakpointState == breakpointState;

	        }
	        return base.Equals(obj);
	    }

	    public override int GetHashCode()
	    {
	        return base.GetHashCode();
	    }

	    /// <summary>
	    /// Orders by location only. Anything that is not a Breakpoint, null included, throws
	    /// BaseException.
	    /// </summary>
	    public int CompareTo(object obj)
	    {
            Breakpoint bp = obj as Breakpoint;
            if (bp != null)
            {
                return location.CompareTo(bp.location);
            }
            throw new BaseException("Can't compare breakpoint with anything than another breakpoint.");
	    }

        /// <summary>
        /// Gives the same location ordering for generic sorts and searches over Breakpoint lists.
        /// </summary>
        sealed internal class BreakpointLocationComparer : IComparer<Breakpoint>
        {
            public int Compare(Breakpoint x, Breakpoint y)
            {
                return x.Location.CompareTo(y.Location);
            }
        }

        /// <summary>
        /// Nothing is sent until Added is set. While an earlier notification has not completed,
        /// this change is dropped rather than queued.
        /// </summary>
        private void SignalChange()
        {
            if (added)
            {
                if (changeAsync == null || changeAsync.IsCompleted)
                {
                    changeAsync = Notification.NotificationManager.BreakpointChanged(this, new BreakpointChangedArgs(oldLocation, this));
                }
            }
        }
    }
}
