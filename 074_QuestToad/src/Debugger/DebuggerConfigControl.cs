/*
 * Edits the debugger options. The constructor fills the editors from DebuggerSettings.Instance,
 * and SaveConfig writes their state back to the same instance. Combo positions carry meaning, so
 * the item order built in the constructor must match the indexes read back in SaveConfig. Both
 * session combos start with a localized none entry, which SaveConfig turns back into a null
 * session name.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Quest.Toad.Settings;

namespace Quest.Toad.Debugger
{
    /// <summary>
    /// Config editor items for the debugger.
    /// </summary>
    public sealed partial class DebuggerConfigControl : ConfigControl
    {
        public DebuggerConfigControl()
        {
            InitializeComponent();

            // Drops the designer's two items so the three localized entries below sit at indexes
            // 0, 1 and 2, matching the stored AdjustBreakpoints value; this must come after
            // InitializeComponent.
            cbeBreakpoints.Properties.Items.Clear();
            cbeBreakpoints.Properties.Items.Add(Util.Global.GetString(typeof(DebuggerConfigControl), "Next valid line"));
            cbeBreakpoints.Properties.Items.Add(Util.Global.GetString(typeof(DebuggerConfigControl), "Previous valid line"));
            cbeBreakpoints.Properties.Items.Add(Util.Global.GetString(typeof(DebuggerConfigControl), "Remove breakpoint"));
            // The stored integer is used directly as the item index, e.g. 1 selects Previous valid
            // line.
            cbeBreakpoints.SelectedIndex = DebuggerSettings.Instance.AdjustBreakpoints;

            hoverWatchIdentifiers.Checked = DebuggerSettings.Instance.HoverResolveIdentifiers;
            maxWatchQuery.Value = DebuggerSettings.Instance.MaxQueryLines;
            chkCloseEditors.Checked = DebuggerSettings.Instance.CloseEditors;

            cbeTrace.Properties.Items.Clear();
            cbeTrace.Properties.Items.Add(Util.Global.GetString(typeof(DebuggerConfigControl), "Every line"));
            cbeTrace.Properties.Items.Add(Util.Global.GetString(typeof(DebuggerConfigControl), "Only when debugger is suspended"));
            // True selects index 0 (every line) and false selects 1; SaveConfig reverses this by
            // testing for index 0.
            cbeTrace.SelectedIndex = DebuggerSettings.Instance.CollectEveryLine ? 0 : 1;
            chkTraceGlobal.Checked = DebuggerSettings.Instance.CollectTraceGlobal;
            chkTraceResult.Checked = DebuggerSettings.Instance.CollectResult;

            // The designer's NullText string becomes the first real item, giving an explicit
            // no-session choice.
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(DebuggerConfigControl));
            sessionDebugStartCombo.Properties.Items.Add(resources.GetString("sessionDebugStartCombo.Properties.NullText"));
            sessionDebugStopCombo.Properties.Items.Add(resources.GetString("sessionDebugStopCombo.Properties.NullText"));

            // Both combos get the same list: the none entry followed by each available session
            // name.
            foreach (Gui.Session.SessionSettings session in Util.Global.Settings.AvailableSessions)
            {
                sessionDebugStartCombo.Properties.Items.Add(session.Name);
                sessionDebugStopCombo.Properties.Items.Add(session.Name);
            }

            // A null stored name matches no item; SaveConfig then compares null with the none
            // text, finds no match, and writes null back, so the setting stays null.
            sessionDebugStartCombo.EditValue = DebuggerSettings.Instance.StartSession;
            sessionDebugStopCombo.EditValue = DebuggerSettings.Instance.StopSession;
        }

        /// <see cref="IConfigControl.SaveConfig"/>
        public override void SaveConfig()
        {
            DebuggerSettings.Instance.HoverResolveIdentifiers = hoverWatchIdentifiers.Checked;
            // The spin editor holds a decimal; the cast drops any fraction.
            DebuggerSettings.Instance.MaxQueryLines = (int)maxWatchQuery.Value;
            DebuggerSettings.Instance.CloseEditors = chkCloseEditors.Checked;
            DebuggerSettings.Instance.AdjustBreakpoints = cbeBreakpoints.SelectedIndex;
            DebuggerSettings.Instance.CollectEveryLine = cbeTrace.SelectedIndex == 0;
            DebuggerSettings.Instance.CollectTraceGlobal = chkTraceGlobal.Checked;
            DebuggerSettings.Instance.CollectResult = chkTraceResult.Checked;

            var resources = new System.ComponentModel.ComponentResourceManager(typeof(DebuggerConfigControl));
            // A case-sensitive, current-culture match on the none entry stores null instead of the
            // display text.
            if (String.Compare((string)sessionDebugStartCombo.EditValue, resources.GetString("sessionDebugStartCombo.Properties.NullText"), false, System.Globalization.CultureInfo.CurrentCulture) == 0)
                DebuggerSettings.Instance.StartSession = null;
            else
                DebuggerSettings.Instance.StartSession = (string)sessionDebugStartCombo.EditValue;

            if (String.Compare((string)sessionDebugStopCombo.EditValue, resources.GetString("sessionDebugStopCombo.Properties.NullText"), false, System.Globalization.CultureInfo.CurrentCulture) == 0)
                DebuggerSettings.Instance.StopSession = null;
            else
                DebuggerSettings.Instance.StopSession = (string)sessionDebugStopCombo.EditValue;
        }

    }
}
