/*
 * Holds two sequence helpers. ForEach runs an action on each item in order. AvailableToInstance
 * filters volumes down to those that could be attached to a given instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Toad.EC2.Console
{
    public static class PanelExtension
    {
        public static void ForEach<T>(this IEnumerable<T> list, Action<T> func)
        {
            foreach (var item in list)
            {
                func(item);
            }
        }

        /// <summary>
        /// creates a list of volumes available to attach to an instance
        /// </summary>
        public static IEnumerable<TelroRia.ModelExtensions.Volume> AvailableToInstance(this IEnumerable<TelroRia.ModelExtensions.Volume> list, TelroRia.ModelExtensions.MachineInstance inst)
        {
            // A volume qualifies only if its InstanceId equals the empty string, so a null id does
            // not match. Its status must also be exactly "available", and its zone must equal the
            // instance's. The filter is lazy and runs when the result is enumerated.
            return list.Where(v => v.InstanceId == string.Empty && v.Status == "available" && v.AvailabilityZone == inst.AvailabilityZone);
        }
    }
}
