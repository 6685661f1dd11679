/*
 * Selects rows whose column 6 equals a requested power state, ignoring case, and projects columns
 * 0, 2, 3, 4, 6 and 7 as strings and column 8 as a double. The helpers read null, DBNull or
 * unconvertible cells as an empty string or zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quest.Spotlight.LinqDelegate
{
    public class LinqVirtualMachinesByPowerState : MarshalByRefObject
    {
        private double ToDouble (object obj)
        {
            double result = 0;

            try
            {
                if (obj != null && !DBNull.Value.Equals (obj))
                {
                    result = Convert.ToDouble (obj);
                }
            }
            catch
            {
            }

            return (result);
        }

        private string ToString(object obj)
        {
            string result = "";

            try
            {
                if (obj != null && !DBNull.Value.Equals(obj))
                {
                    result = Convert.ToString(obj);
                }
            }
            catch
            {
            }

            return (result);
        }

        public object[][] Execute (object[][] data, Dictionary<string, object> parameters)
        {
            object[][] result = null;

            // A missing key throws KeyNotFoundException; the comparison below already ignores
            // case.
            string powerState = ToString (parameters["powerState"]).ToUpperInvariant();

            // A null or DBNull cell becomes an empty string, so it matches only an empty power
            // state.
            IEnumerable<object[]> query = data.Where (rowArray => ToString(rowArray[6]).Equals(powerState, StringComparison.InvariantCultureIgnoreCase)).Select (rowArray => new object[]
                {
                    ToString (rowArray[0]),
                    ToString (rowArray[2]),
                    ToString(rowArray[3]),
                    ToString(rowArray[4]),
                    ToString(rowArray[6]),
                    ToString(rowArray[7]),
                    ToDouble (rowArray[8])
                });

            result = query.ToArray();

            return (result);
        }
    }
}
