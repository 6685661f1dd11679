/*
 * Two shared objects wrap true and false so that a bool can be shown with a localized label
 * through ToString. The constructor is private. GetValue, TrueValue and FalseValue return the
 * fixed array entries, index 0 for true and index 1 for false, so equal values are always the same
 * object.
 */
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.Resources;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils
{
    public class TrueFalse
    {
        private static TrueFalse[] trueFalseValues = new TrueFalse[] { new TrueFalse(true), new TrueFalse(false) };

        private bool val;
        public bool Value
        {
            get { return val; }
        }

        private TrueFalse(bool Value)
        {
            val = Value;
        }

        public override string ToString()
        {
            if (val == false)
                return ProjectStrings.False;
            return ProjectStrings.True;
        }

        public static TrueFalse[] TrueFalseValues
        {
            get
            {
                return trueFalseValues;
            }
        }

        public static TrueFalse TrueValue
        {
            get { return trueFalseValues[0]; }
        }

        public static TrueFalse FalseValue
        {
            get { return trueFalseValues[1]; }
        }

        public static TrueFalse GetValue(bool val)
        {
            if (val == false) return FalseValue;
            return TrueValue;
        }
    }
}
