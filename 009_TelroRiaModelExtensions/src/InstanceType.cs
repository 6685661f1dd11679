/*
 * Gives a fixed, ranked list of instance sizes to choose from at launch. ToString returns the
 * name, so a list control can show the object directly.
 */
using System.Collections.Generic;

namespace TelroRia.ModelExtensions
{
    /// <summary>
    /// An EC2 instance size as the launch dialog offers it: the API name, listed smallest first.
    /// </summary>
    public class InstanceType
    {
        public string Name { get; set; }
        /// <summary>
        /// Rank that follows the yield order, from 0 for the first entry to 9 for the last.
        /// </summary>
        public int SortOrder { get; set; }

        /// <summary>
        /// An iterator, so every enumeration builds new objects: two enumerations yield equal names
        /// but different instances, and reference comparisons between them fail.
        /// </summary>
        public static IEnumerable<InstanceType> AllInstanceTypes
        {
            get
            {
                yield return new InstanceType { Name = "t1.micro", SortOrder = 0 };
                yield return new InstanceType { Name = "m1.small", SortOrder = 1 };
                yield return new InstanceType { Name = "m1.medium", SortOrder = 2 };
                yield return new InstanceType { Name = "c1.medium", SortOrder = 3 };
                yield return new InstanceType { Name = "m1.large", SortOrder = 4 };
                yield return new InstanceType { Name = "m2.xlarge", SortOrder = 5 };
                yield return new InstanceType { Name = "m1.xlarge", SortOrder = 6 };
                yield return new InstanceType { Name = "c1.xlarge", SortOrder = 7 };
                yield return new InstanceType { Name = "m2.2xlarge", SortOrder = 8 };
                yield return new InstanceType { Name = "m2.4xlarge", SortOrder = 9 };
            }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
