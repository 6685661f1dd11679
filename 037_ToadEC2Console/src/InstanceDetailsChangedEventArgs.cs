using System;
using TelroRia.ModelExtensions;

namespace Toad.EC2.Console
{
    /// <summary>
    /// Carries the instance as it now is, after a dialog changed or re-read it.
    /// </summary>
    public class InstanceDetailsChangedEventArgs : EventArgs
    {
        public InstanceDetailsChangedEventArgs(MachineInstance instance)
        {
            Instance = instance;
        }

        public MachineInstance Instance { get; private set; }
    }
}
