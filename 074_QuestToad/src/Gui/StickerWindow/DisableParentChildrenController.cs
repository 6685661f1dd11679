using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Quest.Toad.Gui.StickerWindow
{
    /// <summary>
    /// Controller for working with the control and its children.
    /// </summary>
    public sealed class DisableParentChildrenController : IDisposable
    {

        /// <summary>
        /// Control states
        /// </summary>
        private Dictionary<Control, bool> m_controlEnabledStates;

        /// <summary>
        /// Used parent control.
        /// </summary>
        private readonly Control m_parentControl;

        /// <summary>
        /// Control ignor list.
        /// </summary>
        private List<Control> m_ignoreControls;

        /// <summary>
        /// Is controller enabled.
        /// </summary>
        private bool m_enabled = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="DisableParentChildrenController"/> class.
        /// </summary>
        /// <param name="parentControl">Used parent control.</param>
        /// <param name="ignoreControls">Control ignor list.</param>
        public DisableParentChildrenController(Control parentControl, params Control[] ignoreControls)
        {
            // The parent is required up front; every other method dereferences it without a null
            // check.
            if (ReferenceEquals(parentControl, null)) throw new ArgumentNullException("parentControl");

            m_parentControl = parentControl;
            // The params array is copied, so later changes to the caller's array do not affect the
            // ignore list.
            m_ignoreControls = new List<Control>(ignoreControls);
        }

        /// <summary>
        /// Gets or sets the control ignor list.
        /// </summary>
        /// <value>The control ignor list.</value>
        public List<Control> IgnoreControls { get { return m_ignoreControls; } set { m_ignoreControls = value ?? new List<Control>(); } }

        /// <summary>
        /// Disable parent control.
        /// </summary>
        public void Disable()
        {
            // Disable is idempotent: a second call returns early instead of overwriting the saved
            // states, which would lose the original Enabled values.
            if (!m_enabled) return;

            // Only direct children are recorded and disabled; disabling a parent is enough to make
            // its nested children unusable too.
            m_controlEnabledStates = new Dictionary<Control, bool>(m_parentControl.Controls.Count);
            foreach (Control c in m_parentControl.Controls)
            {
                m_controlEnabledStates.Add(c, c.Enabled);
                // Ignored controls still get their state recorded, so Enable restores them as
                // well.
                if (!m_ignoreControls.Contains(c)) c.Enabled = false;
            }

            // Subscription goes down the whole tree so controls added later at any depth are
            // caught and disabled.
            Subscribe(m_parentControl);

            m_enabled = false;
        }

        /// <summary>
        /// Enable parent control.
        /// </summary>
        public void Enable()
        {
            // Enable without a prior Disable is a no-op, which also keeps the null state
            // dictionary from being read.
            if (m_enabled) return;

            foreach (KeyValuePair<Control, bool> p in m_controlEnabledStates)
                p.Key.Enabled = p.Value;

            Unsubscribe(m_parentControl);

            // Dropping the dictionary forces the next Disable to capture fresh states.
            m_controlEnabledStates = null;
            m_enabled = true;
        }

        /// <summary>
        /// Subscribes the specified control.
        /// </summary>
        /// <param name="control">Subscribed control.</param>
        private void Subscribe(Control control)
        {
            control.ControlAdded += parent_ControlAdded;
            foreach (Control c in control.Controls)
                if (!m_ignoreControls.Contains(c))
                    Subscribe(c);
        }

        /// <summary>
        /// Unsubscribes the specified control.
        /// </summary>
        /// <param name="control">Unsubscribed control.</param>
        private void Unsubscribe(Control control)
        {
            control.ControlAdded -= parent_ControlAdded;
            foreach (Control c in control.Controls)
                if (!m_ignoreControls.Contains(c))
                    Unsubscribe(c);
        }

        /// <summary>
        /// Handles the ControlAdded event of the parent control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.ControlEventArgs"/> instance containing the event data.</param>
        private void parent_ControlAdded(object sender, ControlEventArgs e)
        {
            // An ignored control and its subtree are never hooked, matching how Subscribe skips
            // them.
            if (m_ignoreControls.Contains(e.Control)) return;

            e.Control.ControlAdded += parent_ControlAdded;
            if (!m_enabled)
            {
                // A control added twice while disabled keeps its first recorded state, for example
                // after being removed and re-added.
                if (!m_controlEnabledStates.ContainsKey(e.Control))
                    m_controlEnabledStates.Add(e.Control, e.Control.Enabled);
                e.Control.Enabled = false;
            }
        }

        /// <summary>
        /// Releases the resource occupied by this instance.        
        /// </summary>        
        public void Dispose()
        {
            // Only a disabled controller holds event handlers, so that is the only case needing
            // cleanup; recorded states are not restored here.
            if (!ReferenceEquals(m_parentControl, null) && !m_enabled) Unsubscribe(m_parentControl);
        }
    }
}
