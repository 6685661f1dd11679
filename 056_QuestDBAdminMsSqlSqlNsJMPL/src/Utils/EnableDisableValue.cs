/*
 * Wraps the EnableDisableValues enum in two shared instances, one enabled and one disabled, whose
 * ToString gives a localized label so each can be shown as text. The constructor is private, so
 * GetValue and the static properties only ever hand out those two objects, and callers can compare
 * them by reference. Values lists the enabled instance first.
 */
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.Resources;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils
{
    public class EnableDisableValue
    {
        private static EnableDisableValue enabledValue = new EnableDisableValue(EnableDisableValues.Enabled);
        private static EnableDisableValue disabedValue = new EnableDisableValue(EnableDisableValues.Disabled);
        private static EnableDisableValue[] vals = new EnableDisableValue[] { enabledValue, disabedValue };

        public static EnableDisableValue EnableValue
        {
            get { return enabledValue; }
        }

        public static EnableDisableValue DisabedValue
        {
            get { return disabedValue; }
        }

        public static EnableDisableValue[] Values
        {
            get { return vals; }
        }

        private EnableDisableValues val;
        public EnableDisableValues Value
        {
            get { return val; }
        }

        private EnableDisableValue(EnableDisableValues value)
        {
            val = value;
        }

        public static EnableDisableValue GetValue(EnableDisableValues val)
        {
            
            // Any value other than Disabled, including one outside the enum, maps to the enabled
            // instance.
            if (val != EnableDisableValues.Disabled) 
                return enabledValue;

            return disabedValue;
        }

        public override string ToString()
        {

            switch (val)
            {
                case EnableDisableValues.Disabled:
                    return ProjectStrings.ValueDisabled;
                case EnableDisableValues.Enabled:
                    return ProjectStrings.ValueEnabled;
                // Only the two shared instances exist, and each holds a named value, so this
                // branch does not run.
                default: return null;
            }
        }

    }
}
