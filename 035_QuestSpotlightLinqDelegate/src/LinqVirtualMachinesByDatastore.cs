/*
 * Filters tabular rows down to those whose column 16, a comma-separated list, includes a requested
 * datastore identifier, and returns columns 0 and 2 of each match as strings. The helpers read
 * null, DBNull or unconvertible cells as an empty string or zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quest.Spotlight.LinqDelegate
{
    public class LinqVirtualMachinesByDatastore : MarshalByRefObject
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

        /// <summary>
        /// Returns an empty string for null, DBNull or a value whose conversion throws, so callers
        /// can chain ToUpperInvariant safely.
        /// </summary>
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

            // A missing key throws KeyNotFoundException; uppercasing both sides makes the match
            // case-insensitive.
            string datastoreMorId = ToString(parameters["datastoreManagedObjectReferenceId"]).ToUpperInvariant();

    // Entries are compared exactly after splitting, so spaces stay: "A, B" yields "A" and " B",
    // and "B" would not match.
    IEnumerable<object[]> query = data.Select (rowArray => new
            {
                rowArray = rowArray,
                datastores = ToString(rowArray[16]).ToUpperInvariant().Split(',')
            }).Where(m => m.datastores.Contains(datastoreMorId)).Select(m => new object[]
                {
                    ToString(m.rowArray[0]),
                    ToString(m.rowArray[2])
                });

            result = query.ToArray();

            return (result);
        }
    }
}
