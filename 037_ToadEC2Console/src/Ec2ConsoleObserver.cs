/*
 * Static events act as a process-wide broadcast: any code can raise them, and every subscriber in
 * any window receives them. Because the events are static, subscribers stay referenced until they
 * unsubscribe.
 */
using System;
using TelroRia.ModelExtensions;

namespace Toad.EC2.Console
{
    /// <summary>
    /// Tells every open console window when an instance changed or the image cache was refilled.
    /// </summary>
    public static class Ec2ConsoleObserver
    {
        public static event EventHandler<InstanceDetailsChangedEventArgs> InstanceChanged;
        public static event EventHandler CachedImagesRefreshed;

        public static void FireInstanceChangedEvent(object sender, MachineInstance instance)
        {
            // Copying the delegate first means a subscriber removed between the null check and the
            // call cannot cause a null invocation.
            var handler = InstanceChanged;
            if (handler != null)
            {
                handler(sender, new InstanceDetailsChangedEventArgs(instance));
            }
        }

        public static void FireCachedImagesRefreshed(object sender, EC2ImageCache cache)
        {
            var handler = CachedImagesRefreshed;
            if (handler != null)
            {
                // The cache itself is passed as the sender, and the sender argument is not used.
                handler(cache, EventArgs.Empty);
            }
        }
    }
}
